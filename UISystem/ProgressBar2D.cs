/*
 * Sets a binding's fill amount either at once or by a DOTween tween from its current amount over
 * duration seconds. Each call kills the previous tween first, so the last call wins; onComplete
 * runs at once when not animating, otherwise when the tween finishes.
 */
using System;
using DG.Tweening;

namespace UISystem {
    public class ProgressBar2D {
        private ProgressBarBinding binding;
        private Tween tween;

        public ProgressBar2D(ProgressBarBinding binding) {
            this.binding = binding;
        }

        public void SetCurrentLenght(float share, bool animate, float duration = 0.5f, Action onComplete = null) {
            tween?.Kill();
            if (!animate) {
                binding.fill.fillAmount = share;
                onComplete?.Invoke();
                return;
            }
            tween = DOTween.To(() => binding.fill.fillAmount, x => binding.fill.fillAmount = x, share, duration).OnComplete(() => onComplete?.Invoke());
        }

        public void Reset() {
            SetCurrentLenght(0f, false);
        }
    }
}
