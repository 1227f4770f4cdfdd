/*
 * Wraps weapon attachment settings and modifier data as thing content, and gives the settings back
 * in their specific type.
 */
using Common.Data.Items;

namespace GameData.DomainObjects.Items
{
    public class WeaponAttachmentContent : ThingContent
    {
        #region Properties

        public WeaponAttachmentThingSettings ThingSettings
        {
            // Casts the inherited settings field, so it yields null if that field holds a
            // different settings type.
            get { return settings as WeaponAttachmentThingSettings; }
        }

        #endregion

        #region  .ctor

        public WeaponAttachmentContent(WeaponAttachmentThingSettings settings, ModifierData[] modifiersData)
            : base( settings, modifiersData)
        {
            // Stores the settings in the inherited field that ThingSettings casts back.
            this.settings = settings;
        }

        #endregion
    }
}
