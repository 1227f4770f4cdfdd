/*
 * RtsPropertyAttribute that carries a list of event names, given through the constructor or the
 * EventsList property. AnimationEventSettings uses it with "Fire".
 */
using RTS;

namespace GameData.DomainObjects.WeaponSystem
{
    public class WeaponCustomAnimationEventsAttribute : RtsPropertyAttribute
    {
        private string[] eventsList;

        public string[] EventsList
        {
            get { return eventsList; }
            set { eventsList = value; }
        }

        public WeaponCustomAnimationEventsAttribute()
        {
        }

        /// <summary>
        /// Keeps the array passed in, not a copy, so later changes to that array show through
        /// EventsList.
        /// </summary>
        public WeaponCustomAnimationEventsAttribute(string[] eventsList)
        {
            this.eventsList = eventsList;
        }
    }
}
