/*
 * Serializable strategy: an ordered list of goals, each a goal type with a minimum and maximum
 * count, editable in the inspector.
 */
namespace Battleships.Players
{
    using UnityEngine;

    [System.Serializable]
    public class Strategy
    {
        [System.Serializable]
        public class Goal
        {
            public enum TypeGoal
            {
                None,
                WaitSecond,
                BuildShip,
                UpgradeBuild,
                CaptureMine
            }

            public string name;
            public TypeGoal type;
            public int countMin;
            public int countMax;
        }

        public Goal[] goals;
    }
}
