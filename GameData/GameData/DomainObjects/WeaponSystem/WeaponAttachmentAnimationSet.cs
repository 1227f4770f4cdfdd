/*
 * Pairs a list of attachments with the animation set used for them. The list starts with one empty
 * slot and the set with empty defaults.
 */
using System;
using GameData.DomainObjects.Items;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class WeaponAttachmentAnimationSet
    {
        [FieldComment(Name = "Детали")]
        public AttachmentThingSettings[] attachments = new AttachmentThingSettings[1];

        [FieldComment(Name = "Анимации")]
        public WeaponAnimationSet weaponAnimationSet = new WeaponAnimationSet();
    }
}
