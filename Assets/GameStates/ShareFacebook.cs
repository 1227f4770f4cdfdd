/*
 * Shares a link to Facebook through FB.ShareLink and runs an optional finish action when the share
 * callback returns. SentPost stores onFinish for ShareCallback, which logs a cancel or an error
 * and then runs the action in every case.
 */
using System;
using Facebook.Unity;
using Platforms;
using UnityEngine;

namespace GameStates
{
    public class ShareFacebook : IShareContent
    {
        private readonly Func<bool> getGameIsFocus;
        private Action onFinish;

        public bool IsProcessing { get; private set; }

        public ShareFacebook(Func<bool> getGameIsFocus)
        {
            this.getGameIsFocus = getGameIsFocus;
        }

        public void SentPost(string titleAction, string title, string msg, string url, string urlImage, Action onFinish = null)
        {
            // Both url and urlImage pass through new Uri, which throws for null or relative
            // strings before anything reaches Facebook.
            FB.ShareLink(new Uri(url), title, msg, new Uri(urlImage), ShareCallback);

            this.onFinish = onFinish;
        }

        private void ShareCallback(IShareResult result)
        {
            if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
            {
                Debug.Log("ShareLink Error: " + result.Error);
            }
            if(onFinish != null)
                onFinish();
        }
    }
}
