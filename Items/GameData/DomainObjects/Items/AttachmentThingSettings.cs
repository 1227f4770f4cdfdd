/*
 * Extends ThingSettings with two inspector-assigned GameObject arrays of parent categories: one
 * where this thing may be attached, one where it may not.
 */
using System;
using UnityEngine;

namespace GameData.DomainObjects.Items
{
    public class AttachmentThingSettings : ThingSettings
    {
        [FieldComment(Name = "Категории, на которые можно навесить эту вещь")]
        public GameObject[] includedParentCategories;
        [FieldComment(Name = "Категории, на которые нельзя навесить эту вещь")]
        public GameObject[] excludedParentCategories;
    }
}
