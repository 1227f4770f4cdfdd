/*
 * Compound thing settings for a weapon, with an int mask over WeaponAttachmentType that records
 * which attachment kinds it takes.
 */
using System;
using UnityEngine;
using Common.Data.Items;
using RTS;
namespace GameData.DomainObjects.Items
{
    public class WeaponThingSettings : CompoundThingSettings
    {
        [FieldComment(Name = "Типы присоединяемых деталей")]
        [EnumMask(typeof(WeaponAttachmentType))]
        public int attachmentsType;
    }
}
