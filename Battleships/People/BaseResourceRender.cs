/*
 * Wraps an instantiated prefab as an animated, pointer-driven resource view. The constructor
 * caches the instance's Transform and Animator, builds input info from its EventTrigger, then
 * calls Reset so the hover handlers exist from the start. Hover toggles the animator's "Overhead"
 * flag. Take clears every input handler and sets "Click".
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Gamemaker.Patterns.Pool;
using UniRx;
using EntityRenderSystem.Input;

namespace Battleships.People
{
	public class BaseResourceRender : ITransform, IPoolObject
	{
		protected GameObject go;
		protected Animator animator;

		public InputInfo<BaseResourceRender> Input { get; private set; }

		public BaseResourceRender(GameObject prefab)
		{
			go = GameObject.Instantiate(prefab);

			Transform = go.GetComponent<Transform>();
			animator = go.GetComponent<Animator>();

			Input = new InputInfo<BaseResourceRender>(this, go.GetComponent<EventTrigger>());
			Reset();
		}

		public Transform Transform { get; }
		public virtual event Action onRelease;
		public virtual event Action onSpawned;
		public virtual void Take()
		{
			Input.OverEnter = null;
			Input.OverExit = null;
			Input.Click = null;
			animator.SetBool("Click", true);
		}
		public void Reset()
		{
			Input.OverEnter = (render, data) =>
			{
				render.animator.SetBool("Overhead", true);
			};

			Input.OverExit = (render, data) =>
			{
				render.animator.SetBool("Overhead", false);
			};
		}
		public void SetParent(Transform parent)
		{
			// A null parent is ignored and the current parent is kept. Passing true keeps the
			// world position while reparenting.
			if (parent != null)
			{
				Transform.SetParent(parent, true);
			}
				
		}
	}
}
