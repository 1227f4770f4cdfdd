using System;

namespace Common.Data.User
{
    /// <summary>
    /// Статистика пользователя
    /// </summary>
    [Serializable]
    public class PersonalStatsInfo
    {
        /// <summary>
        /// Время, в которое игрок играл тактовый бой
        /// </summary>
        public float playFightTime;

        /// <summary>
        /// Время последнего получения бонусного предмета
        /// </summary>
        public float lastGetBonusItemTime;
    }
}
