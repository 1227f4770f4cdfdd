/*
 * Holds the authorization platform, login and password as public fields, all set by one
 * constructor.
 */
namespace MainPlayerData
{
    public class AuthorizationInfo
    {
        public string authPlatform;
        public string login;
        public string password;

        public AuthorizationInfo(string authPlatform, string login, string password)
        {
            this.authPlatform = authPlatform;
            this.login = login;
            this.password = password;
        }
    }
}
