/*
 * Serializable pair of speed and jump factors with no behavior.
 */
using System;
using Common.Data.Items;

namespace Common.Data.Characters
{
    [Serializable]
    public class SolderInfo
    {
        public float speedFactor;
        public float jumpFactor;
    }
}
