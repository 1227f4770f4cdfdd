/*
 * Base content for an item: it implements Characters.IContent by holding the ThingSettings and the
 * modifier data passed to its constructor, and exposes both as read-only properties.
 */
namespace GameData.DomainObjects.Items
{
    public abstract class ThingContent : Characters.IContent
    {
        protected ThingSettings settings;
        protected Common.Data.Items.ModifierData[] modifiersData;
        public ThingSettings ThingSettings
        {
            get { return settings; }
        }
        /// <summary> Данные для генерации модификаторов </summary>
        public Common.Data.Items.ModifierData[] ModifiersData
        {
            get { return modifiersData; }
        }
        public ThingContent(ThingSettings settings, Common.Data.Items.ModifierData[] modifiersData)
        {
            this.settings = settings;
            this.modifiersData = modifiersData;
        }
    }
}
