// The weapon system (006, 024, 028) on the engine stand-in; the nested classes do the caller's part: a character, its shooter, bullets and their pools.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Data.Backpacks;
using Common.Data.Characters;
using Common.Data.Items;
using Common.Data.Surface;
using Common.Data.Weapons;
using DorriRo.Character.Avatars;
using DorriRo.Weapons;
using DorriRo.WeaponSystem;
using Gamemaker.Patterns.Pool;
using GameData;
using GameData.DomainObjects.Items;
using GameData.DomainObjects.StateSettings;
using GameData.DomainObjects.WeaponSystem;
using MainPlayerData.Characters;
using RTS;
using UnityEngine;
using Weapons.Fire;
using WeaponSystem.Shoots;
using WeaponSystem.Surface;
using Xunit;
using WeaponAction = Common.Data.Weapons.WeaponAction;

[Collection("Engine")]
public class WeaponTests
{
	/// <summary>
	/// Records every state the weapon reports and counts fires, overheated fires, misfires and hits
	/// for the tests to assert; the fixed fire position is what the rocket check compares against.
	/// </summary>
	class Shooter : IWeaponShooter
	{
		public List<WeaponStateType> states = new List<WeaponStateType>();
		public int fires, overheated, misfires, hits;
		public bool IsProxy => false;
		public Vector3 AttackPosition => new Vector3(0, 1, 0);
		public Quaternion AttackDirection => Quaternion.identity;
		public Vector3 WeaponFirePosition => new Vector3(0.3f, 1, 0.5f);
		public void OnWeaponStateChanged(IWeaponStateData d) { states.Add(d.State); }
		public void OnBulletHit(IHit hit) { hits++; }
		public void OnWeaponFire(bool hot) { fires++; if (hot) overheated++; }
		public void OnWeaponMisfire() { misfires++; }
	}

	/// <summary>
	/// Keeps the values the weapon configures it with so tests can read them back from Pools.flown.
	/// </summary>
	class Bullet : IBullet
	{
		public string key; public List<Bullet> flown; public Vector3 pos; public float distance, force, splash; public bool strafe; public int pellets;
		System.Action<IHit> onHit;
		public ObjectPool<IBullet> ParentPool { get; set; }
		/// <summary>
		/// pellets stores only the length of the extra-bullet list, or 0 when none is passed.
		/// </summary>
		public void SetConfiguration(Vector3 pos, Quaternion dir, float distance, float force, float scale, float spread,
			AnimationCurve damage, float splashRadius, float splashDamageMult, bool strafe, System.Action<IHit> hitCallback, List<IBullet> bullets = null)
		{
			(this.pos, this.distance, this.force, splash, this.strafe, onHit, pellets) = (pos, distance, force, splashRadius, strafe, hitCallback, bullets?.Count ?? 0);
		}
		public void SetParent(Transform parent) { }
		/// <summary>
		/// Records itself, reports the hit at once and goes back to its pool, so a shot's hit is
		/// counted in the same frame it is fired.
		/// </summary>
		public void Fly(Hit hit) { flown.Add(this); onHit(hit); ParentPool.Release(this); }
		public void Dispose() { }
		public void Destroy() { }
	}

	/// <summary>
	/// One pool per bullet type key, made on first request; every bullet appends to the same flown
	/// list, so tests index shots in firing order across all weapons.
	/// </summary>
	class Pools : IBulletsPoolRenderObject
	{
		public List<Bullet> flown = new List<Bullet>();
		Dictionary<string, Pool> pools = new Dictionary<string, Pool>();
		class Pool : IBulletPool { public ObjectPool<IBullet> objects; public IBullet GetBullet() { return objects.GetObject(); } }
		public IBulletPool GetBulletsPool(string type)
		{
			if (!pools.TryGetValue(type, out var pool))
			{
				pools[type] = pool = new Pool();
				// The factory captures pool rather than a finished ObjectPool, so ParentPool is
				// read from pool.objects each time a bullet is made.
				pool.objects = new ObjectPool<IBullet>(() => new Bullet { key = type, flown = flown, ParentPool = pool.objects }, 50);
			}
			return pool;
		}
	}

	/// <summary>
	/// Carries only a state; duration and progress are always 0.
	/// </summary>
	class StateData : IWeaponStateData
	{
		public WeaponStateType State { get; set; }
		public float StateDuration => 0;
		public float StateProgress => 0;
	}

	/// <summary>
	/// A MonoBehaviour so the engine loop calls Update each frame; it plays the input side of a
	/// character.
	/// </summary>
	public class Character : MonoBehaviour
	{
		public WeaponsManager manager;
		public WeaponAction hold;
		/// <summary>
		/// The held action is added again every frame before the manager updates, which is how a
		/// button held down looks to the weapons; EMPTY adds nothing.
		/// </summary>
		void Update()
		{
			if (hold != WeaponAction.EMPTY) manager.AddAction(hold);
			manager.Update();
		}
	}

	const WeaponAction Fire = WeaponAction.Fire;
	static readonly WeaponAttachmentContent[] none = new WeaponAttachmentContent[0];
	readonly Shooter shooter = new Shooter();
	readonly Pools pools = new Pools();
	WeaponsManager m;
	Character ch;

