/*
 * Zoom amount, 0 by default, and a damping value of 0.5 for zoom speed.
 */
using System;
using UnityEngine;


namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class ZoomSettings
    {
        [FieldComment(Name = "Zoom")]
        public float zoom = 0f;

        [FieldComment(Name = "Скорость zoom'а")]
        public float zoomDamping = 0.5f;
    }
}
