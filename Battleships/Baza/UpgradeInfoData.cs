/*
 * Serializable description of one upgrade step: time, required experience, boost cost, preview
 * sprite, parameter changes and ids of the previous and next steps.
 */
using System;
using UnityEngine;

namespace Battleships.Baza
{
    [Serializable]
    public class UpgradeInfoData
    {
        public string id;
        public string nameKey;
        public int timeSec;
        public int requiredExp;
        public ParameterUpgradeData[] info;
        public int costBoost;
        public Sprite previewBuild;
        public string prevID;
        public string nextID;
        /// <summary>
        /// One parameter line of an upgrade: a name key, an amount and a kind string.
        /// </summary>
        [Serializable]
        public class ParameterUpgradeData
        {
            public string nameKey;
            public float amount;
            public string kindValue;
        }
    }
}