	/// <summary>
	/// Every test calls this after EngineLoop.Reset; it sets both m and ch, which the helpers below
	/// use, and binds the manager to the one shared shooter.
	/// </summary>
	void Player() { ch = new GameObject("player").AddComponent<Character>(); ch.manager = m = new WeaponsManager(shooter); }

	/// <summary>
	/// Holds an action for exactly one frame when seconds is 0, otherwise for that long, then
	/// releases it; the release is what later makes a press count as fresh.
	/// </summary>
	void Hold(WeaponAction a, float seconds = 0)
	{
		ch.hold = a;
		if (seconds > 0) EngineLoop.RunFor(seconds); else EngineLoop.Frame();
		ch.hold = WeaponAction.EMPTY;
	}

	/// <summary>
	/// The 0.2 s run covers the 0.1 s deactivating of a weapon already out plus the 0.1 s
	/// activating set by Gun and Melee.
	/// </summary>
	IWeapon Ready(WeaponContent content)
	{
		var w = m.AddWeapon(content, none, pools);
		m.SelectWeapon(content.Data.weaponSlot);
		EngineLoop.RunFor(0.2f);
		return w;
	}

	/// <summary>
	/// Builds a settings object by reflection: the non-public stateFlags field on the base class is
	/// set to flags, and each dotted path reads every field but the last, then assigns the last.
	/// </summary>
	static T State<T>(CharacterState flags, params (string path, object value)[] set) where T : WeaponCharacterStateSettings, new()
	{
		var s = new T();
		typeof(StateSettings<CharacterState>).GetField("stateFlags", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s, flags);
		foreach (var (path, value) in set)
		{
			object o = s;
			var names = path.Split('.');
			foreach (var n in names[..^1]) o = o.GetType().GetField(n).GetValue(o);
			o.GetType().GetField(names[^1]).SetValue(o, value);
			// Each assigned path is also flagged as used in PropertyUseFlags under the same dotted
			// name.
			s.PropertyUseFlags.SetPropertyUse(path, true);
		}
		return s;
	}

	/// <summary>
	/// Spread runs from 1 to 5, grows by 1 per shot and falls back at 10 per second; recoil adds 2
	/// on y per shot, capped at 5.
	/// </summary>
	static GunWeaponCharacterStateSettings Default() => State<GunWeaponCharacterStateSettings>(0, ("spreadSettings.spread", new Vector2(1, 5)),
		("spreadSettings.addSpreadPerShot", 1f), ("spreadSettings.restoreAngleSpeed", 10f), ("recoilSettings.addRecoilPerShot", new Vector2(0, 2)), ("recoilSettings.maxRecoil", new Vector2(0, 5)));

	/// <summary>
	/// Timings shared by the gun tests: pre-attack 0.5 s (what a heavy machine gun spins up
	/// through), attack 0.1 s, recharge 0.1 s, after-attack 0.5 s, minimum attack 0.05 s, and
	/// reloading 0.1 + 0.2 + 0.1 s; overheating comes after 3 shots and cools in 1 s.
	/// </summary>
	static GunWeaponContent Gun(WeaponSlot slot = WeaponSlot.Primary, WeaponKind kind = WeaponKind.Machinegun, BulletType bullet = BulletType.ray, int bullets = 1,
		int clip = 30, int max = 90, ReloadingType reload = ReloadingType.ClipReload, bool resetReload = false, params GunWeaponCharacterStateSettings[] states)
	{
		var go = new GameObject("gun");
		var settings = go.AddComponent<GunWeaponSettings>();
		// With no states given, the gun gets the single Default entry.
		settings.characterStateSettings = states.Length > 0 ? states : new[] { Default() };
		(settings.overheatShotCount, settings.coolingDownTime) = (3, 1f);
		var data = new GunWeaponData
		{
			weaponKind = kind, weaponSlot = slot, force = 10, maxAttackDistance = 100, damageCurve = AnimationCurve.Linear(0, 1, 1, 0),
			maxSplashRadius = 4, splashDamageMult = 0.5f, activatingTime = 0.1f, deactivatingTime = 0.1f, attackTime = 0.1f,
			preAttackTime = 0.5f, afterAttackTime = 0.5f, minAttackTime = 0.05f, bulletType = bullet, bulletsCount = bullets, clipCapacity = clip,
			maxAmmoCount = max, reloadingType = reload, preReloadTime = 0.1f, reloadTime = 0.2f, afterReloadTime = 0.1f, rechargeTime = 0.1f, resetReloadingOnFire = resetReload
		};
		return new GunWeaponContent(go.AddComponent<WeaponThingSettings>(), settings, data, go.AddComponent<WeaponSoundSettings>(), new ModifierData[0]);
	}

	/// <summary>
	/// Range 2, attack time 0.5 s and fire delay 0.5 s.
	/// </summary>
	static MeleeWeaponContent Melee(params WeaponCharacterStateSettings[] states)
	{
		var go = new GameObject("knife");
		var settings = go.AddComponent<MeleeWeaponSettings>();
		// Any states given come first, followed by one extra entry with no flags.
		settings.characterStateSettings = states.Append(new WeaponCharacterStateSettings()).ToArray();
		var data = new MeleeWeaponData { weaponSlot = WeaponSlot.Melee, force = 5, maxAttackDistance = 2, activatingTime = 0.1f, deactivatingTime = 0.1f, attackTime = 0.5f, fireDelay = 0.5f };
		return new MeleeWeaponContent(go.AddComponent<WeaponThingSettings>(), settings, data, go.AddComponent<WeaponSoundSettings>(), new ModifierData[0]);
	}

