/*
 * Modifiers that change a weapon agent's values while they exist. The base class keeps the agent.
 * The ammo modifier adds its clip and total ammo when built and subtracts the same amounts in
 * Destroy; for example, 30 clip ammo with addClipAmmo 5 becomes 35 and returns to 30.
 */
using Common.Data.Items;
using IModifier = MainPlayerData.Items.IModifier;
using GameData.DomainObjects.WeaponSystem;

namespace DorriRo.WeaponSystem {
	public class WeaponAmmoModifier : WeaponModifier
	{
		private WeaponAmmoModifierData data;

		public WeaponAmmoModifier(WeaponAmmoModifierData data,
		                          IWeaponModifierAgent agent)
			: base(data, agent)
		{
			this.data = data;
			agent.ClipAmmo += data.addClipAmmo;
			agent.TotalAmmo += data.addTotalAmmo;
		}

		public override void Destroy()
		{
			agent.ClipAmmo -= data.addClipAmmo;
			agent.TotalAmmo -= data.addTotalAmmo;
		}
	}

	public abstract class WeaponModifier : IModifier
	{
		protected IWeaponModifierAgent agent;

		/// <summary>
		/// The data argument is not stored; each subclass keeps its own typed copy.
		/// </summary>
		public WeaponModifier(WeaponModifierData data, IWeaponModifierAgent agent)
		{
			this.agent = agent;
		}

		public virtual void Destroy()
		{
		}

		public virtual void Update()
		{
		}
	}
}
