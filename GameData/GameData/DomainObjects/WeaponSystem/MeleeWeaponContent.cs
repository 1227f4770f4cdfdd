/*
 * Melee weapon content with typed access to melee settings and data, and bullet data fixed to one
 * ray per attack.
 */
using Common.Data.Items;
using Common.Data.Weapons;

namespace GameData.DomainObjects.WeaponSystem
{
    public class MeleeWeaponContent : WeaponContent
    {
        public MeleeWeaponData Data
        {
            get { return data as MeleeWeaponData; }
        }

        public MeleeWeaponSettings Settings
        {
            get { return weaponSettings as MeleeWeaponSettings; }
        }

        public MeleeWeaponContent(Items.WeaponThingSettings thingSettings, MeleeWeaponSettings weaponSettings, MeleeWeaponData data, WeaponSoundSettings sound, ModifierData[] modifiersData)
            : base( thingSettings, weaponSettings, data, sound, modifiersData)
        {
            // These values are set regardless of the data passed in. Force and distance stay as
            // the base constructor copied them.
            bulletData.bulletType = BulletType.ray;
            bulletData.bulletsCount = 1;
        }
    }
}
