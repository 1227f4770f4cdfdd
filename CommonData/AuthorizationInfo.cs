/*
 * Carries a platform name, login and password as a serializable record whose fields are set once
 * in the constructor and cannot be reassigned.
 */
using System;

namespace Common.Data
{
    [Serializable]
    public class AuthorizationInfo
    {
        public readonly string authPlatform;
        public readonly string login;
        public readonly string password;

        public AuthorizationInfo(string authPlatform, string login, string password)
        {
            this.authPlatform = authPlatform;
            this.login = login;
            this.password = password;
        }
    }
}
