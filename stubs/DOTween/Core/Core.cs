// Stand-in for DOTween's DG.Tweening.Core: the getter/setter delegates and the base of the inspector tween components.
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	// An animation component holding one tween (set up by code, as no inspector data comes with the scene).
	public class ABSAnimationComponent : MonoBehaviour
	{
		public Tween tween;

		public virtual void DOPlay() { tween?.Play(); }
		public virtual void DOPause() { tween?.Pause(); }
		public virtual void DORestart() { tween?.Restart(); }
	}
}
