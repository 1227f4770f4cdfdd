/*
 * Extends Unity's ISocialPlatform with a name, a connector, authorization and profile callbacks
 * and a gold purchase. Also declares contracts for creating dynamic links and reading their
 * key-value data, and for sharing posts, each reporting through callbacks and exposing a busy
 * flag.
 */
using MainPlayerData;
using System;
using UnityEngine.SocialPlatforms;

namespace Platforms {

    public interface ISocialPlatformExt : ISocialPlatform {

        string Name { get; }

        /// <summary>
        /// LocalPlatform sets this to a LocalAdapter in its constructors.
        /// </summary>
        IConnect Connect { get; }

        void Authenticate(Action<AuthorizationInfo> callback);
        void GetUserProfiler(Action<UserData> onAuthInfo);
        /// <summary>
        /// The int handed to callbackSucess is chosen by the implementation; LocalPlatform always
        /// passes 1.
        /// </summary>
        void BuyGoldMoney(int lot, Action<int> callbackSucess, Action callbackCancel);
    }

    public interface IDynamicLinkReciever {
        bool IsProcessingCreate { get; }
        System.Collections.Generic.Dictionary<string, string> Data { get; }
        /// <summary>
        /// Runs onYes with the value when key is present, otherwise onNo, if given.
        /// </summary>
        void Is(string key, Action<string> onYes, Action onNo = null);
        /// <summary>
        /// The outcome arrives through either onDone or onCancel, each with a string.
        /// </summary>
        void CreateDynamicLink(string title, string desc, string imageUrl, System.Collections.Generic.Dictionary<string, string> data, Action<string> onDone, Action<string> onCancel);
    }

    public interface IShareContent {
        void SentPost(string titleAction, string title, string msg, string url, string urlImage, System.Action onFinish);
        bool IsProcessing { get; }
    }
}
