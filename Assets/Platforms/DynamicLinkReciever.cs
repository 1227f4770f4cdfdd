using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase.DynamicLinks;

namespace Platforms
{
    /// <summary>
    /// Invite links through Firebase Dynamic Links. A created link carries its data as the query of the store link, and
    /// a link that opened the app gives its query back as Data.
    /// </summary>
    public class DynamicLinkReciever : IDynamicLinkReciever
    {
        private readonly string link;
        private readonly string domain;
        private readonly string iosBundleId;
        private readonly string androidPackageName;

        public bool IsProcessingCreate { get; private set; }
        public Dictionary<string, string> Data { get; private set; } = new Dictionary<string, string>();

        public DynamicLinkReciever(string link, string domain, string iosBundleId, string androidPackageName)
        {
            this.link = link;
            this.domain = domain;
            this.iosBundleId = iosBundleId;
            this.androidPackageName = androidPackageName;
            DynamicLinks.DynamicLinkReceived += (sender, e) =>
            {
                string query = e.ReceivedDynamicLink.Url.Query.TrimStart('?');
                Data = query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Split('='))
                    .ToDictionary(x => Uri.UnescapeDataString(x[0]), x => x.Length > 1 ? Uri.UnescapeDataString(x[1]) : string.Empty);
            };
        }

        public void Is(string key, Action<string> onYes, Action onNo = null)
        {
            string value;
            if (Data.TryGetValue(key, out value))
                onYes(value);
            else
                onNo?.Invoke();
        }

        /// <summary>
        /// onDone gets the short link; when it cannot be made, onCancel gets the long one, which works as well.
        /// </summary>
        public void CreateDynamicLink(string title, string desc, string imageUrl, Dictionary<string, string> data, Action<string> onDone, Action<string> onCancel)
        {
            IsProcessingCreate = true;
            string deepLink = link + (link.Contains("?") ? "&" : "?") + string.Join("&", data.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)));
            var components = new DynamicLinkComponents(new Uri(deepLink), "https://" + domain)
            {
                AndroidParameters = new AndroidParameters(androidPackageName),
                SocialMetaTagParameters = new SocialMetaTagParameters { Title = title, Description = desc, ImageUrl = new Uri(imageUrl) }
            };
            if (!string.IsNullOrEmpty(iosBundleId))
                components.IOSParameters = new IOSParameters(iosBundleId);
            new TaskManager.Task(WaitShortLink(DynamicLinks.GetShortLinkAsync(components), components.LongDynamicLink.ToString(), onDone, onCancel));
        }

        // Firebase answers on its own thread; the result is taken on the game's frames.
        private IEnumerator WaitShortLink(System.Threading.Tasks.Task<ShortDynamicLink> shortLink, string longLink, Action<string> onDone, Action<string> onCancel)
        {
            while (!shortLink.IsCompleted)
                yield return null;
            IsProcessingCreate = false;
            if (shortLink.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                onDone(shortLink.Result.Url.ToString());
            else
                onCancel(longLink);
        }
    }
}
