/*
 * Runs one slot of the build panel. Its DragHandler callbacks show a ship marker while the cursor
 * is over the battlefield and hide it, restoring the button, when it is not. On a drop over the
 * battlefield the slot takes the hit point, moves it onto the beach's z and searches sideways for
 * a spot clear of other ships. It then invokes onBuild with the kind and position. SetResource
 * switches the slot between affordable and short of people.
 */
using System;
using System.Linq;
using Battleships.Modes;
using Battleships.Players;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Battleships.Ships
{
    public class SlotShipRender
    {
        [Serializable]
        public class Kind
        {
            public string tag;
                
            public Sprite icon;
            public GameObject prefab;
        }

        public SlotShipRender.Kind KindData { get; private set; }
        
        public SlotShipSettings binding;

        /// <summary>
        /// The battlefield check accepts hits on "Props" or "BoundsShip", while GetPos uses "Props"
        /// only.
        /// </summary>
        private int layerMask = LayerMask.GetMask(new string[2]{"Props", "BoundsShip"});         
        private float distRaycast = 100;
        /// <summary>
        /// True while the slot was last treated as affordable, so the shortfall transition is not
        /// repeated on every update.
        /// </summary>
        private bool stateActive = true; // -  Для вичисления , активной или неактивной ноды.
        private DragHandler dragObj;
        private GameObject marker;

        /// <summary>
        /// Center z of the spawn area, used as the marker's z.
        /// </summary>
        private float zPosSpawn;

        private GameObject buttonImage;

        private ViewBattlefield View;

        private Action<ShipBuid> onBuild;
        private Bounds beachSide1;

        /// <summary>
        /// Written by IsBattlefield's raycast.
        /// </summary>
        private RaycastHit hit;

        public SlotShipRender(GameObject model, Kind kind, float price, float zPosSpawn, Action<ShipBuid> onBuild)
        {
            this.onBuild = onBuild;
            this.zPosSpawn = zPosSpawn;

            this.binding = model.GetComponent<SlotShipSettings>();
            SetShip(kind);
            this.binding.price.AddValue(price.ToString(), false);
            buttonImage = binding.button.gameObject.GetComponentInChildren<Image>(true).gameObject;                    
            
            // Called here and again from ShipsBuider.Activate; the guard inside keeps handlers
            // from stacking.
            Activate();

            // Instantiated from the prefab that SetShip just assigned, so a later SetShip does not
            // change this marker.
            marker = UnityEngine.Object.Instantiate(binding.shipMarker);
            HideShipMarker();

            View = new ViewBattlefield();
            // Drop positions take this beach's center z and are searched within its bounds.
            beachSide1 = View.BeachSide1.GetComponent<Collider>().bounds;
        }
        
        #region Activate
        public void Activate()
        { 
            dragObj = binding.button.gameObject.GetComponentInChildren<DragHandler>();                               
            // Handlers are attached only when OnPosDrag is empty. Deactivate clears both, so the
            // next Activate attaches them again.
            if (dragObj.OnPosDrag == null)
            {
                dragObj.OnPosDrag += delegate (Vector3 pos)
                {
                    if (IsBattlefield())
                    {
                        // ---------------- 
                        // На даний момент пересунувши мишу на енвентаре корабля та вже тягнув його.                    
                        // Курсор знаходиться на дошці.
                        // ----------------
                        
                        binding.selectAndDrag.gameObject.SetActive(false);
                        buttonImage.SetActive(false);                    
                        ShowShipMarker(GetPos());
                    }
                    else
                    {
                        // ---------------- 
                        // На даний момент пересунувши курсор на енвентаре корабля та вже тягнув його.                    
                        // Курсор НЕ знаходиться на дошці.
                        // ----------------

                        binding.selectAndDrag.gameObject.SetActive(true);                    
                        buttonImage.SetActive(true);
                        HideShipMarker();
                    }
                };

                dragObj.OnPosDrop += delegate (Vector3 pos)
                {
                    HideShipMarker();
                    binding.selectAndDrag.gameObject.SetActive(false);                
                    if (IsBattlefield())
                    {                    
                        var posSpawn = GetPos();

                        // Keeps the hit x and y, replaces z with the beach center, then moves
                        // sideways if the ship's box would overlap another ship.
                        posSpawn = FindFreePositionForRespawn(new Vector3(posSpawn.x, posSpawn.y, beachSide1.center.z), beachSide1, SizeCurrentShip());                     
                        onBuild?.Invoke(new ShipBuid
                        {
                            kindShip = KindData.tag,
                            pos = posSpawn,
                        });
                    }
                    else
                    {
                        buttonImage.SetActive(true);
                    }
                };
            }                
        }                     

        public void Deactivate()
        {
            // Removes both drag handlers so drags no longer show markers or build.
            dragObj.OnPosDrag = null;
            dragObj.OnPosDrop = null;
        }
        #endregion
        
        #region IDestroy
        /// <summary>
        /// Destroys the marker and the slot object and drops every reference.
        /// </summary>
        public void Destroy()
        {
            marker?.gameObject.SetActive(true);                                    
            binding?.gameObject.SetActive(true);
            UnityEngine.Object.Destroy(marker.gameObject);
            UnityEngine.Object.Destroy(binding.gameObject);

            KindData = null;
            dragObj = null;
            marker = null;
            binding = null;
            buttonImage = null;
            View = null;
            onBuild = null;
        }
        #endregion

        #region HelPers
        private void ShowShipMarker(Vector3 pos)
        {
            marker.SetActive(true);

            var transform = marker.GetComponent<Transform>();
            // The marker follows the cursor's x and y but keeps the spawn z.
            transform.position = new Vector3(pos.x, pos.y, zPosSpawn);
        }

        private void HideShipMarker()
        {                
            marker.SetActive(false);        
        }

        /// <summary>
        /// Overlap-test box per kind, matched case-insensitively; unknown kinds use 1 by 1.8 by 3.
        /// </summary>
        private Vector3 SizeCurrentShip()
        {
            switch (KindData.tag.ToLower())
            {
                case "kamikaze": return new Vector3(0.9f, 0.9f, 1);                
                case "remtoksmall": return new Vector3(0.8f, 0.8f, 0.8f);
                case "frig": return new Vector3(1.2f, 2.2f, 3);
                case "linkor": return new Vector3(1.2f, 2.2f, 3);

                default: return new Vector3(1, 1.8f, 3);
            }
        }    
        
        private bool IsBattlefield()
        {
            // Needs both a successful raycast and a collider on the stored hit.
            bool result = Physics.Raycast(UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition), out hit, distRaycast, layerMask);
            if (hit.collider == null) return false;
            else
                return result;
        }

        /// <summary>
        /// Returns the preferred point when its box overlaps no ship's WalkSize; otherwise it
        /// searches sideways from it.
        /// </summary>
        private Vector3 FindFreePositionForRespawn(Vector3 priorityPositionForRespawn, Bounds respawnArea, Vector3 sizeShip)
        {
            var ships = new System.Collections.Generic.List<IShip>();
            ships.AddRange(View.Ships());

            var bloack = new Bounds(priorityPositionForRespawn, sizeShip);
            foreach (var s in ships)
            {
                if (bloack.Intersects(s.WalkSize))
                {
                    return NextPointForRespawn(priorityPositionForRespawn, 1, respawnArea, ships, sizeShip);
                }            
            }

            return priorityPositionForRespawn;
        }
        
        /// <summary>
        /// At step n it tries curr moved 0.4·n left and right, preferring left when left lies in
        /// the area and clears every ship. Right is taken only when it lies in the area and clears
        /// every ship; otherwise the step grows. For curr x = 2, step 1 tries 1.6 and 2.4, and step
        /// 2 tries 1.2 and 2.8. When both candidates leave the area it returns Vector3.zero.
        /// </summary>
        private Vector3 NextPointForRespawn(Vector3 curr, int step, Bounds respawnArea, System.Collections.Generic.List<IShip> ships, Vector3 sizeShip)
        {
            var nextWatch = curr + Vector3.left * step * 0.4f;
            var nextWatch2 = curr + Vector3.right * step * 0.4f;

            bool l1 = respawnArea.Contains(nextWatch);
            bool l2 = respawnArea.Contains(nextWatch2);
            if (!l1 && !l2) return Vector3.zero;

            var bloack = new Bounds(nextWatch, sizeShip);
            var bloack2 = new Bounds(nextWatch2, sizeShip);

            foreach (var s in ships)
            {
                if (!l1 || bloack.Intersects(s.WalkSize))
                {
                    foreach (var v in ships)
                    {
                        if (!l2 || bloack2.Intersects(v.WalkSize))
                        {
                            return NextPointForRespawn(curr, step + 1, respawnArea, ships, sizeShip);
                        }
                    }

                    return nextWatch2;
                }
            }

            return nextWatch;
        }

        /// <summary>
        /// A missed raycast leaves the default hit, so the point is (0,0,0).
        /// </summary>
        private Vector3 GetPos()
        {        
            Physics.Raycast(UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, distRaycast, LayerMask.GetMask(new string[1]{"Props"}));
            return hit.point;
        }

        /// <summary>
        /// Sets all three icons and the marker prefab from the kind.
        /// </summary>
        public void SetShip(SlotShipRender.Kind kind)
        {
            KindData = kind;
            binding.icon.sprite = kind.icon;
            binding.icon2.sprite = kind.icon;
            binding.icon3.sprite = kind.icon;  

            binding.shipMarker = kind.prefab;
        }
        
        /// <summary>
        /// Transitions fire only when crossing the threshold, tracked by stateActive; the button is
        /// not toggled during a drag so an active drag is not cut off, and a shortfall found then
        /// hides it at the next call after the drag.
        /// </summary>
        public void SetResource(float amount01)
        {      
            // Below 1, the shortfall icon and progress are shown; the button is hidden only when
            // no drag is in progress.
            if (amount01 < 1) // ------------- На случай, если ресурса не хватает для постройки корабля.
            {
                if (stateActive)
                {
                    binding.icon.gameObject.SetActive(true);
                    binding.noMany.gameObject.SetActive(true);
                    binding.resourcesProgress.gameObject.SetActive(true);

                    if (dragObj.IsDrag == false)
                    {
                        stateActive = false;
                        binding.button.gameObject.SetActive(false);
                        buttonImage.SetActive(false);   
                    }                
                }                         

                // The fill updates on every call below 1, for example 0.5 fills half.
                binding.resourcesProgress.fillAmount = amount01;
            }
            else
            {
                stateActive = true;

                // ---------------------------- Сумма достаточна для строительства корабля
                if (dragObj.IsDrag == false)
                {
                    if (binding.button.gameObject.activeSelf == false)
                    {
                         binding.button.gameObject.SetActive(true);
                         // Replays the button's tween animation each time it reappears.
                         binding.button.gameObject.GetComponent<ABSAnimationComponent>().DORestart();
                    }
                    
                    buttonImage.SetActive(true);   
                }
                // -------------------------------------------------------

                if (binding.resourcesProgress.gameObject.activeSelf == true)
                {
                    // Hides the shortfall visuals only if they are showing.
                    binding.icon.gameObject.SetActive(false);
                    binding.noMany.gameObject.SetActive(false);
                    binding.resourcesProgress.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Show and Hide toggle the whole slot object.
        /// </summary>
        public void Show()
        {
            binding.gameObject.SetActive(true);
        }

        public void Hide()
        {
            binding.gameObject.SetActive(false);
        }
        #endregion
    }
}
