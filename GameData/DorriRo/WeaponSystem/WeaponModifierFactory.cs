/*
 * Builds the weapon modifier that matches the runtime type of the modifier data and hands it the
 * agent cast to IWeaponModifierAgent; any other data type returns null. The cast throws
 * InvalidCastException when the agent is not a weapon agent. The checks run in order, so a data
 * type deriving from another listed type would take the first match.
 */
using Common.Data.Items;
using IModifier = MainPlayerData.Items.IModifier;
using IModifierAgent = MainPlayerData.Items.IModifierAgent;
using GameData.DomainObjects.WeaponSystem;
using DorriRo.Modifiers;

namespace DorriRo.WeaponSystem {
	public class WeaponModifierFactory : ModifierFactory<ModifierData>
	{
		public override IModifier CreateModifier(ModifierData data,
		                                         IModifierAgent agent)
		{
			if (data is WeaponSpreadModifierData)
			{
				return new WeaponSpreadModifier((WeaponSpreadModifierData)data, (IWeaponModifierAgent)agent);
			}
			else if (data is WeaponAmmoModifierData)
			{
				return new WeaponAmmoModifier((WeaponAmmoModifierData)data, (IWeaponModifierAgent)agent);
			}
			else if (data is WeaponReloadModifierData)
			{
				return new WeaponReloadModifier((WeaponReloadModifierData)data, (IWeaponModifierAgent)agent);
			}
			else if (data is WeaponShootingModifierData)
			{
				return new WeaponShootingModifier((WeaponShootingModifierData)data, (IWeaponModifierAgent)agent);
			}
			return null;
		}
	}
}
