/*
 * Player profile holding an ID, name, rank, profession, experience figures, three currencies, last
 * visit time and avatar link, with every member marked Preserve from StorageSystem. Both
 * constructors set profession 1 and 500 experience for the next level, and stamp LastVisit with
 * the local current time.
 */
namespace MainPlayerData.User
{
    using System;
    using StorageSystem;

    public class PersonalInfo
    {
        [Preserve]
        public string ID { get; set; }

        [Preserve]
        public byte Rank { get; set; }

        [Preserve]
        public byte Profession { get; set; }

        [Preserve]
        public int Experience { get; set; }

        [Preserve]
        public int ExpForNextLevel { get; set; }

        [Preserve]
        public int ExpForCurrentRank { get; set; }

        [Preserve]
        public string Name { get; set; }

        [Preserve]
        public int MoneyPoint { get; set; }

        [Preserve]
        public int MoneyGold { get; set; }

        [Preserve]
        public int MoneyLegend { get; set; }

        [Preserve]
        public DateTime LastVisit { get; set; }

        [Preserve]
        public string AvatarURL { get; set; }

        [Preserve]
        public PersonalInfo()
        {
            Profession = 1;
            ExpForNextLevel = 500;
            // Placeholder name that stays until loaded data replaces it.
            Name = "name dont load!";
            LastVisit = DateTime.Now;
        }
        
        [Preserve]
        public PersonalInfo(string id, string name)
        {
            ID = id;
            Name = name;
            Profession = 1;
            ExpForNextLevel = 500;
            LastVisit = DateTime.Now;
        }

        public void Copy(PersonalInfo data)
        {
            // Copies only rank, profession, experience, next-level experience and name; ID, all
            // money, LastVisit, avatar and ExpForCurrentRank keep their current values.
            Rank = data.Rank;
            Profession = data.Profession;
            Experience = data.Experience;
            ExpForNextLevel = data.ExpForNextLevel;
            Name = data.Name;
        }
    }
}
