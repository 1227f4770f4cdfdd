/*
 * Attachment settings extended with the kind of weapon part the attachment is, picked from
 * WeaponAttachmentType.
 */
using System;
using UnityEngine;
using Common.Data.Items;

namespace GameData.DomainObjects.Items
{
    public class WeaponAttachmentThingSettings : AttachmentThingSettings
    {
        [FieldComment(Name = "Тип детали")]
        public WeaponAttachmentType attachmentType;
    }
}
