/*
 * Sends the two SMS prefix requests through JSCore.Api, naming the reply handler by the callback's
 * method name.
 */
using UnityEngine;
using VK.Core;

namespace VK.VKApi
{
    static class VKSMS
    {
        public static void SetSMSPrefix(string prefix, ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            // An empty prefix still sends the key, as "prefix:".
            string _params = "prefix:" + prefix;
            JSCore.Api("setSMSPrefix", _params, str.Substring(0, str.IndexOf('(')));
        }

        public static void GetSMSPrefix(ResponseCallback callback)
        {
            string str = callback.Method.ToString().Remove(0, 5);
            string _params = "";
            JSCore.Api("getSMSPrefix", _params, str.Substring(0, str.IndexOf('(')));
        }
    }
}
