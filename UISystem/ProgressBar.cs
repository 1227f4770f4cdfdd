/*
 * Draws a ProgressBarBinding's fill as current / max (3 of 4 gives 0.75), redrawn by each setter;
 * max starts at 1, a max of zero or less draws empty, and after Destroy, or with no binding on the
 * object, nothing is drawn.
 */
using UnityEngine;

namespace UISystem {
    public class ProgressBar {
        public ProgressBarBinding Binding { get; private set; }
        private float max = 1f;
        private float current;

        public ProgressBar(GameObject bar) {
            Binding = bar.GetComponent<ProgressBarBinding>();
        }

        public void SetMaxLenght(float max) {
            this.max = max;
            Draw();
        }

        public void SetCurrentLenght(float current) {
            this.current = current;
            Draw();
        }

        /// <summary>
        /// The bar is let go; later calls draw nothing.
        /// </summary>
        public void Destroy() {
            Binding = null;
        }

        private void Draw() {
            if (Binding != null) {
                Binding.fill.fillAmount = max > 0f ? current / max : 0f;
            }
        }
    }
}
