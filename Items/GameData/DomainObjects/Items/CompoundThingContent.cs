/*
 * Abstract ThingContent whose ThingSettings property hides the base one, returning the same stored
 * object typed as CompoundThingSettings through an as cast.
 */
namespace GameData.DomainObjects.Items
{
    public abstract class CompoundThingContent : ThingContent
    {
        public CompoundThingSettings ThingSettings
        {
            get { return settings as CompoundThingSettings; }
        }

        public CompoundThingContent(CompoundThingSettings settings, Common.Data.Items.ModifierData[] modifiersData) : base(settings, modifiersData)
        {

        }
    }
}
