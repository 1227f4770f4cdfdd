/*
 * Character-state settings for guns. They add recoil, automatic reload on an empty magazine and an
 * aim identifier to the spread and speed settings.
 */
using System;
using Common.Data.Weapons;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class GunWeaponCharacterStateSettings : WeaponCharacterStateSettings
    {
        [FieldComment(Name = "Настройки отдачи")]
        public RecoilSettings recoilSettings;

        [FieldComment(Name = "Перезаряжаться автоматически при пустом магазине")]
        public bool autoReload = true;

        [FieldComment(Name = "Идентификатор прицела")]
        public string aimId = "";

        public GunWeaponCharacterStateSettings()
            : base()
        {
            // The constructor creates recoil settings so a newly constructed instance starts with
            // its defaults instead of null.
            recoilSettings = new RecoilSettings();
        }
    }
}
