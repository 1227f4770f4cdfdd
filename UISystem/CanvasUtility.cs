using UnityEngine;

namespace UISystem {
    public static class CanvasUtility {
        public static Canvas Get(string name) {
            var go = GameObject.Find(name);
            return go != null ? go.GetComponent<Canvas>() : null;
        }

        /// <summary>
        /// The rectangle of an overlay canvas element, scaled and placed by its pivot.
        /// </summary>
        public static Rect RectTransformToScreenSpace(RectTransform transform) {
            Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
            return new Rect((Vector2)transform.position - Vector2.Scale(size, transform.pivot), size);
        }
    }
}
