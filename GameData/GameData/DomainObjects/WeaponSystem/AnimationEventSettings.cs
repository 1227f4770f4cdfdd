/*
 * Holds a list of custom animation events. The attribute offers "Fire" as the event name they can
 * use.
 */
using System;

namespace GameData.DomainObjects.WeaponSystem
{
    [Serializable]
    public class AnimationEventSettings
    {
        [FieldComment(Name = "События анимаций")]
        [WeaponCustomAnimationEvents(new[] { "Fire" })]
        public CustomAnimationEvent[] animationEvents;
    }
}
