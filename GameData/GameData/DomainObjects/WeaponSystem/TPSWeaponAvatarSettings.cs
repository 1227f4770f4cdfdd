/*
 * Third-person avatar settings that add nothing to the shared WeaponAvatarSettings.
 */
using System;
using Common.Data.Weapons;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class TPSWeaponAvatarSettings : WeaponAvatarSettings
    {
        
    }
}
