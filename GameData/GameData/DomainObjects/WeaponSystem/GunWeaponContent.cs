/*
 * Gun weapon content. It gives typed access to gun settings and data, and copies the gun's bullet
 * type and bullets per shot into the shared bullet data.
 */
using Common.Data.Items;
using Common.Data.Weapons;

namespace GameData.DomainObjects.WeaponSystem
{
    public class GunWeaponContent : WeaponContent
    {
        /// <summary>
        /// These casting properties hide the base Data and Settings, and they return null if the
        /// stored objects are of other types.
        /// </summary>
        public GunWeaponData Data
        {
            get { return data as GunWeaponData; }
        }

        public GunWeaponSettings Settings
        {
            get { return weaponSettings as GunWeaponSettings; }
        }

        public GunWeaponContent( Items.WeaponThingSettings thingSettings, GunWeaponSettings weaponSettings, GunWeaponData data, WeaponSoundSettings sound, ModifierData[] modifiersData)
            : base( thingSettings, weaponSettings, data, sound, modifiersData)
        {
            // The base constructor has already built bulletData with force and distance; this
            // fills in the gun-specific fields.
            bulletData.bulletType = data.bulletType;
            bulletData.bulletsCount = data.bulletsCount;
        }
    }
}
