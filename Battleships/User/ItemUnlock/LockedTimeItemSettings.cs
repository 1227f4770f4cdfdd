/*
 * Three text slots that LockedTimeItemRender switches between: loading, the hours-and-minutes
 * countdown and the minutes countdown.
 */
using UISystem;
using UnityEngine;
using UnityEngine.UI;


namespace Battleships.User.ItemUnlock
{
    public class LockedTimeItemSettings : MonoBehaviour
    {
        public TextExtended loading;
        public TextExtended timeHours;
        public TextExtended timeMinutes;
    }
}
