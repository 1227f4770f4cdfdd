/*
 * Abstract layer between ModifierData and weapon data such as WeaponAmmoModifierData.
 */
namespace MainPlayerData.Items
{
    public abstract class WeaponModifierData : ModifierData
    {
        protected WeaponModifierData()
        {
        }
    }
}
