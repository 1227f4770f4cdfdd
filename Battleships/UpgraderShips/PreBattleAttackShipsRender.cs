/*
 * Drives the attack-ship change screen. It instantiates the prefab under "Canvas", shows three
 * icons per side, and reports each press of the three change buttons through onPressChange with
 * the slot number and that slot's ship id. The caller decides what a press costs and reflects the
 * outcome through EnableButtonChange, NoMoney and Change. Open fires the "Open" animator trigger.
 * Close fires "Close", invokes onClose and destroys the object once the settings report the
 * "closed" event.
 */
using System;
using System.Linq;
using DG.Tweening;
using TaskManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Battleships.UpgraderShips
{
    public class PreBattleAttackShipsRender
    {
        private PreBattleAttackShipsRenderSettings settings;
        
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Receives the slot number 1-3 and the ship id in that slot.
        /// </summary>
        public Action<int, string> onPressChange;
        /// <summary>
        /// Invoked by every Close call, including one from the close button.
        /// </summary>
        public Action onClose;

        public PreBattleAttackShipsRender(GameObject prefab, string[] shipsP1, string[] shipsP2)
        {
            // The form stays inactive until Open, so the caller can configure buttons before
            // anything is shown.
            settings = UISystem.Form.Create(prefab, "Canvas").GetComponent<PreBattleAttackShipsRenderSettings>();
            settings.gameObject.SetActive(false);

            SetShips(settings.enemyShips, shipsP2);
            SetShips(settings.myShips, shipsP1);

            settings.closeButton.onClick.AddListener(Close);
            // Each listener ignores the new value x and reports the id captured from shipsP1,
            // which must hold at least three entries.
            settings.changeButton1.onValueChanged.AddListener(x => PressChange(1, shipsP1[0]));
            settings.changeButton2.onValueChanged.AddListener(x => PressChange(2, shipsP1[1]));
            settings.changeButton3.onValueChanged.AddListener(x => PressChange(3, shipsP1[2]));
            // Settings forward animation events as strings; "opened" is logged as a screen view.
            settings.events.Add(x =>
            {
                if (x == "opened")
                {
                    Helpers.Logger.Log.ShowScreen("prebattle_showed");
                }
            });

            // Both labels start hidden; the processing label appears only while a change button is
            // disabled.
            settings.labelProcessing?.gameObject.SetActive(false);
            settings.labelNoMoney?.gameObject.SetActive(false);
        }

        public void Destroy()
        {
            if (settings != null)
            {
                // Because settings is a Unity object, it compares equal to null once destroyed, so
                // later Close calls return early.
                UnityEngine.Object.Destroy(settings.gameObject);
                settings.events.Clear();
            }
        }

        /// <summary>
        /// Passing false disables the given slot's button, shows the processing label and hides the
        /// close button while a change is pending; true reverses this. A slot number outside 1-3
        /// still toggles both labels.
        /// </summary>
        public void EnableButtonChange(int ship, bool flag)
        {
            if (ship == 1)
            {
                settings.changeButton1.interactable = flag;
            }

            if (ship == 2)
            {
                settings.changeButton2.interactable = flag;
            }

            if (ship == 3)
            {
                settings.changeButton3.interactable = flag;
            }

            settings.labelProcessing.gameObject.SetActive(!flag);
            settings.closeButton.gameObject.SetActive(flag);
        }

        /// <summary>
        /// Removes or restores a slot's button entirely, unlike EnableButtonChange, which only
        /// toggles whether it can be pressed.
        /// </summary>
        public void VisibleButtonChangeShip(int ship, bool flag)
        {
            if (ship == 1)
            {
                settings.changeButton1.gameObject.SetActive(flag);
            }

            if (ship == 2)
            {
                settings.changeButton2.gameObject.SetActive(flag);
            }

            if (ship == 3)
            {
                settings.changeButton3.gameObject.SetActive(flag);
            }
        }

        /// <summary>
        /// Final state for an empty balance: every change button and the processing label are
        /// hidden, and the close button and no-money label are shown.
        /// </summary>
        public void NoMoney()
        {
            settings.changeButton1.gameObject.SetActive(false);
            settings.changeButton2.gameObject.SetActive(false);
            settings.changeButton3.gameObject.SetActive(false);
            settings.labelProcessing.gameObject.SetActive(false);
            
            settings.closeButton.gameObject.SetActive(true);
            settings.labelNoMoney.gameObject.SetActive(true);
        }

        public void PressChange(int numShip, string idShip)
        {      
            onPressChange?.Invoke(numShip, idShip);
        }

        /// <summary>
        /// Old listeners are removed so each button reports the new ids. For example, after
        /// Change(["a","b","c"]), pressing button 2 calls onPressChange(2, "b").
        /// </summary>
        public void Change(string[] kindShips)
        {
            SetShips(settings.myShips, kindShips);
            
            settings.changeButton1.onValueChanged.RemoveAllListeners();
            settings.changeButton2.onValueChanged.RemoveAllListeners();
            settings.changeButton3.onValueChanged.RemoveAllListeners();
            
            settings.changeButton1.onValueChanged.AddListener(x => PressChange(1, kindShips[0]));
            settings.changeButton2.onValueChanged.AddListener(x => PressChange(2, kindShips[1]));
            settings.changeButton3.onValueChanged.AddListener(x => PressChange(3, kindShips[2]));
        }

        public void Open()
        {
            settings.gameObject.SetActive(true);
            settings.gameObject.GetComponent<Animator>().SetTrigger("Open");
            IsOpen = true;
        }

        public void Close()
        {
            if (settings == null)
            {
                return;
            }

            // Destruction waits for the animator's "closed" event so the close animation can play
            // out first.
            settings.events.Add(x =>
            {
                if (x == "closed")
                {
                    Helpers.Logger.Log.ShowScreen("prebattle_closed");
                    Destroy();
                }
            });
            IsOpen = false;
            settings.gameObject.GetComponent<Animator>().SetTrigger("Close");
            onClose?.Invoke();
        }

        /// <summary>
        /// Every id in ships[0..2] needs a matching kind in shipsIcon, because .preview is read
        /// from the FirstOrDefault result.
        /// </summary>
        private void SetShips(AttackShipsSettings slots, string[] ships)
        {
            slots.slot1.sprite = settings.shipsIcon.FirstOrDefault(x => x.kind == ships[0]).preview;
            slots.slot2.sprite = settings.shipsIcon.FirstOrDefault(x => x.kind == ships[1]).preview;
            slots.slot3.sprite = settings.shipsIcon.FirstOrDefault(x => x.kind == ships[2]).preview;
        }
    }
}