	/// <summary>
	/// Builds the per-slot entry that SynchronizeWeaponState takes.
	/// </summary>
	static WeaponInfo Info(WeaponStateType state, int clip, int total) => new WeaponInfo { state = (int)state, clipAmmo = clip, totalAmmo = total };

	/// <summary>
	/// The attachment object carries four modifiers, and each one shows up on the weapon's numbers.
	/// </summary>
	[Fact]
	public void AddWeaponAppliesAttachmentModifiersAndRemoveWeaponEmptiesTheSlot()
	{
		EngineLoop.Reset();
		Player();
		var go = new GameObject("scope");
		var ammo = go.AddComponent<WeaponAmmoModifierData>();
		(ammo.addClipAmmo, ammo.addTotalAmmo) = (5, 10);
		var reload = go.AddComponent<WeaponReloadModifierData>();
		(reload.reloadTimeMultiplier, reload.overrideReloadingType, reload.reloadingType) = (0.5f, true, ReloadingType.BulletReload);
		go.AddComponent<WeaponShootingModifierData>().attackTimeMultiplier = 0.5f;
		go.AddComponent<WeaponSpreadModifierData>().spreadMultiplier = 2;
		var w = (Weapon)m.AddWeapon(Gun(), new[] { new WeaponAttachmentContent(go.AddComponent<WeaponAttachmentThingSettings>(), go.GetComponents<ModifierData>()) }, pools);
		Assert.Equal((w, WeaponStateType.Deactivated), (m.Weapons[0], w.State));
		// Clip 30 + 5 = 35 and maximum 90 + 10 = 100, and the weapon starts full at both.
		Assert.Equal((35, 100, 35, 100), (w.AmmoData.ClipCapacity, w.AmmoData.MaxAmmo, w.AmmoData.AmmoInClip, w.AmmoData.TotalAmmo));
		// Firing takes attackTime 0.1 × 0.5 = 0.05 s, and reloading takes reloadTime 0.2 × 0.5 =
		// 0.1 s.
		Assert.Equal((0.05f, 0.1f), (w.GetStateDuration(WeaponStateType.Firing), w.GetStateDuration(WeaponStateType.Reloading)));
		m.SelectWeapon(WeaponSlot.Primary);
		m.SetState(0, false);
		EngineLoop.RunFor(0.3f);
		// At state 0 the spread settles at Default's minimum 1 times the modifier's 2.
		Assert.Equal(2f, w.Spread, 4);
		Hold(Fire, 0.2f);
		EngineLoop.RunFor(0.2f);
		Hold(WeaponAction.Reload);
		EngineLoop.RunFor(0.2f);
		// Reload is overridden to BulletReload: after a single shot the clip reads 34 while
		// Reloading is underway.
		Assert.Equal((34, WeaponStateType.Reloading), (w.AmmoData.AmmoInClip, w.State));
		// A second gun added to the occupied primary slot replaces the first at Weapons[0].
		var w2 = m.AddWeapon(Gun(clip: 10), none, pools);
		Assert.Equal((w2, 10), (m.Weapons[0], w2.AmmoData.ClipCapacity));
		m.RemoveWeapon(WeaponSlot.Primary);
		Assert.Null(m.CurrentWeapon);
		// The static mappings between slots: Melee goes to Weapon3, and Weapon2 comes back as
		// Secondary.
		Assert.Equal((EquipmentSlotType.Weapon3, WeaponSlot.Secondary), (WeaponsManager.GetEquipmentSlot(WeaponSlot.Melee), WeaponsManager.GetWeaponSlot(EquipmentSlotType.Weapon2)));
	}

	/// <summary>
	/// Only the selected weapon comes out, and the slot switches once the old one has been put
	/// away.
	/// </summary>
	[Fact]
	public void SelectWeaponDeactivatesTheCurrentBeforeActivatingTheNext()
	{
		EngineLoop.Reset();
		Player();
		// With only a secondary gun held, this selection leaves the slot at Primary and the gun
		// deactivated, as the assert below shows.
		var s = m.AddWeapon(Gun(WeaponSlot.Secondary), none, pools);
		m.SelectWeapon(WeaponSlot.Secondary);
		EngineLoop.RunFor(0.3f);
		Assert.Equal((WeaponSlot.Primary, WeaponStateType.Deactivated), (m.CurrentSlot, s.State));
		var p = m.AddWeapon(Gun(), none, pools);
		var slots = new List<WeaponSlot>();
		// Records every slot change from here on.
		m.onWeaponSlotChanged = slots.Add;
		m.SelectWeapon(WeaponSlot.Primary);
		EngineLoop.RunFor(0.2f);
		Assert.Equal(WeaponStateType.Ready, p.State);
		m.SelectWeapon(WeaponSlot.Secondary);
		// Selection starts by putting away the current gun; the slot still reads Primary while
		// IsWeaponSelection is true.
		Assert.Equal((WeaponStateType.Deactivating, true, WeaponSlot.Primary), (p.State, m.IsWeaponSelection, m.CurrentSlot));
		EngineLoop.RunFor(0.12f);
		// After 0.12 s, more than deactivatingTime 0.1, the slot has changed and the secondary gun
		// is activating.
		Assert.Equal((WeaponSlot.Secondary, WeaponStateType.Deactivated, WeaponStateType.Activating), (m.CurrentSlot, p.State, s.State));
		EngineLoop.RunFor(0.2f);
		Assert.Equal((WeaponStateType.Ready, false), (s.State, m.IsWeaponSelection));
		m.SelectPrevious();
		EngineLoop.RunFor(0.5f);
		Assert.Equal((WeaponSlot.Primary, WeaponStateType.Ready, WeaponStateType.Deactivated), (m.CurrentSlot, p.State, s.State));
		// Three changes: Primary from the selection above, then Secondary, then Primary again from
		// SelectPrevious.
		Assert.Equal(new[] { WeaponSlot.Primary, WeaponSlot.Secondary, WeaponSlot.Primary }, slots);
		// Taking the current weapon again while it is being put away keeps it.
		m.SelectWeapon(WeaponSlot.Secondary);
		m.SelectWeapon(WeaponSlot.Primary);
		EngineLoop.RunFor(0.5f);
		Assert.Equal((WeaponSlot.Primary, WeaponStateType.Ready, false), (m.CurrentSlot, p.State, m.IsWeaponSelection));
	}

