/*
 * Holds a player's serializable profile: id, rank, profession, experience, three currencies,
 * display name, last visit and avatar data. UserInfo embeds it.
 */
using System;
using Common.Data.Characters.Soldiers;
using MainPlayerData.Characters;
using UnityEngine;

namespace Common.Data.User
{
    [Serializable]
    public class PersonalInfo
    {
        public string id;
        public byte rank = 0;
        /// <summary>
        /// Kept as a raw byte; the Profession property casts it to and from the enum on each
        /// access.
        /// </summary>
        private byte profession = 1;
        public int experience = 0;
        public int moneyPoint = 0;
        public int moneyGold = 0;
        public int moneyLegend = 0;
        public int expForNextLevel = 500;
        public string name = "Иван Иванов";
        public DateTime lastVisit;

        public string avatarURL;
        /// <summary>
        /// NonSerialized keeps the texture out of serialized data, so only avatarURL is serialized
        /// for the avatar.
        /// </summary>
        [NonSerialized]
        public Texture avatar;

        public Profession Profession
        {
            get { return (Profession) profession; }
            set { profession = (byte) value; }
        }

        public PersonalInfo()
        {
        }

        public PersonalInfo(string id, string name)
        {
            this.id = id;
            this.name = name;
        }

        /// <summary>
        /// Copies only rank, profession, experience, the next-level threshold and name; id, money,
        /// last visit and avatar keep their current values.
        /// </summary>
        public void Copy(PersonalInfo data)
        {
            rank = data.rank;
            profession = data.profession;
            experience = data.experience;
            expForNextLevel = data.expForNextLevel;
            name = data.name;
        }
    }
}
