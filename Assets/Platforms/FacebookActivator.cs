using Facebook.Unity;
using UnityEngine;

namespace Platforms
{
    /// <summary>
    /// Starts the Facebook SDK and reports to it the app's activations and the game events that StartGame forwards.
    /// </summary>
    public class FacebookActivator : MonoBehaviour
    {
        public static FacebookActivator Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            if (FB.IsInitialized)
                FB.ActivateApp();
            else
                FB.Init(FB.ActivateApp);
        }

        /// <summary>
        /// Facebook counts a launch each time the app comes back from pause.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus && FB.IsInitialized)
                FB.ActivateApp();
        }

        public void LogEvent(string nameEvent)
        {
            if (FB.IsInitialized)
                FB.LogAppEvent(nameEvent);
        }
    }
}