	/// <summary>
	/// Each shot draws from a pool keyed by bullet type, so the bullet tests read pools.flown in
	/// the order shots were fired.
	/// </summary>
	[Fact]
	public void GunFireTakesARoundAndFliesBulletsThroughThePool()
	{
		EngineLoop.Reset();
		Player();
		var w = Ready(Gun());
		shooter.states.Clear();
		Hold(Fire);
		// A single frame of Fire is enough: the clip goes 30 → 29, and the hit arrives at once
		// because Bullet.Fly reports it immediately.
		Assert.Equal((29, 1, 1), (w.AmmoData.AmmoInClip, shooter.fires, shooter.hits));
		// A ray bullet is set up with maxAttackDistance 100, force 10 and strafing on.
		Assert.Equal(("ray", 100f, 10f, true), (pools.flown[0].key, pools.flown[0].distance, pools.flown[0].force, pools.flown[0].strafe));
		EngineLoop.RunFor(0.25f);
		Assert.Equal(new[] { WeaponStateType.PreFiring, WeaponStateType.Firing, WeaponStateType.Recharging, WeaponStateType.Ready }, shooter.states);
		// For an eight-bullet shotgun, the bullet that flies is handed a list of 7.
		Ready(Gun(bullet: BulletType.SHOTGUN, bullets: 8));
		Hold(Fire);
		Assert.Equal(("SHOTGUN", 7), (pools.flown[1].key, pools.flown[1].pellets));
		Ready(Gun(bullet: BulletType.ROCKET));
		Hold(Fire);
		// A rocket starts at the shooter's WeaponFirePosition and takes maxSplashRadius 4 as its
		// splash, with no strafing.
		Assert.Equal(("ROCKET", shooter.WeaponFirePosition, 4f, false), (pools.flown[2].key, pools.flown[2].pos, pools.flown[2].splash, pools.flown[2].strafe));
		// Clip 1 with no reserve: holding 0.5 s fires once (the fourth fire overall), and holding
		// on an empty clip produces no misfire.
		var empty = Ready(Gun(clip: 1, max: 0));
		Hold(Fire, 0.5f);
		Assert.Equal((4, 0, 0, WeaponStateType.Ready), (shooter.fires, shooter.misfires, empty.AmmoData.AmmoInClip, empty.State));
		// Each fresh press on an empty clip misfires once, whether it is held 0.3 s or a single
		// frame; fires stays at 4.
		Hold(WeaponAction.EMPTY);
		Hold(Fire, 0.3f);
		Hold(WeaponAction.EMPTY);
		Hold(Fire);
		Assert.Equal((4, 2), (shooter.fires, shooter.misfires));
	}

	/// <summary>
	/// This assumes 60 frames per second, which the 10/60 spread value further down also relies on.
	/// </summary>
	[Fact]
	public void GunRefiresOnAFreshPressAfterMinAttackTimeAndEveryAttackAndRechargeWhileHeld()
	{
		EngineLoop.Reset();
		Player();
		Ready(Gun());
		// The press two frames later (about 0.033 s) is under minAttackTime 0.05, so no second
		// fire.
		Hold(Fire);
		Hold(WeaponAction.EMPTY);
		Hold(Fire);
		Assert.Equal(1, shooter.fires);
		Hold(WeaponAction.EMPTY);
		// Four frames after the first shot (about 0.067 s) a fresh press fires again.
		Hold(Fire);
		Assert.Equal(2, shooter.fires);
		EngineLoop.RunFor(0.5f);
		// Held, the gun fires once per attack plus recharge, 0.1 + 0.1 = 0.2 s, so 1 s adds 5: 2 +
		// 5 = 7.
		Hold(Fire, 1f);
		Assert.Equal(7, shooter.fires);
	}

