/*
 * Holds a jump multiplier for a modifier, defaulting to 1.
 */
namespace MainPlayerData.Items
{
    public class JumpModifierData : ModifierData
    {
        public float jumpMultiplier  = 1;
    }
}
