/*
 * Wraps an animated curtain instantiated under the canvas at a given position. Open and Close fire
 * animator triggers and move the curtain to sibling index 1000, raising it in sibling order. Close
 * can also destroy the curtain once the animator exits its Close state.
 */
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Battleships.Modes
{
	public class CurtainBattleRender
	{
		private Animator anim;
		public CurtainBattleRender(GameObject prefab, Vector3 pos)
		{
			anim = UISystem.Form.Create(prefab, "Canvas").GetComponent<Animator>();
			anim.gameObject.GetComponent<RectTransform>().position = pos;
		}
		
		public void Destroy()
		{
			if (anim != null)
				Object.Destroy(anim.gameObject);
		}

		public void Open()
		{
			anim.SetTrigger("Open");
			anim.gameObject.GetComponent<RectTransform>().SetSiblingIndex(1000);
		}
		
		public void Close(bool destroy = false)
		{
			anim.SetTrigger("Close");
			anim.gameObject.GetComponent<RectTransform>().SetSiblingIndex(1000);
			if (destroy)
			{
				// Each state-machine trigger behaviour gets a subscription; if the animator has
				// none, the destroy request has no effect.
				anim.GetBehaviours<ObservableStateMachineTrigger>().ToList().ForEach(x =>
					{
						x.OnStateExitAsObservable().Subscribe(t =>
						            {
							            if (t.StateInfo.IsName("Close"))
								            Destroy();
						            });
					}
				);
			}
			 
		}

		public void SetPosition(Vector3 world)
		{
			anim.GetComponent<Transform>().position = world;
		}
	}
}
