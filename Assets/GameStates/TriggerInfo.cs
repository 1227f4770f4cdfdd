/*
 * Adds this element to UIElementsPool on Awake and removes it on OnDestroy, but only when an
 * EventTrigger is present and integration testing is on.
 */
using UnityEngine.EventSystems;
using UISystem;

namespace GameStates
{
    public class TriggerInfo : UIElementBaseInfo
    {
        public EventTrigger trigger;

        public void Awake()
        {
            if (trigger == null)
            {
                // Falls back to the EventTrigger on the same GameObject when none was assigned.
                trigger = GetComponent<EventTrigger>();
            }
            if (trigger != null && UIElementsPool.integrationTest)
            {
                UIElementsPool.Registry(this);
            }
        }

        public void OnDestroy()
        {
            if (trigger != null && UIElementsPool.integrationTest)
            {
                UIElementsPool.Unregistry(this);
            }
        }
    }

}
