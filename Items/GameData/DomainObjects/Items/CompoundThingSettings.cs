/*
 * Adds no members; it is only a distinct ThingSettings type that CompoundThingContent requires.
 */
namespace GameData.DomainObjects.Items
{
    public class CompoundThingSettings : ThingSettings
    {
    }
}
