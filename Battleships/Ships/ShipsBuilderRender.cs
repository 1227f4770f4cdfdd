/*
 * Builds the drag-to-build panel. ShipBuid carries a drop request, and ShipsBuilderRenderSettings
 * supplies the slot prefab, canvas name and icon per kind. ShipsBuilderRender creates a
 * SlotShipRender for each added kind under the settings object's RectTransform. It forwards each
 * slot's drop to onBuild, updates each slot's fill from the people amount, and orders the slots
 * when shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Modes;
using Battleships.Ships;
using UISystem;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Battleships.Ships
{
    /// <summary>
    /// SlotShipRender fills only kindShip and pos; the side reaches Build separately.
    /// </summary>
    public class ShipBuid
    {
        public Vector3 pos;
        public string kindShip;
        public Side side;
    }

    public class ShipsBuilderRenderSettings : MonoBehaviour
    {
        public string canvasName;
        public SlotShipSettings slotShip;
        public List<SlotShipRender.Kind> iconShips = new List<SlotShipRender.Kind>();
    }

    public class ShipsBuilderRender 
    {
        public Action<ShipBuid> onBuild;

        private ShipsBuilderRenderSettings settings;
        
        /// <summary>
        /// Public so ShipsBuider can activate and deactivate each slot.
        /// </summary>
        public List<SlotShipRender> shipSlots = new List<SlotShipRender>();
        
        // FOR FIND PLACE ON SPAWN FOR SHIP
        private Bounds spawnArea;
        
        public ShipsBuilderRender(GameObject model, Bounds spawnArea)
        {
            // Only the area's center z is used, as the z of each slot's drag marker.
            this.spawnArea = spawnArea;
            this.settings = model.GetComponent<ShipsBuilderRenderSettings>();  
        }

        public void Destroy()
        {
            shipSlots?.ForEach(x => x.Destroy());
            shipSlots?.Clear();

            if (settings != null && settings.gameObject != null) Object.Destroy(settings.gameObject);
        }

        /// <summary>
        /// Each slot gets people divided by its own price, clamped to 0..1: 15 people for a price
        /// of 30 gives 0.5, and 45 gives 1.
        /// </summary>
        public void SetResource(float amountPeople, List<PriceShip> prices)
        {
            foreach (var shipSlot in shipSlots)
            {
                shipSlot.SetResource(Mathf.Clamp01(amountPeople / prices.FirstOrDefault(x => x.kindID == shipSlot.KindData.tag).price));
            }
        }

        public void AddSlot(string kindShip, int cost)
        {
            GameObject model = Form.Create(settings.slotShip.gameObject, settings.canvasName);
            model.SetActive(true);
            
            var rectTransform = model.GetComponent<RectTransform>();
            // The slot is placed under the settings object's RectTransform at unit scale and zero
            // anchored position.
            rectTransform.SetParent(settings.gameObject.GetComponent<RectTransform>());
            rectTransform.localScale = Vector3.one;
            rectTransform.anchoredPosition = Vector2.zero;
            
            // Icon and prefab data are matched to the kind by tag.
            var shipData = settings.iconShips.FirstOrDefault(x => x.tag == kindShip);
                
            // The lambda reads onBuild when invoked, so handlers added to onBuild after the slot
            // is created still receive drops.
            var shipSlot = new SlotShipRender(model, shipData, cost, spawnArea.center.z, x => onBuild(x));
            shipSlots.Add(shipSlot);   
            
            // Slots stay hidden until Show.
            shipSlot.Hide();
        }

        /// <summary>
        /// "shun" and "occupier" slots move to the front of the sibling order and "frig" and
        /// "linkor" to the back; other kinds keep their place. Then every slot is shown.
        /// </summary>
        public void Show()
        {
            shipSlots.ForEach(x =>
            {
                if (x.KindData.tag == "shun" || x.KindData.tag == "occupier")
                {
                    x.binding.GetComponent<RectTransform>().SetAsFirstSibling();
                }
                else
                {
                    if (x.KindData.tag == "frig" || x.KindData.tag == "linkor")
                    {
                        x.binding.GetComponent<RectTransform>().SetAsLastSibling();
                    }
                }
            });

            foreach (var shipSlot in shipSlots)
            {
                shipSlot.Show();
            }
        }

        public void Hide()
        {
            foreach (var shipSlot in shipSlots)
            {
                shipSlot.Hide();
            }
        }

        /// <summary>
        /// Triggers "Run" on the first slot's tutorial animator; with no slots it does nothing.
        /// </summary>
        public void RunTutorialBuildingShip()
        {
            if(shipSlots.Count == 0) return;
            
            shipSlots[0].binding.tutorialBuildingShip.GetComponent<Animator>().SetTrigger("Run");
        }
    }
}
