using System;

namespace GameData.DomainObjects.Items
{
    [Serializable]
    public class ThingInfo
    {
        /// <summary>
        /// Starts empty rather than null, so readers can loop without a null check.
        /// </summary>
        public string id;
        /// <summary>
        /// идентификаторы составных частей вещи
        /// </summary>
        public string[] subThings = new string[0];
    }
}
