/*
 * First-person view settings added on top of the shared avatar settings. They cover the base
 * animations, animation overrides for attachments, transform settings per character state, an idle
 * delay and animation events.
 */
using System;
using Common.Data.Weapons;
using GameData.DomainObjects.Items;
using UnityEngine;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class FPSWeaponAvatarSettings : WeaponAvatarSettings
    {
        [FieldComment(Name = "Анимации")]
        public WeaponAnimationSet animations;

        /// <summary>
        /// Each entry pairs a set of attachments with an animation set to use in place of
        /// animations.
        /// </summary>
        [FieldComment(Name = "Анимации переопределенные для деталей")]
        public WeaponAttachmentAnimationSet[] attachmentsOverrideAnimations;

        [FieldComment(Name = "Настройки состояний положения оружия *")]
        public FPSWeaponCharacterStateSettings[] transformCharaterStateSettings;

        [FieldComment(Name = "Время задержки начала проигрывания анимации бездействия")]
        public float idleAnimationDelay = 5f;

        [FieldComment(Name = "События анимаций")]
        public AnimationEventSettings animationEventSettings = new AnimationEventSettings();
    }
}
