/*
 * Renders one ship's upgrade page, made of part slots where parts are installed and ship slots
 * whose size and label show each slot's rank. The constructor wraps every part-slot and ship-slot
 * settings component found under the page and hides them all. It also routes a part slot's setup
 * request to the caller with this page's ship kind. Update reads ranks and part counts from the
 * unit and the PartShipUtils tables to fill counters and enable or disable setup buttons.
 * SetupDetail grows a ship slot and flies a part icon from its part slot to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Battleships.UpgraderShips
{
    public class ShipPageRender
    {
        private ShipPageRenderSettings settings;
        
        public string KindShip => settings.kindShip;

        /// <summary>
        /// Returns null when no part slot has that tag.
        /// </summary>
        public PartSlotRender GetPartSlot(string id)
        {
            return partsRender.FirstOrDefault(x => x.Tag == id);
        }

        public ShipSlotRender GetShipSlot(string id)
        {
            return shipSlotRenders.FirstOrDefault(x => x.Tag == id);
        }

        private List<PartSlotRender> partsRender = new List<PartSlotRender>();
        private List<ShipSlotRender> shipSlotRenders = new List<ShipSlotRender>();
        
        private bool active = false;
        private bool useflyPart = false;

        /// <summary>
        /// The lock image shows whenever the page is inactive; slots only follow the new state at
        /// the next Update.
        /// </summary>
        public bool Active
        {
            get => active;
            set
            {
                settings.lockImage?.gameObject.SetActive(!value);
                active = value;
            }
        }

        public ShipPageRender(GameObject page, Action<string, string> onSetupPart, int requireExp)
        {
            settings = page.GetComponent<ShipPageRenderSettings>();
            // Shows the experience needed for this ship.
            settings.amountExp?.AddValue(requireExp.ToString(), false);
            
            foreach (var setting in page.GetComponentsInChildren<PartShipSlotSettings>())
            {
                partsRender.Add(new PartSlotRender(setting));
                // A part slot reports only its tag; the page adds KindShip when the press happens.
                partsRender.Last().onSetupPart = partTag =>
                {
                    onSetupPart?.Invoke(KindShip, partTag);
                };
                partsRender.Last().Hide();
            }

            foreach (var setting in page.GetComponentsInChildren<ShipSlotSettings>())
            {
                shipSlotRenders.Add(new ShipSlotRender(setting));
                shipSlotRenders.Last().Hide();
            }
        }

        public void Update(CommanderData.GroupUnitInfo.Unit ship, bool animate = false)
        {
            var slots = ship.GetDictionary();
            var maxPartsForNextRank = 0;
            var maxRank = 0;
            
            partsRender.ForEach(x =>
            {
                CommanderData.GroupUnitInfo.Slot slot;
                // When inactive, a part slot keeps its visibility but loses its setup button,
                // whereas ship slots below are hidden.
                if (!Active)
                {
                    x.HideSetupButton();
                }
                else
                {
                    x.Show();
                }
                slot = slots[x.Tag];
                // Requirement for reaching the next rank. With currentRank 2 and 5 parts needed
                // for rank 3, the counter shows countDetails out of 5.
                maxPartsForNextRank = CommanderData.PartShipUtils.Instance.MaxPartsForRank(ship.id, x.Tag, slot.currentRank + 1); // -1 is max
                maxRank = CommanderData.PartShipUtils.Instance.MaxRankForSlot(ship.id, x.Tag);
                x.Rank.AddValue(slot.currentRank.ToString(), false);
                x.SetRank(slot.currentRank, maxRank);
                
                // The current rank's requirement is used here, so the counter never shows -1.
                if (maxPartsForNextRank == -1) // next possible rank is max
                {
                    var maxPartsForCurrentRank = CommanderData.PartShipUtils.Instance.MaxPartsForRank(ship.id, x.Tag, slot.currentRank);
                    x.SetCounterParts(slot.countDetails, maxPartsForCurrentRank);
                }
                else // next possible rank exist
                {
                    x.SetCounterParts(slot.countDetails, maxPartsForNextRank);
                }
                x.SetCostSetupDetail(CommanderData.PartShipUtils.Instance.CostSetupPart(x.Tag));

                // Below the maximum rank, the setup button becomes active only once countDetails
                // reaches the next rank's requirement. For example, 3 of 5 parts deactivates it
                // and 5 of 5 activates it.
                if (slot.currentRank >= maxRank) // is_max_rank_reached
                {
                    x.HideCounterParts();
                    x.HideSetupButton();
                }
                else
                {
                    if (slot.countDetails < maxPartsForNextRank)
                    {
                        x.DeactivateSetupButton();
                    }
                    else
                    {
                        x.ActivateSetupButton();
                    }
                }
            });
            
            // Ship slots receive the animate flag; ShipSlotRender skips the update when the rank
            // is unchanged.
            shipSlotRenders.ForEach(x =>
            {
                CommanderData.GroupUnitInfo.Slot slot;
                if (!Active)
                {
                    x.Hide();
                }
                else
                {
                    x.Show();
                }
                slot = slots[x.Tag];
                var maxRank_ = CommanderData.PartShipUtils.Instance.MaxRankForSlot(ship.id, x.Tag);
                x.SetRank(slot.currentRank, maxRank_, animate);
            });
        }

        /// <summary>
        /// A ship slot must match slotTag ignoring case. RenderUsePart, however, matches the part
        /// slot by exact tag.
        /// </summary>
        public void SetupDetail(string slotTag, int rank, int maxRank)
        {
            shipSlotRenders.FirstOrDefault(x => x.Tag.ToLower() == slotTag.ToLower()).SetRank(rank, maxRank, true);
            RenderUsePart(slotTag);
        }
        
        /// <summary>
        /// Only one flight runs at a time. A request during an active flight skips the icon, while
        /// the rank change in SetupDetail still happens.
        /// </summary>
        private void RenderUsePart(string partID)
        {
            if (useflyPart)
            {
                return;
            }
            
            var slot = shipSlotRenders.FirstOrDefault(x => x.Tag.ToLower() == partID.ToLower());
            var part = partsRender.FirstOrDefault(x => x.Tag == partID);
    
            var flyPart = settings.flyPart;
            useflyPart = true;
            flyPart.gameObject.SetActive(true);
            // The flying icon starts over the part slot with that slot's size and scale and shows
            // the target ship slot's sprite. Over 0.8 s it moves onto the slot and shrinks to
            // scale 0.1 on all axes. When the move completes it is hidden and the guard is reset.
            flyPart.position = part.Position;
            flyPart.sizeDelta = part.Rect.sizeDelta;
            flyPart.localScale = part.Rect.localScale;
            flyPart.gameObject.GetComponent<Image>().sprite = slot.Sprite;
            flyPart.DOMove(slot.Position, 0.8f).OnComplete(() =>
            {
                useflyPart = false;
                flyPart.gameObject.SetActive(false);
            });
            flyPart.DOScale(0.1f, 0.8f);
        }
    }
}
