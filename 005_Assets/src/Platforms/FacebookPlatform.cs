using System;
using MainPlayerData;
using UnityEngine.SocialPlatforms;

namespace Platforms
{
    public class FacebookPlatform : ISocialPlatformExt, ISocialPlatform
    {
        public FacebookPlatform()
        {

        }

        public void Authenticate(UnityEngine.SocialPlatforms.ILocalUser user, Action<bool> callback)
        {
            // The user argument is ignored; sign-in always goes through Unity's active
            // Social.localUser, so the result reflects that platform's user.
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                callback(success);
            });
        }

        public void Authenticate(UnityEngine.SocialPlatforms.ILocalUser user, Action<bool, string> callback)
        {
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                // The status message is always empty; only the success flag carries information.
                callback(success, string.Empty);
            });
        }

        public UnityEngine.SocialPlatforms.ILocalUser localUser { get; set; }
        public IConnect Connect { get; set; }
        
        /// <summary>
        /// Leaves callback uninvoked, so callers waiting on it never continue.
        /// </summary>
        public void Authenticate(Action<AuthorizationInfo> callback)
        {
        }

        public void GetUserProfiler(Action<UserData> onAuthInfo)
        {
        }

        public string Name => "facebook";
    }
}
