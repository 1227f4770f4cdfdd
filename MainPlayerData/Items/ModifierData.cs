/*
 * Empty abstract base for the experience, taken-damage, flag and weapon modifier data classes.
 */
namespace MainPlayerData.Items
{
    public abstract class ModifierData
    {
    }
}
