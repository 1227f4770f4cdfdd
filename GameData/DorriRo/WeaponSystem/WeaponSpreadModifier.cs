/*
 * Multiplies the agent's spread multiplier by the data's value when built; stacked modifiers
 * combine as a product, e.g. 1.2 and 0.5 give 0.6.
 */
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem {
	public class WeaponSpreadModifier : WeaponModifier
	{
		private WeaponSpreadModifierData data;
		public WeaponSpreadModifier(WeaponSpreadModifierData data,
		                            IWeaponModifierAgent agent)
			: base(data, agent)
		{
			this.data = data;
			agent.SpreadMultiplier *= this.data.spreadMultiplier;
		}

		public override void Destroy()
		{
		}
	}
}
