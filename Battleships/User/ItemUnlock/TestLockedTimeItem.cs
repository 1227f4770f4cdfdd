/*
 * Test harness for LockedTimeItem. Start sets the localization language and builds the item from a
 * chest object. OnGUI draws buttons that call Unlock with a reward flag and then Run or RunTimer
 * with a value.
 */
using UISystem;
using UnityEngine;

namespace Battleships.User.ItemUnlock
{
    public class TestLockedTimeItem : MonoBehaviour
    {
        public GameObject chest;

        private LockedTimeItem item;

        public void Start()
        {
            Localization.instance.currentLanguage = "Polish";
            item = new LockedTimeItem(chest);
        }
        /// <summary>
        /// OnGUI runs on each GUI event, and each GUILayout.Button returns true only for the click,
        /// so each button acts once per click.
        /// </summary>
        public void OnGUI()
        {
            if (GUILayout.Button("Time = 0 Reward No"))
            {
                item.Unlock(false);
                item.Run(0);
            }
            if (GUILayout.Button("Time = 0 Reward Yes"))
            {
                item.Unlock(true);
                item.Run(0);
            }
            if (GUILayout.Button("Time = 60 sec Reward Yes"))
            {
                item.Unlock(true);
                item.Run(5);
            }

            if (GUILayout.Button("Time = 60 sec Reward No"))
            {
                item.Unlock(false);
                item.Run(5);
            }

            // This button calls Run before Unlock, the reverse of the other buttons.
            if (GUILayout.Button("Time = 4000 sec Reward Yes"))
            {
                item.Run(4000);
                item.Unlock(true);
            }

            if (GUILayout.Button("Unlock"))
            {
                item.Unlock(true);
            }

            if(GUILayout.Button("Test Next Time"))
            {
               // The count is written to PlayerPrefs and read straight back, so RunTimer receives
               // 1 here and 2 in the next button.
               PlayerPrefs.SetInt("countUnlocksItemFromLastFight", 1);
               item.Unlock(false);
               item.RunTimer(5, PlayerPrefs.GetInt("countUnlocksItemFromLastFight", 0), false);
            }

            if (GUILayout.Button("Test Next Time 2"))
            {
               PlayerPrefs.SetInt("countUnlocksItemFromLastFight", 2);
               item.Unlock(false);
               item.RunTimer(5, PlayerPrefs.GetInt("countUnlocksItemFromLastFight", 0), false);
            }
        }
    }
}
