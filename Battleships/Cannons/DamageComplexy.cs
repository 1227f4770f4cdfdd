/*
 * Returns a damage multiplier read from curveDamage at the minutes elapsed since startFight. It is
 * positive for the first side and negated for the other; 90 s after startFight the curve is
 * sampled at 1.5. Both static fields must be assigned before the first call.
 */
using Battleships.Modes;
using UnityEngine;

namespace Battleships.Cannons
{
    public class DamageComplexy
    {
        public static float startFight;
        public static AnimationCurve curveDamage;
        
        public static float DamageMult(Side side)
        {
            float currentTime = Time.time - startFight;
            float damageMult = curveDamage.Evaluate((currentTime / 60));
            if (side == Side.First)
            {
                return damageMult;
            }
            else
            {
                return -damageMult;
            }
        }
    }
}
