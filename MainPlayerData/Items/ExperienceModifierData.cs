/*
 * Modifier data holding an integer multiplier for the experience a player receives.
 */
namespace MainPlayerData.Items
{
    public class ExperienceModifierData : ModifierData
    {
        [System.FieldComment(Name = "Коэффициент получаемого игроком опыта")]
        public int experienceMultiplier;
    }
}
