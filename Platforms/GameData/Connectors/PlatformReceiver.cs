/*
 * Asks the hosting web page for the platform name and passes the reply to a stored callback.
 */
using System;
using UnityEngine;

namespace GameData.Connectors {
    public class PlatformReceiver : MonoBehaviour {

        Action<string> platformCallback;

        public void GetPlatform(Action<string> callback)
        {
            // Only the latest callback is kept, so a second call before a reply replaces the
            // first.
            platformCallback = callback;
            Application.ExternalCall("GetPlatform");
        }

        void Start()
        {
            // Keeps the receiver alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Does nothing if GetPlatform has not been called yet.
        /// </summary>
        void SetPlatform(string response)
        {
            if (platformCallback != null)
            {
                platformCallback(response);
            }
        }
    }
}
