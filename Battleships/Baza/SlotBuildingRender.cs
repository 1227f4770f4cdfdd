/*
 * Drives the selectable slot marker shown over a building place. It lifts the marker just above
 * the building, reads the place number and kind from the building's PlaceForBuilding, and exposes
 * click input. Visual states are Animator parameters: each Show method sets its own flag and
 * clears the others, and a click switches the marker to the selected state.
 */
using System;
using EntityRenderSystem.Input;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Battleships.Baza
{
    public class SlotBuildingRender : ITransform
    {
        public InputInfo<SlotBuildingRender> Input { get; private set; }
        public bool Active { get; set; }
        public bool Select { get; set; }
        public int PlaceNum { get; private set; }
        public string KindPlace { get; private set; }

        private Animator animator;

        public SlotBuildingRender(GameObject rootSlot, Transform building)
        {
	        
            // The small upward offset keeps the marker just above the building's position.
            rootSlot.GetComponent<Transform>().position = building.position + Vector3.up * .01f;
            animator = rootSlot.GetComponent<Animator>();
            Input = new InputInfo<SlotBuildingRender>(this, rootSlot.GetComponent<EventTrigger>());
            // Clicks only change the visual state here; other listeners can subscribe to
            // Input.Click as well.
            Input.Click += (render, data) =>
            {
				ShowSelect();
            };
            PlaceNum = building.gameObject.GetComponent<PlaceForBuilding>().numKey;
            KindPlace = building.gameObject.GetComponent<PlaceForBuilding>().kindPlace;
            Transform = building;
        }

        public void Destroy()
        {
            // With the animator cleared, later state, Show and Hide calls do nothing.
            animator = null;
            Input?.Destroy();
            Input = null;
        }

        /// <summary>
        /// Visibility is switched through the animator's GameObject, so after Destroy this has no
        /// effect.
        /// </summary>
        public void Show()
        {
            (animator as Component)?.gameObject.SetActive(true);
        }

        public void Hide()
        {
            (animator as Component)?.gameObject.SetActive(false);
        }

        public void ShowSelect()
        {
            animator?.SetBool("Select", true);
            animator?.SetBool("Active", false);
            animator?.SetBool("Unactive", false);
			animator?.SetBool("BuildFinished", false);
        }

		public void ShowBuildFinished()
		{
			animator?.SetBool("BuildFinished", true);
			animator?.SetBool("Select", false);
			animator?.SetBool("Active", false);
			animator?.SetBool("Unactive", false);
		}

		public void ShowBuildProgress(float amount01)
		{
			animator?.SetFloat("Progress", amount01);
		}
		
        public void ShowActive()
        {
            animator?.SetBool("Active", true);
            animator?.SetBool("BuildFinished", false);
            animator?.SetBool("Select", false);
            animator?.SetBool("Unactive", false);
            
        }

        /// <summary>
        /// Unlike the other states, this one leaves BuildFinished as it is.
        /// </summary>
        public void ShowUnactive()
        {
            animator?.SetBool("Unactive", true);
            animator?.SetBool("Active", false);
            animator?.SetBool("Select", false);
        }

        public Transform Transform { get; private set; }
    }
}
