/*
 * Set of weapon animation clips: default, reload in three phases, draw and holster, idle variants,
 * pre-attack, shot variants, dry fire, after-attack and a short recharge after each shot. The copy
 * constructor builds a new set that shares the clips but owns fresh arrays.
 */
using System;
using UnityEngine;


namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class WeaponAnimationSet
    {
        [FieldComment(Name = "Анимация по умолчанию")]
        public AnimationClip defaultAnimation;

        [FieldComment(Name = "Анимация перед перезарядкой")]
        public AnimationClip preReloadAnimation;

        [FieldComment(Name = "Анимация перезарядки")]
        public AnimationClip reloadAnimation;

        [FieldComment(Name = "Анимация после перезарядки")]
        public AnimationClip afterReloadAnimation;

        [FieldComment(Name = "Анимация вытаскивания")]
        public AnimationClip activatingAnimation;

        [FieldComment(Name = "Анимация прятания")]
        public AnimationClip deactivatingAnimation;

        /// <summary>
        /// Three empty slots by default. The array allows several idle clips to be set; the shot
        /// array below works the same way.
        /// </summary>
        [FieldComment(Name = "Анимации бездействия")]
        public AnimationClip[] idleAnimation = new AnimationClip[3];

        [FieldComment(Name = "Анимация подготовки стрельбы")]
        public AnimationClip preAttackAnimation;

        [FieldComment(Name = "Анимации выстрела")]
        public AnimationClip[] shotAnimation = new AnimationClip[3];

        [FieldComment(Name = "Анимация холостой стрельбы")]
        public AnimationClip dryAttackAnimation;

        [FieldComment(Name = "Анимация окончания стрельбы")]
        public AnimationClip afterAttackAnimation;

        [FieldComment(Name = "Анимация короткой перезарядки", Comment = "Анимация короткой перезарядки после каждого выстрела")]
        public AnimationClip rechargeAnimation;
        
        /// <summary>
        /// Empty constructor that keeps the field defaults, including the three-slot arrays.
        /// WeaponAttachmentAnimationSet uses it.
        /// </summary>
        public WeaponAnimationSet()
        {
        }

        /// <summary>
        /// Clip references are shared with copy, but both arrays are new, so replacing slots here
        /// leaves copy untouched. A null copy, or a null array in it, throws
        /// NullReferenceException.
        /// </summary>
        public WeaponAnimationSet(WeaponAnimationSet copy)
        {
            this.defaultAnimation = copy.defaultAnimation;
            this.preReloadAnimation = copy.preReloadAnimation;
            this.reloadAnimation = copy.reloadAnimation;
            this.afterReloadAnimation = copy.afterReloadAnimation;
            this.activatingAnimation = copy.activatingAnimation;
            this.deactivatingAnimation = copy.deactivatingAnimation;
            this.preAttackAnimation = copy.preAttackAnimation;
            this.dryAttackAnimation = copy.dryAttackAnimation;
            this.afterAttackAnimation = copy.afterAttackAnimation;
            this.rechargeAnimation = copy.rechargeAnimation;

            // The array lengths follow copy, so a source with five idle clips yields five slots
            // here, not the default three.
            idleAnimation = new AnimationClip[copy.idleAnimation.Length];
            for (int i = 0; i < copy.idleAnimation.Length; i++)
            {
                idleAnimation[i] = copy.idleAnimation[i];
            }
            shotAnimation = new AnimationClip[copy.shotAnimation.Length];
            for (int i = 0; i < copy.shotAnimation.Length; i++)
            {
                shotAnimation[i] = copy.shotAnimation[i];
            }
        }
    }
}
