/*
 * Wraps a disaster's model object. It reads the model's DisasterRenderSettings and creates the
 * capture effect from them. It shows and hides the object by toggling it active, plays the effect
 * at a landing point, and destroys both effect and object.
 */
using System;
using DG.Tweening;
using EffectSystem;
using UnityEngine;

namespace Battleships.Disasters
{
	public class DisasterRenderSettings: MonoBehaviour
	{
		public EffectCompoundSettings effectCapture;
	}

	public class DisasterRender
	{
		private readonly DisasterRenderSettings settings;
		private IEffect effect;
		public Transform Transform { get; set; }
		
		public DisasterRender(GameObject model)
		{
			settings = model.GetComponent<DisasterRenderSettings>();
			// Transform is the model's own transform, since the settings component sits on the
			// model itself.
			Transform = settings.gameObject.GetComponent<Transform>();
			effect = settings.effectCapture.CreateEffect();
		}
		
		public void Destroy()
		{
			effect.Destroy();
			if (settings != null) {
				UnityEngine.Object.Destroy(settings.gameObject);
			}
		}

		public void Show()
		{
			Transform?.gameObject.SetActive(true);
		}

		public void Hide()
		{
			Transform?.gameObject.SetActive(false);
		}

		public void Landing(Vector3 pos)
		{
			effect.Execute(pos, Quaternion.identity);
		}
	}
}
