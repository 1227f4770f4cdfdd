/*
 * Bundles a session id with a player profile.
 */
using System;

namespace Common.Data.User
{
    [Serializable]
    public class UserInfo
    {
        public string idSession;
        public PersonalInfo personalInfo;

        public UserInfo()
        {
        }

        public UserInfo(string idSession, PersonalInfo personalInfo)
        {
            this.idSession = idSession;
            this.personalInfo = personalInfo;
        }

        public string ID
        {
            // Reads through personalInfo, so after the parameterless constructor, which leaves it
            // null, this throws NullReferenceException.
            get { return personalInfo.id; }
        }
    }
}
