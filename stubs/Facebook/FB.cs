// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no Facebook here. Init completes at once, app events go
// nowhere, and a share answers cancelled.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result);

	public interface IShareResult
	{
		bool Cancelled { get; }
		string Error { get; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp() { }

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { }

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			callback?.Invoke(new ShareResult());
		}

		class ShareResult : IShareResult
		{
			public bool Cancelled => true;
			public string Error => string.Empty;
		}
	}
}