	/// <summary>
	/// Ready puts the gun away and brings the knife out, so the knife is current when Fire is held.
	/// </summary>
	[Fact]
	public void MeleeHitsOnceAfterFireDelayAndAltFireRepeatsAttacks()
	{
		EngineLoop.Reset();
		Player();
		Ready(Gun());
		var w = Ready(Melee());
		// The swing starts at once, in Firing, but the hit comes later.
		Hold(Fire);
		Assert.Equal((WeaponSlot.Melee, WeaponStateType.Firing, 0), (m.CurrentSlot, w.State, shooter.fires));
		EngineLoop.RunFor(0.2f);
		Assert.Equal(0, shooter.fires);
		EngineLoop.RunFor(0.1f);
		// The melee hit is a ray bullet whose distance is the knife's maxAttackDistance 2.
		Assert.Equal((1, "ray", 2f), (shooter.fires, pools.flown[0].key, pools.flown[0].distance));
		EngineLoop.RunFor(0.25f);
		Assert.Equal((WeaponStateType.Ready, 1), (w.State, shooter.fires));
		// Holding ALT_FIRE repeats swings, two more within a second.
		Hold(WeaponAction.ALT_FIRE, 1f);
		Assert.Equal(3, shooter.fires);
	}

	/// <summary>
	/// The spin-up and spin-down both follow preAttackTime and afterAttackTime (0.5 s each).
	/// </summary>
	[Fact]
	public void HeavyMachineGunSpinsUpFiresEachAttackTimeAndSpinsDown()
	{
		EngineLoop.Reset();
		Player();
		var w = Ready(Gun(kind: WeaponKind.HeavyMachinegun));
		ch.hold = Fire;
		// At 0.45 s, still short of the 0.5 s spin-up, nothing has fired.
		EngineLoop.RunFor(0.45f);
		Assert.Equal((WeaponStateType.PreFiring, 0), (w.State, shooter.fires));
		// About 0.55 s of firing at one attack per 0.1 s gives 5 or 6 fires, depending on where
		// frames fall; DryFiring is the state between attacks.
		EngineLoop.RunFor(0.6f);
		Assert.Equal(WeaponStateType.DryFiring, w.State);
		Assert.InRange(shooter.fires, 5, 6);
		// Releasing starts the 0.5 s spin-down with no more shots.
		Hold(WeaponAction.EMPTY);
		int fires = shooter.fires;
		Assert.Equal(WeaponStateType.AfterFiring, w.State);
		EngineLoop.RunFor(0.52f);
		Assert.Equal((WeaponStateType.Ready, fires), (w.State, shooter.fires));
	}

	/// <summary>
	/// The spin keeps its progress when it changes direction, and ALT_FIRE keeps the barrels
	/// turning without firing.
	/// </summary>
	[Fact]
	public void HeavyMachineGunSpinReversesMidWayKeepsSpinningInAltModeAndStopsWhenEmpty()
	{
		EngineLoop.Reset();
		Player();
		var w = Ready(Gun(kind: WeaponKind.HeavyMachinegun, clip: 4, max: 0));
		// A 0.15 s spin-up is cut off, then 0.05 s of spin-down follows.
		Hold(Fire, 0.15f);
		Hold(WeaponAction.EMPTY);
		Assert.Equal(WeaponStateType.AfterFiring, w.State);
		EngineLoop.RunFor(0.05f);
		// 0.45 s more reaches firing, less than a full 0.5 s spin-up, so the progress made before
		// the reversal counts.
		Hold(Fire, 0.45f);
		Assert.Equal((WeaponStateType.DryFiring, 1), (w.State, shooter.fires));
		Hold(WeaponAction.EMPTY);
		EngineLoop.RunFor(0.55f);
		Assert.Equal(WeaponStateType.Ready, w.State);
		// ALT_FIRE spins the gun up into Continuous mode and DryFiring, and no round is spent.
		Hold(WeaponAction.ALT_FIRE, 0.6f);
		Assert.Equal((WeaponFireMode.Continuous, WeaponStateType.DryFiring, 1), (w.FireMode, w.State, shooter.fires));
		// Adding Fire to the spinning gun shoots in the very next frame.
		Hold(WeaponAction.ALT_FIRE | Fire);
		Assert.Equal(2, shooter.fires);
		// The last two of the four rounds go in 0.3 s, and with no reserve the gun spins down to
		// AfterFiring.
		Hold(WeaponAction.ALT_FIRE | Fire, 0.3f);
		Assert.Equal((4, WeaponStateType.AfterFiring), (shooter.fires, w.State));
	}

	/// <summary>
	/// A 5-round clip with a 7-round reserve, so the refill amounts are easy to see.
	/// </summary>
	[Fact]
	public void ReloadRefillsTheClipAutomaticallyOrOnRequestAndAddAmmoAllWeaponsTopsUp()
	{
		EngineLoop.Reset();
		Player();
		var w = Ready(Gun(clip: 5, max: 7));
		// One shot leaves 4 in the clip.
		Hold(Fire);
		EngineLoop.RunFor(0.3f);
		shooter.states.Clear();
		Hold(WeaponAction.Reload);
		EngineLoop.RunFor(0.5f);
		Assert.Equal(new[] { WeaponStateType.PreReloading, WeaponStateType.Reloading, WeaponStateType.AfterReloading, WeaponStateType.Ready }, shooter.states);
		// Reload moves one round from the reserve: clip 4 → 5, total 7 → 6.
		Assert.Equal((5, 6), (w.AmmoData.AmmoInClip, w.AmmoData.TotalAmmo));
		// Held for 3 s, the gun reloads on its own between clips and fires all 5 + 6 = 11
		// remaining rounds, 12 in all.
		Hold(Fire, 3f);
		Assert.Equal((0, 0, 12), (w.AmmoData.AmmoInClip, w.AmmoData.TotalAmmo, shooter.fires));
		m.AddWeapon(Melee(), none, pools);
		// Half of 7 is 3.5 and the total becomes 3; the clip is left at 0, and the melee weapon in
		// the list does not stop the call.
		m.AddAmmoAllWeapons(0.5f);
		Assert.Equal((0, 3), (w.AmmoData.AmmoInClip, w.AmmoData.TotalAmmo));
		// With the second argument true, the clip is filled too, back to 5 and 7.
		m.AddAmmoAllWeapons(1f, true);
		Assert.Equal((5, 7), (w.AmmoData.AmmoInClip, w.AmmoData.TotalAmmo));
	}

