/*
 * Serializable wrapper around a PersonalInfo that exposes its ID and its byte profession as the
 * Profession enum.
 */
namespace MainPlayerData.User
{
    using MainPlayerData.Characters;

    [System.Serializable]
    public class UserInfo
    {
        public PersonalInfo personalInfo;

        /// <summary>
        /// Casts the stored byte both ways, so the default value 1 reads as Scout.
        /// </summary>
        public Profession Profession
        {
            get { return (Profession) personalInfo.Profession; }
            set { personalInfo.Profession = (byte) value; }
        }

        public UserInfo()
        {           
        }

        public UserInfo(PersonalInfo personalInfo)
        {
            this.personalInfo = personalInfo;
        }

        public string ID
        {
            get { return personalInfo.ID; }
        }
    }
}
