/*
 * Modifier data with default dealt and taken damage multipliers, their maximums, and a time step
 * of 1.
 */
namespace MainPlayerData.Items
{
    public class MincerFlagModifierData : ModifierData
    {
        public float damageMultiplier = 0.1f;
        public float maxDamageMultiplier = 1f;
        public float takenDamageMultiplier = 0.30f;
        public float maxTakenDamageMultiplier = 6f;
        public float timeStep = 1f;
    }
}
