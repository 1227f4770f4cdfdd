/*
 * Applies reload changes when built. It multiplies the agent's reload time multiplier, so 0.8
 * followed by 0.5 gives 0.4, and it overwrites the override flag and the reloading type, so the
 * last modifier built wins.
 */
using GameData.DomainObjects.WeaponSystem;
using System.Xml.Serialization;
using Common.Data.Items;

namespace DorriRo.WeaponSystem
{
	public class WeaponReloadModifier: WeaponModifier
	{
		private WeaponReloadModifierData data;

		public WeaponReloadModifier (WeaponReloadModifierData data,IWeaponModifierAgent agent)
			:base(data, agent)
		{
			this.data = data;
			agent.ReloadTimeMultiplier *= this.data.reloadTimeMultiplier;
			agent.OverrideReloadingType = this.data.overrideReloadingType;
			agent.ReloadingType = this.data.reloadingType;
		}

		public override void Destroy()
		{
			
		}
	}
}
