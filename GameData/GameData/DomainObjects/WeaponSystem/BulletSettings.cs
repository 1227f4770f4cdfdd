/*
 * Unity component describing a projectile. It holds the model prefab, the bullet type, and whether
 * explosion collision is checked from the epicentre. It also holds a pitch range for impact sounds
 * and the contact effects for each surface.
 */
using System;
using UnityEngine;
using Common.Data.Weapons;
using GameData.DomainObjects.Surface;
using Helpers;
using RTS;

namespace GameData.DomainObjects.WeaponSystem
{
    public class BulletSettings : MonoBehaviour, IRtsItem, Characters.IContent
    {
        [FieldComment(Name = "Модель снаряда [префаб]")]
        public GameObject mesh;

        [FieldComment(Name = "Тип снаряда")]
        public BulletType type;

        [FieldComment(Name = "Учитывать коллизию от эпицентра (для гранат)")]
        public bool checkCollisionInExplosion;

        /// <summary>
        /// x and y are the lower and upper bounds of the pitch range, 1 to 1.5 by default.
        /// </summary>
        [FieldComment(Name = "Высота звука (от и до)")]
        public Vector2 soundImpactPitch = new Vector2(1f, 1.5f);

        /// <summary>
        /// Defaults to four entries, one each for player, dirt, metal and concrete, each paired
        /// with undefined as the second surface. Because this is a field initializer, values saved
        /// in a prefab or scene replace the list when Unity deserializes the component.
        /// </summary>
        [SurfaceContactsRts]
        [FieldComment(Name = "Контакты с поверхностями")]
        public SurfacesContactSettings[] surfacesContacts = new[]
                                                            {
                                                                new SurfacesContactSettings(Common.Data.Surface.SurfaceType.player,
                                                                                            Common.Data.Surface.SurfaceType.undefined),
                                                                new SurfacesContactSettings(Common.Data.Surface.SurfaceType.dirt,
                                                                                            Common.Data.Surface.SurfaceType.undefined),
                                                                new SurfacesContactSettings(Common.Data.Surface.SurfaceType.metal,
                                                                                            Common.Data.Surface.SurfaceType.undefined),
                                                                new SurfacesContactSettings(Common.Data.Surface.SurfaceType.concrete,
                                                                                            Common.Data.Surface.SurfaceType.undefined)
                                                            };
    }
}
