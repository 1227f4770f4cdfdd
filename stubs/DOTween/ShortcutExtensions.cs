// Stand-in for DOTween's ShortcutExtensions: the Transform tweens that the game calls (move, scale, punch, shake).
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener V3(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration, bool snapping)
		{
			return new TweenerCore<Vector3>(getter, setter, end, duration, (a, b, t) => Snap(a + (b - a) * t, snapping)) { target = target };
		}

		static Tweener F(Transform target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration, bool snapping)
		{
			return new TweenerCore<float>(getter, setter, end, duration, (a, b, t) => snapping ? Mathf.Round(a + (b - a) * t) : a + (b - a) * t) { target = target };
		}

		static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return V3(target, () => target.position, x => target.position = x, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return F(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return F(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return V3(target, () => target.localScale, x => target.localScale = x, endValue, duration, false);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return F(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration, false);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return F(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, false);
		}

		// Swings the scale towards punch and back, vibrato times, the backswings cut by elasticity, ending at the start scale.
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return new TweenerCore<Vector3>(() => target.localScale, x => target.localScale = x, Vector3.zero, duration, (a, b, t) =>
			{
				float swing = Mathf.Sin(t * Mathf.PI * (vibrato + 1)) * (1f - t);
				return a + punch * (swing < 0f ? swing * elasticity : swing);
			}) { target = target, ease = Ease.Linear };
		}

		// Moves the position by random offsets within strength, fading out if asked, ending at the start position.
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			// This stub ignores vibrato and randomness: every frame takes a new offset inside a
			// box of plus or minus strength, whereas DOTween uses vibrato for how much the shake
			// vibrates and randomness as an angle from 0 to 180 for how random each direction is.
			return new TweenerCore<Vector3>(() => target.position, x => target.position = x, Vector3.zero, duration, (a, b, t) =>
			{
				if (t >= 1f) return a;
				float k = fadeOut ? 1f - t : 1f;
				return Snap(a + new Vector3(Random.Range(-1f, 1f) * strength.x, Random.Range(-1f, 1f) * strength.y, Random.Range(-1f, 1f) * strength.z) * k, snapping);
			}) { target = target, ease = Ease.Linear };
		}
	}
}
