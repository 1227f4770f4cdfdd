/*
 * Multiplies the agent's attack time multiplier by the data's value when built, so several such
 * modifiers stack as a product, e.g. 0.9 and 0.9 give 0.81.
 */
using GameData.DomainObjects.WeaponSystem;
using System.Xml.Serialization;
using Common.Data.Items;

namespace DorriRo.WeaponSystem {
	public class WeaponShootingModifier: WeaponModifier
	{
		private WeaponShootingModifierData data;

		public WeaponShootingModifier (WeaponShootingModifierData data,
		                               IWeaponModifierAgent agent)
			:base(data, agent)
		{
			this.data = data;
			agent.AttackTimeMultiplier *= this.data.attackTimeMultiplier;
		}
	}
}
