/*
 * Holds a speed multiplier for a modifier, defaulting to 1.
 */
namespace MainPlayerData.Items
{
    public class SpeedModifierData : ModifierData
    {
        public float speedMultiplier = 1;
    }
}
