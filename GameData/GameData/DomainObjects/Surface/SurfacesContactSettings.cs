/*
 * Describes what happens when a projectile meets a pair of surfaces. The effects are an impact
 * wave, dust, sparks, debris and a decal, plus impact sounds. Each instance is keyed by a
 * SurfacesContactData pair that the constructor fills in.
 */
using System;
using Common.Data.Surface;
using EffectSystem;
using RTS;

namespace GameData.DomainObjects.Surface
{
    [Serializable]
    public class SurfacesContactSettings : IRtsItem
    {
        #region Variables

        /// <summary>
        /// The initializer pairs the default SurfaceType with undefined. The constructor body runs
        /// after it and overwrites both members.
        /// </summary>
        public SurfacesContactData surfacesType = new SurfacesContactData(default(SurfaceType), SurfaceType.undefined);

        [FieldComment(Name = "Виз. эффект ударной волны")]
        public SingleEffectSettings impactEffectSettings = new SingleEffectSettings();

        [FieldComment(Name = "Виз. эффект пыли")]
        public SingleEffectSettings dustEffectSettings = new SingleEffectSettings();

        [FieldComment(Name = "Виз. эффект искры")]
        public SingleEffectSettings sparkEffectSettings = new SingleEffectSettings();

        [FieldComment(Name = "Виз. эффект мелкие частицы")]
        public SingleEffectSettings debrisEffectSettings = new SingleEffectSettings();

        [FieldComment(Name = "Звуки столкновения снаряда [аудио файл]")]
        public EffectAudioSettings impactEffectSounds = new EffectAudioSettings();

        [FieldComment(Name = "Декаль [префаб]")]
        public SingleEffectSettings decalEffectSettings = new SingleEffectSettings();

        #endregion

        /// <summary>
        /// Passing undefined as the second surface is how BulletSettings builds its entries for a
        /// single surface.
        /// </summary>
        public SurfacesContactSettings(SurfaceType surface1, SurfaceType surface2)
        {
            this.surfacesType.surface1 = surface1;
            this.surfacesType.surface2 = surface2;
        }
    }
}
