/*
 * Declares one source from which callers obtain IBullet instances.
 */
namespace Weapons.Fire
{
    public interface IBulletPool
    {
        IBullet GetBullet();
    }
}
