using System;

namespace GameData.DomainObjects.Items
{
    /// <summary>
    /// Like ThingInfo but also names the base item the parts belong to.
    /// </summary>
    [Serializable]
    public class ThingPackageInfo
    {
        public string id;
        public string baseThingId;
        /// <summary>
        /// идентификаторы составных частей вещи
        /// </summary>
        public string[] subThings = new string[0];
    }
}
