/*
 * Exposes a weapon's current spread; Weapon implements it itself.
 */
namespace DorriRo.WeaponSystem
{
    public interface IWeaponSpreadData
    {
        float Spread { get; }
    }
}
