/*
 * Settings for the first-person weapon view in one character state, keyed through
 * StateSettings<CharacterState>. They group position, rotation, weapon and camera recoil, zoom,
 * weapon camera rendering, bob, camera and weapon shake, and a mouse sensitivity multiplier. Every
 * nested settings object is created in its initializer, so a new instance has no null groups.
 */
using System;
using Common.Data.Characters;
using GameData.DomainObjects.StateSettings;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class FPSWeaponCharacterStateSettings : StateSettings<CharacterState>
    {
        [FieldComment(Name = "Настройки позиции")]
        public TransformPositionSettings positionSettings = new TransformPositionSettings();

        [FieldComment(Name = "Настройки поворота")]
        public TransformRotationSettings rotationSettings = new TransformRotationSettings();

        [FieldComment(Name = "Настройки отдачи")]
        public TransformRecoilSettings recoilSettings = new TransformRecoilSettings();

        /// <summary>
        /// Camera recoil uses the same type as weapon recoil but is a separate object, so each can
        /// be tuned on its own. The two shake fields below follow the same pattern.
        /// </summary>
        [FieldComment(Name = "Настройки отдачи камеры")]
        public TransformRecoilSettings cameraRecoilSettings = new TransformRecoilSettings();

        [FieldComment(Name = "Настройки zoom")]
        public ZoomSettings zoomSettings = new ZoomSettings();

        [FieldComment(Name = "Настройки камеры оружия")]
        public TransformRenderingSettings weaponRenderingSettings = new TransformRenderingSettings();

        [FieldComment(Name = "Настройки шатания")]
        public TransformBobSettings bobSettings = new TransformBobSettings();

        [FieldComment(Name = "Настройки дрожания камеры")]
        public TransformShakeSettings cameraShakeSettings = new TransformShakeSettings();

        [FieldComment(Name = "Настройки дрожания оружия")]
        public TransformShakeSettings shakeSettings = new TransformShakeSettings();

        /// <summary>
        /// Multiplier for each axis; Vector2.one leaves sensitivity unchanged.
        /// </summary>
        [FieldComment(Name = "Коэффициент чувствительности мыши")]
        public Vector2 mouseSensitivityMult = Vector2.one;
    }
}
