/*
 * Lower-case weapon group names; ToString gives them exactly as written.
 */
namespace GameData.DomainObjects.WeaponSystem
{
    public enum WeaponsSoundsPrefix 
    {
        shotgun,
        pistol,
        knife
    }
}
