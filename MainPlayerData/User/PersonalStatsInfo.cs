/*
 * Serializable pair of float timings: fight play time and last bonus item time.
 */
namespace MainPlayerData.User
{
    [System.Serializable]
    public class PersonalStatsInfo
    {
        public float PlayFightTime { get; set; }

        public float LastGetBonusItemTime { get; set; }
    }
}
