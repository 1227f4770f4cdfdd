/*
 * Looks up a bullet pool by type name; Weapon passes BulletType enum names.
 */
using Weapons.Fire;

namespace WeaponSystem.Shoots
{
    public interface IBulletsPoolRenderObject
    {
        IBulletPool GetBulletsPool(string bulletType);
    }
}