	/// <summary>
	/// Bullet reload moves one round per reload cycle and starts only when the clip has room.
	/// </summary>
	[Fact]
	public void ReloadBranchesOneRoundPerCycleManualOnlyAndCancelledByFire()
	{
		EngineLoop.Reset();
		Player();
		var w = Ready(Gun(clip: 5, max: 2, reload: ReloadingType.BulletReload));
		// With the clip full, Reload leaves the gun Ready.
		Hold(WeaponAction.Reload);
		Assert.Equal(WeaponStateType.Ready, w.State);
		Hold(Fire, 0.45f);
		EngineLoop.RunFor(0.3f);
		Hold(WeaponAction.Reload);
		EngineLoop.RunFor(0.35f);
		// After 0.1 s of pre-reload and one 0.2 s cycle, one round has moved: clip 2 → 3, reserve
		// 2 → 1.
		Assert.Equal((3, 1, WeaponStateType.Reloading), (w.AmmoData.AmmoInClip, w.AmmoData.TotalAmmo, w.State));
		EngineLoop.RunFor(0.35f);
		Assert.Equal((4, 0, WeaponStateType.Ready), (w.AmmoData.AmmoInClip, w.AmmoData.TotalAmmo, w.State));
		// With autoReload off, an empty clip is neither refilled nor misfired while Fire is held;
		// only an explicit Reload refills it.
		var manual = Ready(Gun(clip: 1, max: 5, states: State<GunWeaponCharacterStateSettings>(0, ("autoReload", false))));
		Hold(Fire, 0.5f);
		Assert.Equal((0, WeaponStateType.Ready, 0), (manual.AmmoData.AmmoInClip, manual.State, shooter.misfires));
		Hold(WeaponAction.Reload);
		EngineLoop.RunFor(0.5f);
		Assert.Equal((1, 4), (manual.AmmoData.AmmoInClip, manual.AmmoData.TotalAmmo));
		// With resetReload set, a press of Fire during a reload fires at once and the gun returns
		// to Firing.
		var quick = Ready(Gun(resetReload: true));
		Hold(Fire);
		EngineLoop.RunFor(0.3f);
		int fires = shooter.fires;
		Hold(WeaponAction.Reload);
		Hold(Fire);
		Assert.Equal((fires + 1, WeaponStateType.Firing), (shooter.fires, quick.State));
	}

	/// <summary>
	/// Spread, recoil and heat all rise with each shot and fall back over time.
	/// </summary>
	[Fact]
	public void ShotsRaiseSpreadRecoilAndHeatWhichCoolDown()
	{
		EngineLoop.Reset();
		Player();
		var w = (GunWeapon)Ready(Gun());
		m.SetState(0, false);
		EngineLoop.RunFor(0.2f);
		Assert.Equal(1f, w.Spread, 4);
		Hold(Fire);
		// Spread 1 + 1 for the shot, less one frame of restoring at 10 per second: 2 − 10/60.
		Assert.Equal(2f - 10f / 60f, w.Spread, 3);
		// One shot adds Default's (0, 2) to both the recoil offset and its delta.
		Assert.Equal((new Vector2(0, 2), new Vector2(0, 2), false), (w.RecoilAngleOffset, w.RecoilAngleDelta, w.IsOverheated));
		// Three shots in total reach overheatShotCount 3, and the third is reported as a hot fire.
		Hold(Fire, 0.45f);
		Assert.Equal((3, 1, true), (shooter.fires, shooter.overheated, w.IsOverheated));
		Assert.Equal((new Vector2(0, 5), 1f), (w.RecoilAngleOffset, w.RecoilAngleDelta.y));
		// Recoil is capped at (0, 5), so the last delta is 5 − 4 = 1; after the 1 s cooling plus
		// margin, heat and spread are back at rest.
		EngineLoop.RunFor(1.1f);
		Assert.Equal((false, 1f), (w.IsOverheated, w.Spread));
	}

