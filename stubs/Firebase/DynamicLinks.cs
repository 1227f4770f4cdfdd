// Stand-in for Firebase Dynamic Links (Firebase.DynamicLinks): no app was opened by a link, so DynamicLinkReceived
// never fires; a long link is built here, and shortening, which needs Firebase's server, always fails.
using System;
using System.Threading.Tasks;

namespace Firebase.DynamicLinks
{
	public class ReceivedDynamicLink
	{
		public Uri Url { get; set; }
	}

	public class ReceivedDynamicLinkEventArgs : EventArgs
	{
		public ReceivedDynamicLink ReceivedDynamicLink { get; set; }
	}

	public class AndroidParameters
	{
		public AndroidParameters(string packageName) { PackageName = packageName; }
		public string PackageName { get; }
	}

	public class IOSParameters
	{
		public IOSParameters(string bundleId) { BundleId = bundleId; }
		public string BundleId { get; }
	}

	public class SocialMetaTagParameters
	{
		public string Title { get; set; }
		public string Description { get; set; }
		public Uri ImageUrl { get; set; }
	}

	public class ShortDynamicLink
	{
		public Uri Url { get; set; }
	}

	public class DynamicLinkComponents
	{
		readonly Uri link;
		readonly string domainUriPrefix;

		public DynamicLinkComponents(Uri link, string domainUriPrefix)
		{
			this.link = link;
			this.domainUriPrefix = domainUriPrefix;
		}

		public AndroidParameters AndroidParameters { get; set; }
		public IOSParameters IOSParameters { get; set; }
		public SocialMetaTagParameters SocialMetaTagParameters { get; set; }

		/// <summary>
		/// The link in Firebase's long form: the domain, then the deep link and the parameters as its query.
		/// </summary>
		public Uri LongDynamicLink
		{
			get
			{
				string s = domainUriPrefix + "/?link=" + Uri.EscapeDataString(link.ToString());
				if (AndroidParameters != null) s += "&apn=" + Uri.EscapeDataString(AndroidParameters.PackageName);
				if (IOSParameters != null) s += "&ibi=" + Uri.EscapeDataString(IOSParameters.BundleId);
				var meta = SocialMetaTagParameters;
				if (meta != null) s += "&st=" + Uri.EscapeDataString(meta.Title ?? "") + "&sd=" + Uri.EscapeDataString(meta.Description ?? "") + (meta.ImageUrl != null ? "&si=" + Uri.EscapeDataString(meta.ImageUrl.ToString()) : "");
				return new Uri(s);
			}
		}
	}

	public static class DynamicLinks
	{
		public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

		public static Task<ShortDynamicLink> GetShortLinkAsync(DynamicLinkComponents components)
		{
			return Task.FromException<ShortDynamicLink>(new InvalidOperationException("Firebase Dynamic Links service is not available"));
		}
	}
}
