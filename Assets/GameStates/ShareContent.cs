using System;
using System.Collections;
using Platforms;
using UnityEngine;

namespace GameStates
{
    /// <summary>
    /// Shares a post through the system's mail share, opened as a mailto link. That takes the game's focus, so the post
    /// is done once the game has focus again.
    /// </summary>
    public class ShareContent : IShareContent
    {
        private readonly Func<bool> getGameIsFocus;

        public bool IsProcessing { get; private set; }

        public ShareContent(Func<bool> getGameIsFocus)
        {
            this.getGameIsFocus = getGameIsFocus;
        }

        public void SentPost(string titleAction, string title, string msg, string url, string urlImage, Action onFinish)
        {
            IsProcessing = true;
            Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(title) + "&body=" + Uri.EscapeDataString(msg + url));
            new TaskManager.Task(WaitReturn(onFinish));
        }

        private IEnumerator WaitReturn(Action onFinish)
        {
            // A frame for the mail app to take the focus.
            yield return null;
            while (!getGameIsFocus())
                yield return null;
            IsProcessing = false;
            onFinish?.Invoke();
        }
    }
}
