/*
 * Abstract base for weapon content built from thing settings, weapon settings, weapon data, sound
 * settings and modifiers. The constructor keeps references to all of these. It starts a
 * WeaponBulletData with force and maximum attack distance taken from the data. Subclass
 * constructors then set bullet type and count. The properties give read-only access, and
 * ThingSettings casts the inherited settings back to WeaponThingSettings.
 */
using Common.Data.Items;
using Common.Data.Weapons;
using GameData.DomainObjects.Items;

namespace GameData.DomainObjects.WeaponSystem
{
    public abstract class WeaponContent : CompoundThingContent
    {
        #region Variables

        protected WeaponSettings weaponSettings;
        protected WeaponData data;
        private WeaponSoundSettings sound;
        protected WeaponBulletData bulletData;

        #endregion

        #region Properties

        public Items.WeaponThingSettings ThingSettings
        {
            get { return settings as Items.WeaponThingSettings; }
        }

        public WeaponSettings Settings
        {
            get { return weaponSettings; }
        }

        public WeaponData Data
        {
            get { return data; }
        }

        public WeaponSoundSettings Sound
        {
            get { return sound; }
        }

        public WeaponBulletData BulletData
        {
            get { return bulletData; }
        }

        #endregion

        #region .ctor

        public WeaponContent(GameData.DomainObjects.Items.WeaponThingSettings thingSettings,  WeaponSettings weaponSettings ,WeaponData data,WeaponSoundSettings sound, ModifierData[] modifiersData)
            :base(thingSettings, modifiersData)
        {
            this.weaponSettings = weaponSettings;
            this.data = data;
            this.sound = sound;

            // A null data throws here. Only force and distance are copied, so bulletType and
            // bulletsCount keep their default values until a subclass constructor sets them.
            bulletData = new WeaponBulletData
                         {
                             force = data.force, 
                             distance = data.maxAttackDistance
                         };
        }

        #endregion
    }
}