	/// <summary>
	/// The settings entry whose flags match the character state sets speed, aim id and spread; with
	/// no match the weapon falls back to its defaults.
	/// </summary>
	[Fact]
	public void SetStateTunesTheWeaponByCharacterState()
	{
		EngineLoop.Reset();
		Player();
		var def = State<GunWeaponCharacterStateSettings>(0, ("spreadSettings.spread", new Vector2(1, 5)), ("spreadSettings.restoreAngleSpeed", 100f));
		var sit = State<GunWeaponCharacterStateSettings>(CharacterState.Sit, ("speedMod", 0.5f), ("aimId", "sit"), ("spreadSettings.multiplier", 0.5f));
		var w = Ready(Gun(states: new[] { def, sit }));
		// Sit | Sighting picks the Sit entry: speed 0.5, aim "sit", and spread = multiplier 0.5 ×
		// minimum 1.
		m.SetState((int)(CharacterState.Sit | CharacterState.Sighting), false);
		EngineLoop.RunFor(0.1f);
		Assert.Equal((0.5f, "sit", 0.5f), (w.ModSpeed, w.AimId, w.SpreadData.Spread));
		// Lying matches only the flag-0 entry: speed 1, an empty aim id, spread 1.
		m.SetState((int)CharacterState.Lying, false);
		EngineLoop.RunFor(0.1f);
		Assert.Equal((1f, "", 1f), (w.ModSpeed, w.AimId, w.SpreadData.Spread));
		var knife = Ready(Melee(State<WeaponCharacterStateSettings>(CharacterState.Sit, ("speedMod", 0.7f))));
		// The knife's Sit speed applies without running any frames.
		m.SetState((int)CharacterState.Sit, false);
		Assert.Equal(0.7f, knife.ModSpeed);
	}

	/// <summary>
	/// The info array is indexed by slot (Primary, Secondary, Melee); a null entry is skipped.
	/// </summary>
	[Fact]
	public void SynchronizeWeaponStateTakesTheSlotAtOnceWithEachWeaponsStateAndAmmo()
	{
		EngineLoop.Reset();
		Player();
		var p = Ready(Gun());
		var s = m.AddWeapon(Gun(WeaponSlot.Secondary), none, pools);
		var slots = new List<WeaponSlot>();
		m.onWeaponSlotChanged = slots.Add;
		m.SynchronizeWeaponState(WeaponSlot.Secondary, new[] { Info(WeaponStateType.Deactivated, 3, 4), Info(WeaponStateType.Reloading, 10, 20), null });
		// The slot changes at once with a single notification, and no selection follows.
		Assert.Equal((WeaponSlot.Secondary, WeaponSlot.Secondary, false), (m.CurrentSlot, slots.Single(), m.IsWeaponSelection));
		Assert.Equal((WeaponStateType.Deactivated, 3, 4), (p.State, p.AmmoData.AmmoInClip, p.AmmoData.TotalAmmo));
		Assert.Equal((WeaponStateType.Reloading, 10, 20), (s.State, s.AmmoData.AmmoInClip, s.AmmoData.TotalAmmo));
		// The assert expects KeyNotFoundException when the primary entry carries DryFiring, a
		// state only the heavy machine gun tests reach.
		Assert.Throws<KeyNotFoundException>(() => m.SynchronizeWeaponState(WeaponSlot.Secondary, new[] { Info(WeaponStateType.DryFiring, 1, 1), null, null }));
	}

	/// <summary>
	/// Modifier data lives under an object found by name path, below the RtsManagerData root.
	/// </summary>
	[Fact]
	public void CreateModifiersBuildsWeaponModifiersFromRtsData()
	{
		EngineLoop.Reset();
		var rts = new GameObject("RTS").AddComponent<RtsManagerData>();
		var scope = new GameObject("Scope");
		scope.transform.SetParent(rts.transform);
		scope.AddComponent<WeaponSpreadModifierData>().spreadMultiplier = 1.5f;
		var ammo = scope.AddComponent<WeaponAmmoModifierData>();
		(ammo.addClipAmmo, ammo.addTotalAmmo) = (2, 6);
		scope.AddComponent<HealthModifierData>();
		// The lookup by name is expected to work only after Init has been called.
		rts.Init();
		var agent = new WeaponAdditionData();
		var mods = new WeaponModifierFactory().CreateModifiers("Attachments/Scope", agent);
		// The HealthModifierData on the same object yields no weapon modifier, so there are 2
		// rather than 3.
		Assert.Equal((2, 1.5f, 2, 6), (mods.Length, agent.SpreadMultiplier, agent.ClipAmmo, agent.TotalAmmo));
		foreach (var mod in mods) mod.Destroy();
		// Destroying the modifiers takes their ammo bonus back off the agent.
		Assert.Equal((0, 0), (agent.ClipAmmo, agent.TotalAmmo));
		Assert.Empty(new WeaponModifierFactory().CreateModifiers("Nothing", agent));
	}

