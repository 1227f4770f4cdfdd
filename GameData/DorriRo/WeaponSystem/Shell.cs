/*
 * Shell-ejection effect backed by one particle system whose particle lifetime is the configured
 * lifetime; each Execute activates it, rewinds it, emits a single particle and records the start
 * time.
 */
using GameData.DomainObjects.WeaponSystem;
using RTS;
using UnityEngine;

namespace DorriRo.WeaponSystem {
	public class Shell : WeaponEffect {
		ParticleSystem particles;

		public Shell(WeaponEffectSettings settings) : base(settings)
		{
			particles = gameObject.GetComponent<ParticleSystem>();
			particles.startLifetime = settings.lifeTime;
			Stop();
		}
		
		public override void Execute()
		{
			if (gameObject == null)
				return;
			
			gameObject.SetActive(true);
			
			particles.time = 0;
			particles.Emit(1);
			
			startTime = Time.time;
		}
	}
	
}
