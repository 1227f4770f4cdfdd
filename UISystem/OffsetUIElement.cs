using UnityEngine;

namespace UISystem {
    public static class OffsetUIElement {
        /// <summary>
        /// Screen pixels of worldPos + offset, divided by the canvas scale into canvas units.
        /// </summary>
        public static void CalculateOffset(Camera camera, Canvas canvas, RectTransform element, Vector3 worldPos, Vector3 offset) {
            element.anchoredPosition = camera.WorldToScreenPoint(worldPos + offset) * (1f / canvas.scaleFactor);
        }
    }
}
