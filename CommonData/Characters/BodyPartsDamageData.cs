/*
 * Keeps one damage multiplier per BodyPart in a private array of pairs that Unity serializes. The
 * indexer looks a part up in that array and falls back to a neutral multiplier.
 */
using System;
using UnityEngine;

namespace Common.Data.Characters
{
    [Serializable]
    public class BodyPartsDamageData
    {
        [Serializable]
        private class Pair
        {
            public BodyPart bodyPart;
            public float damageMult = 1f;
        }

        [SerializeField]
        private Pair[] pairs;

        public BodyPartsDamageData()
        {
            // Builds one pair for each enum value, in the enum's declared order, and each pair
            // starts at multiplier 1.
            var types = Enum.GetValues(typeof(BodyPart));
            pairs = new Pair[types.Length];
            for (int i = 0; i < pairs.Length; i++)
            {
                pairs[i] = new Pair();
                pairs[i].bodyPart = (BodyPart) types.GetValue(i);
            }
        }

        public float this[BodyPart bodyPart]
        {
            get
            {
                // This is a linear scan, and the first matching pair wins. A part with no pair, as
                // when a deserialized array is shorter than the enum, reads as 1.
                for (int i = 0; i < pairs.Length;i++ )
                {
                    if (pairs[i].bodyPart == bodyPart)
                    {
                        return pairs[i].damageMult;
                    }
                }
                return 1f;
            }
        }
    }
}
