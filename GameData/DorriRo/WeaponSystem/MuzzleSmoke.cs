/*
 * Smoke effect that emits for the configured lifetime, then stops its particle systems, and stops
 * itself once the last particles have had time to expire.
 */
using RTS;
using UnityEngine;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem {
	public class MuzzleSmoke : WeaponEffect {
		
		WeaponEffectSettings settings;
		float fullLifeTime;
		
		public MuzzleSmoke(WeaponEffectSettings settings) : base(settings)
		{
			this.settings = settings;
			gameObject.transform.localEulerAngles = settings.prefab.transform.localEulerAngles;
			
			// Example: lifeTime 1 and a first particle start lifetime of 2 give 3 seconds; with no
			// particle systems it is just lifeTime.
			fullLifeTime = particleSystems.Length > 0 ? settings.lifeTime + particleSystems[0].startLifetime : settings.lifeTime;
			
			Stop();
		}

		public override void Update() {
			if (!gameObject.activeSelf)
				return;
			
			if (Time.time > startTime + settings.lifeTime)
			{
				foreach (var particle in particleSystems)
				{
					// Stop(true) also stops child systems, and particles already emitted keep
					// living.
					particle.Stop(true);
				}
			}
			
			if (Time.time > startTime + fullLifeTime)
			{
				Stop();
			}
		}
	}
	
}
