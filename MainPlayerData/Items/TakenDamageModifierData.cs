/*
 * Modifier data carrying a single damage absorption value as a float.
 */
namespace MainPlayerData.Items
{
    public class TakenDamageModifierData : ModifierData
    {
        public float damageAbsorption;
    }
}
