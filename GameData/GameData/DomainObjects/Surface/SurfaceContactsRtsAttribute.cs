/*
 * Empty RtsPropertyAttribute subclass used as a marker. BulletSettings puts it on its surface
 * contacts array.
 */
using RTS;

namespace GameData.DomainObjects.Surface
{
    public class SurfaceContactsRtsAttribute : RtsPropertyAttribute
    {
    }
}
