/*
 * A serializable plain class, so Unity can store its rank field inline inside other objects.
 */
using System;

namespace GameData.DomainObjects.Items
{
    [Serializable]
    public class ThingSlotSettings
    {
        [FieldComment(Name = "Мнимальный уровень базовой вещи")]
        public int rank;
    }
}
