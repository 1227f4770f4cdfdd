/*
 * Muzzle flash effect that takes the prefab's local rotation, caches its renderer material and
 * starts stopped; its per-frame update runs the base effect logic only while the object is active.
 */
using GameData.DomainObjects.WeaponSystem;
using RTS;
using UnityEngine;

namespace DorriRo.WeaponSystem
{
	public class MuzzleFlash : WeaponEffect {
		protected Material material;

		public MuzzleFlash(WeaponEffectSettings settings) : base(settings)
		{
			gameObject.transform.localEulerAngles = settings.prefab.transform.localEulerAngles;
			material = gameObject.GetComponent<Renderer>().material;
			Stop();
		}

		public override void Update()
		{
			if (!gameObject.activeSelf)
				return;

			base.Update();
		}
	}
}
