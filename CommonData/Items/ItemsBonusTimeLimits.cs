/*
 * Serializable time bounds for item bonuses: the valid fight time range, a middle play time, and
 * minimum and maximum get-item times for normal and for middle play.
 */
using System;

namespace Common.Data.Items
{
    [Serializable]
    public class ItemsBonusTimeLimits
    {
        public float minPlayFightTime = 2;
        public float maxPlayFightTime = 600;
        
        public float middlePlayTime = 10;

        public float minGetItemTime = 20;
        public float maxGetItemTime = 40;
        
        public float minGetItemMiddlePlayTime = 15;
        public float maxGetItemMiddlePlayTime = 30;
    }
}
