/*
 * Wraps a window prefab as a form that can be placed at a projected world point or at a given
 * screen position. Show or ShowScreenPos must run before Update or UpdateScreenPos, because they
 * cache the RectTransform and main camera those methods use.
 */
using UnityEngine;

namespace UISystem {

    public class WindowForm : Form {

        public WindowForm(GameObject prefab, string parent = "Canvas") : base(prefab, parent) {

            Binding = gameObject.GetComponent<WindowBinding>();

            if (Binding == null) {
                Debug.LogWarning("Screen WindowForm dont found binding component !");
                return;
            }

            gameObject = Binding.gameObject;
        }

        RectTransform rect;
        Camera main;

        public WindowBinding Binding { get; set; }

        public void Show(Vector3 worldPos) {

            rect = gameObject.GetComponent<RectTransform>();
            main = Camera.main;
            gameObject.GetComponent<RectTransform>().SetAsFirstSibling();
            Update(worldPos);
            Show();
        }

        public void ShowScreenPos(Vector3 localPos) {

            rect = gameObject.GetComponent<RectTransform>();
            main = Camera.main;
            rect.SetAsFirstSibling();
            rect.anchoredPosition = localPos;
            Show();
        }

        public void Update(Vector3 pos) {

            // Dividing by the canvas scale factor turns screen pixels into canvas units; for
            // example, pixel 800 at scale 2 becomes 400.
            var tmp = (main.WorldToScreenPoint(pos + Binding.offset) * (1f / canvas.scaleFactor));
            rect.anchoredPosition = tmp;
        }

        public void UpdateScreenPos(Vector3 pos) {

            rect.SetAsFirstSibling();
            rect.anchoredPosition = pos;
        }
    }
}