	/// <summary>
	/// The avatar finds the child named "Muzzle" and attaches the flash and smoke effects to it.
	/// </summary>
	[Fact]
	public void WeaponAvatarShowsEffectsAtTheMuzzleAndPlaysStateSounds()
	{
		EngineLoop.Reset();
		new GameObject("audio").AddComponent<AudioController>().AudioItems = new[] { new AudioItem { Name = "shot" }, new AudioItem { Name = "reload" } };
		var model = new GameObject("instance");
		var muzzle = new GameObject("Muzzle");
		muzzle.transform.SetParent(model.transform);
		muzzle.transform.position = new Vector3(0, 0, 1);
		var settings = new TPSWeaponAvatarSettings { model = new GameObject("M4") };
		(settings.muzzleFlashSetting.prefab, settings.muzzleFlashSetting.lifeTime) = (new GameObject("flash"), 0.1f);
		settings.muzzleFlashSetting.prefab.AddComponent<MeshRenderer>();
		settings.muzzleSmokeSetting.prefab = new GameObject("smoke");
		settings.muzzleSmokeSetting.prefab.AddComponent<ParticleSystem>();
		var sound = new GameObject("sound").AddComponent<WeaponSoundSettings>();
		(sound.fireSound, sound.reloadSound) = ("shot", "reload");
		var avatar = new TPSWeaponAvatar(settings, sound, model, WeaponKind.Machinegun);
		// The flash and smoke instances become the first and second children of the muzzle.
		var (flash, smoke) = (muzzle.transform.GetChild(0).gameObject, muzzle.transform.GetChild(1).gameObject);
		// The model stays inactive until the avatar is enabled, takes the settings model's name,
		// and fires from the muzzle's position.
		Assert.Equal((false, "M4", new Vector3(0, 0, 1)), (model.activeSelf, model.name, avatar.FirePosition));
		Assert.Equal((false, (int)GameData.DomainObjects.MaskLayerType.CutOutHideOnZoom), (flash.activeSelf, flash.layer));
		avatar.Enabled = true;
		avatar.FireEvent(false);
		// A plain fire event shows the flash and plays the fire sound without smoke; passing true
		// adds the smoke.
		Assert.Equal((true, true, false, true), (model.activeSelf, flash.activeSelf, smoke.activeSelf, AudioController.IsPlaying("shot")));
		avatar.FireEvent(true);
		Assert.True(smoke.activeSelf);
		EngineLoop.RunFor(0.15f);
		// After 0.15 s, more than the flash's 0.1 s lifetime, Update hides it.
		avatar.Update();
		Assert.False(flash.activeSelf);
		avatar.SetWeaponState(new StateData { State = WeaponStateType.Reloading });
		Assert.True(AudioController.IsPlaying("reload"));
		var proxyModel = new GameObject("proxy");
		new GameObject("Muzzle").transform.SetParent(proxyModel.transform);
		new TPSProxyWeaponAvatar(settings, sound, proxyModel, WeaponKind.Machinegun);
		// The proxy avatar leaves its flash on layer 0 instead of CutOutHideOnZoom.
		Assert.Equal(0, proxyModel.transform.GetChild(0).GetChild(0).gameObject.layer);
	}

	/// <summary>
	/// A SurfaceTypeComponent wins; without one, the pixel of the renderer's _SurfaceTex under the
	/// UV decides.
	/// </summary>
	[Fact]
	public void HitSurfaceComesFromItsComponentOrTextureAndSpringsSettleAtRest()
	{
		EngineLoop.Reset();
		var wall = new GameObject("wall");
		wall.AddComponent<SurfaceTypeComponent>().SurfaceType = SurfaceType.metal;
		var ground = new GameObject("ground");
		var texture = new Texture2D(2, 1, TextureFormat.RGBA32, false);
		texture.SetPixels32(new[] { new Color32(2, 0, 0, 255), new Color32(4, 0, 0, 255) });
		ground.AddComponent<MeshRenderer>().material.SetTexture("_SurfaceTex", texture);
		// The left pixel gives dirt and the right one (x 0.6) concrete, and an object with neither
		// gives the value cast from -10000.
		Assert.Equal((SurfaceType.metal, SurfaceType.dirt, SurfaceType.concrete, (SurfaceType)(-10000)), (SurfaceManager.GetObjectSurfaceType(wall, Vector2.zero),
			SurfaceManager.GetObjectSurfaceType(ground, Vector2.zero), SurfaceManager.GetObjectSurfaceType(ground, new Vector2(0.6f, 0)), SurfaceManager.GetObjectSurfaceType(new GameObject("air"), Vector2.zero)));
		var spring = new PointSpring { settings = new SpringSettings { stiffness = 0.1f, damping = 0.2f }, RestValue = Vector3.one };
		int done = 0;
		spring.onComplete = () => done++;
		// Loops until onComplete fires; the spring must then sit exactly at its rest value, having
		// completed once.
		for (int i = 0; i < 500 && done == 0; i++) spring.FixedUpdate();
		Assert.Equal((1, Vector3.one), (done, spring.CurrentValue));
		// 350 → 10 takes the short way through 360, so y goes up rather than down.
		var turn = new RotationSpring { settings = new SpringSettings { stiffness = 0.1f, damping = 0.2f }, CurrentValue = new Vector3(0, 350, 0), RestValue = new Vector3(0, 10, 0) };
		turn.FixedUpdate();
		Assert.True(turn.CurrentValue.y > 350);
	}

	/// <summary>
	/// Clone keeps the catalogue id and equipment slot, and the backpack finds items by their
	/// personal id.
	/// </summary>
	[Fact]
	public void CatalogueItemKeepsItsSlotInACloneAndTheBackpackFindsItsSubItems()
	{
		EngineLoop.Reset();
		var info = new ItemInfo(5) { EquipmentSlot = EquipmentSlotType.Weapon2 };
		var clone = info.Clone();
		// Weapon2 shows up as slotType 1 in the clone.
		Assert.Equal((5, (byte)1, EquipmentSlotType.Weapon2), (clone.idItem, clone.slotType, clone.EquipmentSlot));
		var backpack = new BackpackInfo();
		var item = new ItemPersonalInfo(info, 7) { AvailableSubItemsCount = 2 };
		item.SetSubItem(1, 9);
		backpack.Add(item);
		// With two sub-item slots and only slot 1 set, the string reads "0,9".
		Assert.Equal(("0,9", 5), (backpack.Find(7).SubItemsString, backpack.Find(7).idItem));
	}
}
