/*
 * Draws a locked item's state on its button: a countdown while seconds remain, a loading text when
 * the time is up but the item is still locked, and an enabled button once unlocked. The texts come
 * from a LockedTimeItemSettings found under the item, even if it is inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using UISystem;
using System;
using Battleships.ServerAPI;

// отпись работы предмета с закрытым состоянием, установкой таймера и открытого состояния
namespace Battleships.User.ItemUnlock
{
    public class LockedTimeItemRender
    {
        Button button;
        LockedTimeItemSettings settingsLocked;

        public LockedTimeItemRender(GameObject item)
        {
            settingsLocked = item.GetComponentInChildren<LockedTimeItemSettings>(true);
            button = item.GetComponent<Button>();
        }

        public void Destroy()
        {
            // The button sits on the item object itself, so this removes the whole item.
            if (button != null)
            {
                GameObject.Destroy(button.gameObject);
            }
        }

        public void SetLock(int leftSec, bool isUnlock)
        {
            // With time left the button is disabled and one of two texts shows: hours and minutes
            // when at least an hour remains, else minutes rounded up. Example: 3700 s gives 1 and
            // 1, and 90 s gives 2 minutes.
            if (leftSec > 0)
            {
                if (button.interactable) button.interactable = false;
                var time = TimeSpan.FromSeconds(leftSec);
                settingsLocked.loading.gameObject.SetActive(false);
                // Hours is the hour part within a day, and NextTimeLocked yields at most 14400 s,
                // well under a day.
                if(time.Hours > 0)
                {
                    settingsLocked.timeHours.gameObject.SetActive(true);
                    settingsLocked.timeMinutes.gameObject.SetActive(false);
                    settingsLocked.timeHours.AddValue(time.Hours.ToString(), time.Minutes.ToString(), true);
				}
                else
                {
					settingsLocked.timeHours.gameObject.SetActive(false);
					settingsLocked.timeMinutes.gameObject.SetActive(true);
					settingsLocked.timeMinutes.AddValue(Mathf.CeilToInt((float)time.TotalSeconds / 60.0f).ToString(), true);
				}
            }
            else
            {
                if (!isUnlock)
                {
                    if (button.interactable) button.interactable = false;
                    settingsLocked.loading.gameObject.SetActive(true);
                    settingsLocked.timeHours.gameObject.SetActive(false);
                    settingsLocked.timeMinutes.gameObject.SetActive(false);
                }
                else
                {
                    // Only interactable changes here, and the texts keep whatever visibility they
                    // had.
                    button.interactable = true;
                }
            }
        }
    }
}
