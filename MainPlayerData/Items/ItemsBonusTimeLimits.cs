/*
 * Serializable set of paired min/max time limits plus a middle value; nothing here enforces that
 * each min stays below its max.
 */
using System;

namespace MainPlayerData.Items
{
    [Serializable]
    public class ItemsBonusTimeLimits
    {
        public float minPlayFightTime = 2f;
        public float maxPlayFightTime = 600f;
        public float middlePlayTime = 10f;
        public float minGetItemTime = 20f;
        public float maxGetItemTime = 40f;
        public float minGetItemMiddlePlayTime = 15f;
        public float maxGetItemMiddlePlayTime = 30f;
    }
}
