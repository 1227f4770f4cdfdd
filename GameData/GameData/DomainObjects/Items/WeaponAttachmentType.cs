/*
 * The attachment slots a weapon can take, each with a fixed numeric value.
 */
namespace GameData.DomainObjects.Items
{
    public enum WeaponAttachmentType
    {
        Trunk = 0,
        Magaz = 1,
        Grip = 2,
        Aim = 3,
        Butt = 4,
        Body = 5
    }
}
