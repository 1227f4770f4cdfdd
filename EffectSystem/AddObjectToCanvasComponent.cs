/*
 * Spawns a copy of prefabUI under a canvas found by name while this component is enabled, and each
 * frame passes it with the target's world position to OffsetUIElement.CalculateOffset. OnEnable
 * builds the instance and caches the canvas and camera that Update reads. OnDisable destroys the
 * instance, so each enable makes a fresh one.
 */
using UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace EffectSystem
{
    public class AddObjectToCanvasComponent : MonoBehaviour
    {
        public GameObject prefabUI;
        public string nameAnchor;
        public string nameCanvas;
        public Transform target;

        private GameObject ui;
        private RectTransform uiRect;
        private Camera cameraWorld;
        private Canvas canvas;

        void OnEnable()
        {
            var canvasFinded = GameObject.Find(nameCanvas);
            // With no GameObject of that name, canvas stays null and no instance is made, so
            // Update does nothing.
            if (canvasFinded == null)
            {
                canvas = null;
                return;
            }
            canvas = canvasFinded.GetComponent<Canvas>();

            ui = Instantiate(prefabUI);
            uiRect = ui.GetComponent<RectTransform>();
            if (!string.IsNullOrEmpty(nameAnchor))
            {
                // The canvas was found above, so canvasFinded is not null here.
                var anchor = canvasFinded.GetComponent<RectTransform>().Find(nameAnchor);
                // Find returns null when no child matches nameAnchor, and SetParent(null) then
                // leaves the instance at the scene root.
                ui.GetComponent<RectTransform>().SetParent(anchor);
            }
            else
            {
                ui.GetComponent<RectTransform>().SetParent(canvasFinded.GetComponent<RectTransform>());
            }
            cameraWorld = FindObjectOfType<Camera>();
        }

        void Update()
        {
            if (target != null && canvas != null)
            {
                OffsetUIElement.CalculateOffset(cameraWorld, canvas, uiRect, target.position, Vector3.zero);
            }
        }

        void OnDisable()
        {
            Destroy(ui);
        }
    }
}
