// Ships, their weapons, fire, capture, the battle camera and the fight tutorial on the engine stand-in; the builders make the
// fewest model objects that the code reads from a ship prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Battleships;
using Battleships.Camera;
using Battleships.Cannons;
using Battleships.Disasters;
using Battleships.Modes;
using Battleships.People;
using Battleships.Ships;
using EffectSystem;
using Gamemaker.Misc;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test, so the constructor and Dispose wrap each test. Any
/// error or exception the engine logs during a test then fails that test.
/// </summary>
[Collection("Engine")]
public class ShipTests : IDisposable
{
	/// <summary>
	/// SetParent with false keeps local values, so the offset given here becomes the child's
	/// position relative to its parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 local, params Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = local;
		return go;
	}

	/// <summary>
	/// Every effect array is set to an empty array, so code that loops over them finds nothing
	/// instead of null.
	/// </summary>
	static EffectCompoundSettings Fx(GameObject parent)
	{
		var e = Child(parent, "fx", Vector3.zero).AddComponent<EffectCompoundSettings>();
		e.simpleData = new EffectSimpleSettings[0]; e.animatorData = new EffectAnimatorSettings[0]; e.animsData = new EffectAnimationSettings[0];
		e.audioData = new EffectAudioSettings[0]; e.particleData = new EffectParticleSettings[0];
		return e;
	}

	/// <summary>
	/// Filled by Log while the test runs and checked in Dispose.
	/// </summary>
	readonly List<string> errors = new List<string>();

	void Log(string message, string trace, LogType type)
	{
		// Warnings and plain messages are ignored; only errors and exceptions count.
		if (type == LogType.Exception || type == LogType.Error)
			errors.Add(message + "\n" + trace);
	}

	public ShipTests()
	{
		EngineLoop.Reset();
		ObjectCollect.Clear();
		Application.logMessageReceived += Log;
		// The MainCamera tag is what Camera.main looks for; the camera test uses that object.
		new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
		new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Log;
		// Running after the test body, this fails the test if anything was logged as an error.
		Assert.Empty(errors);
	}

	// A ship model: animator and render settings, the engine's settings, a hull that takes hits and, when gun is named,
	// a gun (RootWeapon with its Muzzle, and a Crew) under an object of that name.
	static GameObject Model(Vector3 pos, float yaw = 0, string gun = null, string hullTag = "bodyship")
	{
		// Shun passes yaw 180 for Side.Second, so those ships face -z.
		var ship = new GameObject("ship", typeof(Animator), typeof(ShipRenderSettings));
		ship.transform.position = pos;
		ship.transform.rotation = Quaternion.Euler(0, yaw, 0);
		var rs = ship.GetComponent<ShipRenderSettings>();
		(rs.destroy, rs.spawn, rs.fire) = (Fx(ship), Fx(ship), Fx(ship));
		var es = Child(ship, "engine", Vector3.zero, typeof(EngineSteamRenderSettings)).GetComponent<EngineSteamRenderSettings>();
		(es.root, es.fanLeftEffect, es.fanRightEffect, es.engineWork) = (ship.transform, Fx(ship), Fx(ship), Fx(ship));
		// The default tag "bodyship" is the only part name in the enemy list set by Guns, so ships
		// with the "bounds" tag (kamikaze, remtok) are not cannon targets.
		var hull = Child(ship, "hull", Vector3.zero, typeof(BoxCollider), typeof(PartObject), typeof(ReceiveImpact));
		hull.tag = hullTag;
		hull.GetComponent<BoxCollider>().size = new Vector3(0.8f, 1, 2);
		if (gun != null)
			Gun(Child(ship, gun, new Vector3(0, 0, 0.5f)), true);
		return ship;
	}

	/// <summary>
	/// Crew is created beside RootWeapon under g, not under RootWeapon itself.
	/// </summary>
	static CannonRenderSettings Gun(GameObject g, bool crew)
	{
		var root = Child(g, "RootWeapon", Vector3.zero, typeof(CannonRenderSettings));
		root.GetComponent<CannonRenderSettings>().effectFire = Fx(root);
		Child(root, "Muzzle", Vector3.zero);
		if (crew)
			Child(g, "Crew", Vector3.zero);
		return root.GetComponent<CannonRenderSettings>();
	}

	/// <summary>
	/// The mass of 20 is what the ship tests expect each hit to carry and each hull to lose.
	/// </summary>
	static Cannonball.CannonballData Ball(float mass) => new Cannonball.CannonballData { mass = mass, maxDistanceFly = 10, curveGravity = new AnimationCurve() };

	/// <summary>
	/// Fills the cannon settings shared by every data type derived from ShipCannonData.
	/// nameCannonObject must match the gun name given to Model. Ray view reaches 6 and casts every
	/// 0.2 s, reload takes 1 s, and balls are pooled.
	/// </summary>
	static T Guns<T>(T d) where T : ShipCannon.ShipCannonData
	{
		d.nameCannonObject = "cannon";
		d.enemy = new EnemyData { parts = new List<string> { "bodyship" } };
		d.cannonData = new Cannon.CannonData { id = "c", sourceCannonball = new SourceCannonball.SourceCannonballData { id = "ball", pooling = true, cannonballModel = new GameObject("ball"), startForce = 10, cannonballData = Ball(20) } };
		d.crewData = new CrewCannon.CrewData { timeReload = 1 };
		// A layer mask of -1 covers every layer.
		d.viewData = new ViewRayArea.ViewRayAreaData { maxDistance = 6, layerMask = -1, intervalCast = 0.2f };
		return d;
	}

	static Engine.EngineData Motor(float speed) => new Engine.EngineData { speedMove = speed, speedRotate = 180 };
	/// <summary>
	/// Start equals maximum, so Repair on an unhurt ship changes nothing, as the spawning test
	/// shows.
	/// </summary>
	static Health.HealthData Hp(float hp) => new Health.HealthData { startAmount = hp, maxAmount = hp };
	static Fire.FireData Burn() => new Fire.FireData { durationDamage = 1.8f, intervalDamage = 0.5f };
	static CapitanShun.CapitanShunData Captain() => new CapitanShun.CapitanShunData { distanceLook = 2, sizeZShip = 1 };

	/// <summary>
	/// The strike model is parked 100 below the scene, and only parts tagged "colony" are looked
	/// for. Each strike deals 30 and comes every 0.5 s.
	/// </summary>
	static CapturerColony.CapturerColonyData Capturer()
	{
		var strike = new GameObject("strike", typeof(DisasterRenderSettings));
		strike.GetComponent<DisasterRenderSettings>().effectCapture = Fx(strike);
		strike.transform.position = Vector3.down * 100;
		return new CapturerColony.CapturerColonyData { distanceView = 2, viewParts = new List<string> { "colony" }, disasterData = new Disaster.DisasterData { speed = 0.3f, damage = 30 }, modelDisaster = strike, intervalDisaster = 0.5f };
	}

	static Ship.ShipData Data(float speed = 1) => new Ship.ShipData
	{
		engineData = Motor(speed), cannonData = Guns(new ShipCannon.ShipCannonData()), healthData = Hp(100), capitanData = Captain(),
		steerData = new Steer.SteerData { velocity = 1 }, capturerData = Capturer(), fireData = Burn(),
	};

	static Ship Shun(Vector3 pos, Side side, float speed = 1, string gun = null) =>
		new Ship("shun", Model(pos, side == Side.First ? 0 : 180, gun), Data(speed), side);

	/// <summary>
	/// An ISide whose side can be changed mid-test, which hands the colony over to the attacker.
	/// </summary>
	class Island : ISide { public Side Side { get; set; } }

	[Fact]
	public void ShipsSailAheadForTheirSide()
	{
		var first = Shun(Vector3.zero, Side.First);
		// The ships start 5 apart on x and sail opposite ways, so neither ends up ahead of the
		// other.
		var second = Shun(new Vector3(5, 0, 0), Side.Second);
		first.Activate();
		second.Activate();
		EngineLoop.RunFor(6);
		Assert.True(first.Transform.position.z > 2, first.Transform.position.ToString());
		Assert.True(second.Transform.position.z < -2, second.Transform.position.ToString());
		Assert.InRange(first.Transform.position.x, -0.1f, 0.1f);
	}

	[Fact]
	public void ShipFiresAtAnEnemyAheadAndTheBallHitsIt()
	{
		var gunner = Shun(Vector3.zero, Side.First, 0, "cannon");
		// The target is 4 ahead of a gun whose ray reaches 6, and neither ship moves.
		var target = Shun(new Vector3(0, 0, 4), Side.Second, 0);
		var hits = new List<ReceiveImpact.ImpactData>();
		target.Transform.GetComponentInChildren<ReceiveImpact>().onImpact += hits.Add;
		gunner.Activate();
		target.Activate();
		EngineLoop.RunFor(2);
		Assert.NotEmpty(hits);
		Assert.All(hits, h => Assert.InRange(h.mass, 18, 22));
		// Health falls by exactly the summed hit masses, to three decimal places.
		Assert.Equal(100 - hits.Sum(h => h.mass), target.HealthAmount, 3);
		EngineLoop.RunFor(1);
		// With a 1 s reload, only two shots land in the 3 s run.
		Assert.Equal(2, hits.Count);
		// The pool found in ObjectCollect holds a single ball.
		Assert.Single((ObjectCollect.Get(x => x is BulletPool<Cannonball>) as BulletPool<Cannonball>).All());
	}

	static ShipPyro Pyro(Vector3 pos)
	{
		var flame = new GameObject("flame");
		Child(flame, "particles", Vector3.zero, typeof(ParticleSystem));
		// The cannonball source is switched off and a flame source is used: damage 10, reach 4, in
		// a 45° cone of radius 4. The target at 3 is therefore inside it.
		var guns = new ShipFiregun.ShipFiregunData
		{
			nameCannonObject = "firegun", enemy = new EnemyData { parts = new List<string> { "bodyship" } }, crewData = new CrewCannon.CrewData { timeReload = 1 },
			cannonData = new Cannon.CannonData { id = "f", sourceCannonball = new SourceCannonball.SourceCannonballData { useSource = false },
				sourceFlame = new SourceFlame.SourceFlameData { model = flame, flameData = new Flame.FlameData { damage = 10, maxDistanceFly = 4, material = "flame" } } },
			viewData = new ViewConeArea.ViewConeAreaData { angleDegree = 45, radius = 4 },
		};
		return new ShipPyro("pyro", Model(pos, 0, "firegun"), new ShipPyro.ShipPyroData
		{
			engineData = Motor(0), cannonData = guns, healthData = Hp(100), capitanData = Captain(), steerData = new Steer.SteerData(), capturerData = Capturer(), fireData = Burn(),
		}, Side.First);
	}

	[Fact]
	public void PyroFlameSetsAShipOnFireThatBurnsForItsDuration()
	{
		var pyro = Pyro(Vector3.zero);
		var target = Shun(new Vector3(0, 0, 3), Side.Second, 0);
		float mass = 0;
		target.Transform.GetComponentInChildren<ReceiveImpact>().onImpact += d => { Assert.Equal("flame", d.materialObject1); mass = d.mass; };
		pyro.Activate();
		target.Activate();
		Assert.True(EngineLoop.RunUntil(() => mass > 0, 300));
		// The flame impact itself takes no health; all of the damage comes from the fire it
		// lights.
		Assert.Equal(100, target.HealthAmount);
		// Deactivating the pyro stops new flames, so only the one fire is measured.
		pyro.Deactivate();
		EngineLoop.RunFor(0.55f);
		// After 0.55 s, exactly one tick of the flame's mass has been taken.
		Assert.Equal(100 - mass, target.HealthAmount, 3);
		EngineLoop.RunFor(2);
		var burnt = target.HealthAmount;
		// One ignition deals four ticks of its mass in total.
		Assert.Equal(4, (100 - burnt) / mass, 3);
		EngineLoop.RunFor(2);
		// Once the fire has ended, health no longer changes.
		Assert.Equal(burnt, target.HealthAmount);
	}

	static SourceShips Source(Vector3 at, SourceShips.SourceShipsData data)
	{
		var zone = new GameObject("zone", typeof(BoxCollider));
		zone.transform.position = at;
		data.hoowerData = new PeopleHoower.PeopleHoowerData();
		return new SourceShips(zone, data);
	}

	[Fact]
	public void DeadShipGoesBackToItsPoolAndRespawnsWithFullHealth()
	{
		var source = Source(new Vector3(0, 0, -3), new SourceShips.SourceShipsData { shunPrefab = Model(Vector3.down * 100), shun = Data() });
		try
		{
			// The ship lands at (2, 0, -3): x comes from the call, while y and z are not taken
			// from it. "Shun" and "shun" both spawn, but "raft" throws.
			Assert.True(source.Spawn(new Vector3(2, 5, 9), "Shun", Side.First));
			var ship = source.GetShips().Single();
			Assert.Equal(new Vector3(2, 0, -3), ship.Transform.position);
			Assert.Throws<KeyNotFoundException>(() => source.Spawn(Vector3.zero, "raft", Side.First));
			EngineLoop.RunFor(1.5f);
			// Die must also take the ship out of ObjectCollect.
			ship.Health.Decrease(60);
			ship.Die();
			Assert.True(ship.IsDie);
			Assert.False(ship.IsActive);
			Assert.Null(ObjectCollect.Get(x => x == ship));
			EngineLoop.RunFor(1.1f);
			// The same instance comes back from the pool with health refilled to 100, even though
			// it lost 60 before dying.
			Assert.True(source.Spawn(new Vector3(-1, 0, 0), "shun", Side.First));
			Assert.Same(ship, source.GetShips().Single());
			Assert.True(ship.IsActive);
			Assert.Equal(100, ship.Health.Amount.Value);
			Assert.Equal(new Vector3(-1, 0, -3), ship.Transform.position);
			EngineLoop.RunFor(3);
			// After the respawn the ship sails forward from z -3.
			Assert.True(ship.Transform.position.z > -2, ship.Transform.position.ToString());
		}
		finally { source.Destroy(); }
	}

	[Fact]
	public void ShipStopsAtAnEnemyColonyAndStrikesItUntilItIsTaken()
	{
		// The tag "colony" matches viewParts in Capturer, and the owner on Side.Second makes it an
		// enemy of the First ship.
		var colony = new GameObject("colony", typeof(BoxCollider), typeof(PartObject), typeof(ReceiveDisaster));
		colony.tag = "colony";
		colony.transform.position = new Vector3(0, 0, 5);
		colony.GetComponent<BoxCollider>().size = new Vector3(6, 1, 1);
		var island = new Island { Side = Side.Second };
		colony.GetComponent<PartObject>().Owner = island;
		var strikes = new List<DisasterAttack>();
		colony.GetComponent<ReceiveDisaster>().onAttack = strikes.Add;
		var ship = Shun(Vector3.zero, Side.First);
		ship.Activate();
		Assert.True(EngineLoop.RunUntil(() => ship.CaptureColony.IsCapturing, 600));
		var stop = ship.Transform.position;
		// The colony's near face is at 4.5 (centre 5, depth 1), so the ship stops short of it.
		Assert.InRange(stop.z, 2.5f, 4.5f);
		EngineLoop.RunFor(1.2f);
		Assert.Equal(stop, ship.Transform.position);
		Assert.NotEmpty(strikes);
		// The landing z of 4.5 equals that near face, and the damage of 30 and the side come from
		// the capturer data.
		Assert.All(strikes, x => { Assert.Equal(Side.First, x.side); Assert.Equal(30, x.amountDamage); Assert.Equal(4.5f, x.landing.z, 3); });
		// With the colony now on the ship's side, capturing must end, strikes must stop and the
		// ship must move on.
		island.Side = Side.First;
		Assert.True(EngineLoop.RunUntil(() => !ship.CaptureColony.IsCapturing, 120));
		var count = strikes.Count;
		EngineLoop.RunFor(2);
		Assert.Equal(count, strikes.Count);
		Assert.NotEqual(stop, ship.Transform.position);
	}

	static ShipKamikaze Kamikaze(Vector3 pos)
	{
		// The hull is tagged "bounds" rather than "bodyship". The bomb hits with mass 50 within
		// radius 2, and detonation happens at 1.2.
		var model = Model(pos, 0, null, "bounds");
		model.AddComponent<Battleships.Bombs.BombRenderSettings>().effectExplosion = Fx(model);
		return new ShipKamikaze(model, new ShipKamikaze.ShipKamikazeData
		{
			engineData = Motor(2), steerData = new SteerKamikaze.SteerKamikazeData(), healthData = Hp(30), fireData = Burn(),
			bombData = new Battleships.Bombs.Bomb.BombData { mass = 50, radius = 2, material = "bomb" },
			capitanKamikazeData = new CapitanKamikaze.CapitanKamikazeData { distanceDetonation = 1.2f },
		}, Side.First);
	}

	[Fact]
	public void KamikazeRamsTheNearestEnemyAndItsBombHitsEveryShipInRange()
	{
		var kamikaze = Kamikaze(Vector3.zero);
		var near = Shun(new Vector3(0, 0, 4), Side.Second, 0);
		var far = Shun(new Vector3(0, 0, 9), Side.Second, 0);
		var hits = new List<ReceiveImpact.ImpactData>();
		near.Transform.GetComponentInChildren<ReceiveImpact>().onImpact += hits.Add;
		near.Activate();
		far.Activate();
		kamikaze.Activate();
		Assert.True(EngineLoop.RunUntil(() => near.HealthAmount < 100, 600));
		// The kamikaze stops between 2.5 and 3 on z, about the detonation distance of 1.2 short of
		// the near hull, which reaches back to z 3.
		Assert.InRange(kamikaze.Transform.position.z, 2.5f, 3f);
		Assert.False(kamikaze.IsActive);
		Assert.Equal(50, near.HealthAmount);
		Assert.Equal("bomb", hits.Single().materialObject1);
		// The far ship is 9 away, well outside the bomb radius of 2, so it is untouched.
		Assert.Equal(100, far.HealthAmount);
		EngineLoop.RunFor(1);
		// Unity's equality reports a destroyed object as null.
		Assert.True(kamikaze.Transform == null);
	}

	[Fact]
	public void LinkorTowerCrewFiresItsCannonsAtAnEnemyInItsConeAsTheyReload()
	{
		var model = Model(Vector3.zero);
		Gun(Child(Child(model, "tower", Vector3.zero), "cannon", new Vector3(0, 0, 0.5f)), true);
		var tower = Guns(new LinkorTower.LinkorTowerData { nameTowerObject = "tower", crewTowerData = new CrewTower.CrewData(), viewTowerData = new ViewConeArea.ViewConeAreaData { angleDegree = 45, radius = 6 } });
		// The ship's ray view is cut to 1, short of the target at 4, while the tower cone reaches
		// 6.
		tower.viewData.maxDistance = 1;
		var linkor = new ShipLinkor("linkor", model, new ShipLinkor.ShipLinkorData
		{
			engineData = Motor(0), towerData = tower, healthData = Hp(300), capitanData = Captain(), steerData = new Steer.SteerData(), capturerData = Capturer(), fireData = Burn(),
		}, Side.First);
		var target = Shun(new Vector3(0, 0, 4), Side.Second, 0);
		var hits = new List<ReceiveImpact.ImpactData>();
		target.Transform.GetComponentInChildren<ReceiveImpact>().onImpact += hits.Add;
		target.Activate();
		linkor.Activate();
		EngineLoop.RunFor(2.6f);
		// With a 1 s reload, three shots land in 2.6 s.
		Assert.Equal(3, hits.Count);
		Assert.Equal(100 - hits.Sum(h => h.mass), target.HealthAmount, 3);
	}

	[Fact]
	public void RemtokRepairsFriendlyShipsInRangeUpToTheirMaximum()
	{
		// Only the first remtok moves. The far ship at 9 is beyond the repair reach of 3, and the
		// enemy is on the other side.
		var remtok = Remtok(Vector3.zero, 1);
		var friend = Remtok(new Vector3(0, 0, 2.5f), 0);
		var far = Shun(new Vector3(0, 0, 9), Side.First, 0);
		var enemy = Shun(new Vector3(-1.5f, 0, 0), Side.Second, 0);
		foreach (var ship in new IShip[] { friend, far, enemy })
		{
			ship.Activate();
			// Each ship is left at 60.
			ship.Health.Decrease(40);
		}
		remtok.Activate();
		EngineLoop.RunFor(1.6f);
		// Repairs add 5 every 0.25 s, so about 1.6 s raises 60 to roughly 70.
		Assert.InRange(friend.Health.Amount.Value, 65, 75);
		Assert.Equal(60, far.HealthAmount);
		Assert.Equal(60, enemy.HealthAmount);
		var lines = remtok.Transform.GetComponent<RepairRenderSettings>().transform.GetComponentsInChildren<LineRenderer>();
		// Only one cloned line exists, so a single repair beam is drawn.
		Assert.Single(lines, x => x.gameObject.name.EndsWith("(Clone)"));
		EngineLoop.RunFor(3);
		// Repair stops at the maximum of 100.
		Assert.Equal(100, friend.Health.Amount.Value);
		// The friend is at 2.5 and distanceStop is 1.5, so the remtok settles near 1.0.
		Assert.InRange(remtok.Transform.position.z, 0.5f, 1.2f);
		remtok.Deactivate();
		friend.Deactivate();
	}

	static ShipRemtokSmall Remtok(Vector3 pos, float speed)
	{
		var model = Model(pos, 0, null, "bounds");
		var rr = model.AddComponent<RepairRenderSettings>();
		(rr.line, rr.circle) = (Child(model, "line", Vector3.zero, typeof(LineRenderer)), Child(model, "circle", Vector3.zero));
		return new ShipRemtokSmall(model, new ShipRemtokSmall.ShipRemtokSmallData
		{
			engineData = Motor(speed), steerData = new Steer.SteerData(), healthData = Hp(100), fireData = Burn(),
			repairData = new Repairer.RepairData { interval = 0.25f, amount = 5, maxDistRepair = 3 },
			capitanData = new DogBehaviour.DogBehaviourData { distanceToSideViewShip = 2, distanceStop = 1.5f, speedBackToHome = 1 },
		}, Side.First);
	}

	static ReceiveImpact.ImpactData Flame(float mass) => new ReceiveImpact.ImpactData { materialObject1 = "flame", mass = mass };

	[Fact]
	public void FlameOnABurningShipProlongsTheFireAndOnASpentOneRelightsIt()
	{
		var ship = Shun(Vector3.zero, Side.First, 0);
		ship.Activate();
		var hull = ship.Transform.GetComponentInChildren<ReceiveImpact>();
		// Calling onImpact directly skips colliders and balls entirely.
		hull.onImpact(Flame(5));
		EngineLoop.RunFor(1.6f);
		// 85 is three ticks of 5 in 1.6 s.
		Assert.Equal(85, ship.HealthAmount);
		hull.onImpact(Flame(9));
		EngineLoop.RunFor(3);
		// The next 20 is four more ticks of 5, not 9, so the running fire keeps its damage and
		// only lasts longer.
		Assert.Equal(65, ship.HealthAmount);
		hull.onImpact(Flame(3));
		EngineLoop.RunFor(3);
		// 12 is four ticks of 3, from a new fire lit after the old one had gone out.
		Assert.Equal(53, ship.HealthAmount);
		hull.onImpact(new ReceiveImpact.ImpactData { materialObject1 = "iron", mass = 60 });
		// A non-flame hit of 60 on 53 health takes effect at once and stops at 0.
		Assert.Equal(0, ship.HealthAmount);
		Assert.True(ship.IsDie);
	}

	[Fact]
	public void ShipKilledWhileSpawningNeverSailsAndWithoutAPoolIsDestroyed()
	{
		var ship = Shun(Vector3.zero, Side.First);
		ship.Activate();
		// Repair on a full ship leaves health at 100.
		ship.Repair(50);
		Assert.Equal(100, ship.HealthAmount);
		EngineLoop.RunFor(0.5f);
		// Dying 0.5 s into its spawn, the ship never starts sailing.
		ship.Die();
		Assert.False(ship.IsActive);
		EngineLoop.RunFor(0.9f);
		Assert.Equal(Vector3.zero, ship.Transform.position);
		EngineLoop.RunFor(0.2f);
		// This ship has no pool, so its object is destroyed between 1.4 s and 1.6 s after death.
		Assert.True(ship.Transform == null);

		// A pooled kamikaze killed while spawning stays where it died.
		var kamikaze = Kamikaze(Vector3.zero);
		kamikaze.onRelease += () => { };
		var enemy = Shun(new Vector3(0, 0, 4), Side.Second, 0);
		enemy.Activate();
		kamikaze.Activate();
		EngineLoop.RunFor(0.5f);
		kamikaze.Die();
		EngineLoop.RunFor(4);
		// The enemy is unharmed and the kamikaze never left its starting point.
		Assert.Equal((100, Vector3.zero), (enemy.HealthAmount, kamikaze.Transform.position));
	}

	[Fact]
	public void ShipWaitsWhileAnEnemyIsAlongsideAndStopsForGoodAtTheEnemyShore()
	{
		var ship = Shun(Vector3.zero, Side.First);
		// The enemy sits 1.5 to the side, alongside the ship's path.
		var enemy = Shun(new Vector3(1.5f, 0, 0), Side.Second, 0);
		var wall = new GameObject("wall", typeof(BoxCollider), typeof(PartObject));
		wall.tag = "colonywall";
		wall.transform.position = new Vector3(0, 0, 4);
		wall.GetComponent<BoxCollider>().size = new Vector3(6, 1, 1);
		enemy.Activate();
		ship.Activate();
		EngineLoop.RunFor(3);
		// The ship does not move while the enemy is alongside.
		Assert.Equal(Vector3.zero, ship.Transform.position);
		enemy.Die();
		EngineLoop.RunFor(4);
		var stop = ship.Transform.position.z;
		// The wall's near face is at 3.5 (centre 4, depth 1); about 2 short of it gives the
		// expected range.
		Assert.InRange(stop, 1.4f, 2.6f);
		EngineLoop.RunFor(3);
		Assert.Equal(stop, ship.Transform.position.z, 2);
	}

	[Fact]
	public void OccupierSailsThroughBoundsThatTurnOtherShipsAside()
	{
		// Two bounds boxes of the default size sit at z 3: one in the occupier's path at x 0, the
		// other in the shun's path at x 6.
		foreach (var x in new[] { 0, 6 })
		{
			var bounds = new GameObject("bounds", typeof(BoxCollider), typeof(PartObject));
			bounds.tag = "bounds";
			bounds.transform.position = new Vector3(x, 0, 3);
		}
		var occupier = new ShipOccupation(Model(Vector3.zero), new ShipOccupation.ShipOccupationData
		{
			engineData = Motor(1), steerData = new SteerOccupation.SteerOccupationData(), healthData = Hp(100), capturerData = Capturer(), fireData = Burn(),
			capitanData = new CapitanOccupation.CapitanOccupationData { distanceStopEngine = 0.8f, parts = new List<string> { "colony" }, viewData = new ViewRayArea.ViewRayAreaData { layerMask = -1, intervalCast = 0.1f } },
		}, Side.First);
		var shun = Shun(new Vector3(6, 0, 0), Side.First);
		occupier.Activate();
		shun.Activate();
		EngineLoop.RunFor(6);
		Assert.True(occupier.Transform.position.z > 4, occupier.Transform.position.ToString());
		// The occupier passes straight through and keeps x at 0, while the shun at x 6 must be
		// pushed more than 0.3 aside.
		Assert.Equal(0, occupier.Transform.position.x, 2);
		Assert.True(Mathf.Abs(shun.Transform.position.x - 6) > 0.3f, shun.Transform.position.ToString());
	}

	[Fact]
	public void KamikazeShotDownStillBlowsUp()
	{
		var kamikaze = Kamikaze(Vector3.zero);
		var near = Shun(new Vector3(1.5f, 0, 0), Side.Second, 0);
		near.Activate();
		kamikaze.Activate();
		EngineLoop.RunFor(1.2f);
		// 40 exceeds the kamikaze's 30 health, and the bomb still takes 50 from the ship 1.5 away,
		// inside radius 2.
		kamikaze.Transform.GetComponentInChildren<ReceiveImpact>().onImpact(new ReceiveImpact.ImpactData { mass = 40 });
		EngineLoop.RunFor(0.3f);
		Assert.Equal(50, near.HealthAmount);
	}

	[Fact]
	public void ShoreCannonTurnsToAShipInRangeShootsItAndFallsSilentWhenDestroyed()
	{
		var root = new GameObject("shore", typeof(Animator), typeof(ColonyCannonRenderSettings));
		Child(root, "sprite", Vector3.zero, typeof(SpriteRenderer));
		var rs = root.GetComponent<ColonyCannonRenderSettings>();
		(rs.destroy, rs.baseCannonSettings) = (Fx(root), Gun(root, true));
		Child(root, "hull", Vector3.zero, typeof(BoxCollider), typeof(PartObject), typeof(ReceiveImpact));
		var guns = Guns(new ShipCannon.ShipCannonData());
		// Reuses the enemy list and cannon data from Guns. Aiming is on at 180° per second with 2°
		// accuracy. The sphere view of radius 6 reaches the ship at (4, 0, 2), about 4.5 away.
		var cannon = new ColonyCannon(1, root, new ColonyCannon.ColonyCannonData
		{
			id = "shore", health = Hp(40), enemy = guns.enemy, cannonData = guns.cannonData, viewCommanderData = new ViewSphereArea.ViewSphereZoneData { radius = 6 },
			crewData = new CrewCannon.CrewData { timeReload = 1, aimingEnable = true, degreeRotatatePerSecond = 180, accuracyAimingDegree = 2 },
		}, Side.Second, 1);
		var ship = Shun(new Vector3(4, 0, 2), Side.First, 0);
		ship.Activate();
		cannon.Activate(Side.Second);
		EngineLoop.RunFor(1.2f);
		// The gun must face the ship within 3°.
		Assert.InRange(Vector3.Angle(rs.baseCannonSettings.transform.forward, new Vector3(4, 0, 2)), 0, 3);
		// One ball of about 20 has landed.
		Assert.InRange(ship.HealthAmount, 78, 82);
		// Taken out of play while reloading, the cannon reloads and fires again once back.
		cannon.Deactivate();
		cannon.Activate(Side.Second);
		EngineLoop.RunFor(1.2f);
		// The cannon reloads after reactivation, and a second ball of about 20 lands.
		Assert.InRange(ship.HealthAmount, 56, 64);
		// 50 exceeds the cannon's 40 health. The cannon leaves ObjectCollect at once, and its root
		// is switched off after about a second.
		root.GetComponentInChildren<ReceiveImpact>().onImpact(new ReceiveImpact.ImpactData { mass = 50 });
		Assert.Null(ObjectCollect.Get(x => x == cannon));
		EngineLoop.RunFor(1.1f);
		Assert.False(root.activeSelf);
		var health = ship.HealthAmount;
		EngineLoop.RunFor(2);
		Assert.Equal(health, ship.HealthAmount);
	}

	/// <summary>
	/// Compares positions to within 0.001 units.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);

	/// <summary>
	/// The input module reads mousePosition from this component, so setting at moves the pointer.
	/// </summary>
	class Pointer : BaseInput { public Vector2 at; public override Vector2 mousePosition => at; }

	[Fact]
	public void BattleCameraPansWithTheDragAndMovesOnlyInsideItsArea()
	{
		var cam = Camera.main;
		cam.orthographic = true;
		var start = new GameObject("CameraStart(S)").transform;
		(start.position, start.rotation) = (new Vector3(0, 10, 0), Quaternion.Euler(90, 0, 0));
		// The area box is centred at the origin, so the camera may move only between -5 and 5 on x
		// and between -15 and 15 on y.
		new GameObject("AreaForCamera(S)", typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(10, 30, 10);
		var cover = new GameObject("MouseCover(S)", typeof(EventTrigger)).GetComponent<EventTrigger>();
		var system = new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule), typeof(Pointer)).GetComponent<EventSystem>();
		var pointer = system.GetComponent<Pointer>();
		var view = new CameraStreamBattleController(new CameraGodView(new CameraGodViewSettings { hightY = 10 }));
		int drags = 0;
		view.onDragDelta += () => drags++;
		void Drag(float dx)
		{
			pointer.at = new Vector2(640, 360);
			cover.OnBeginDrag(new PointerEventData(system));
			pointer.at += new Vector2(dx, 0);
			cover.OnDrag(new PointerEventData(system));
		}
		Drag(-144);
		// A drag of -144 pixels moves the camera +2 on x.
		Near(new Vector3(2, 10, 0), cam.transform.position);
		Assert.Equal(1, drags);
		Drag(-288);
		// The second drag of -288 would take x to 6, outside the area, so the camera stays at 2.
		Near(new Vector3(2, 10, 0), cam.transform.position);
		view.godView.Shake(1, (Vector3.forward + Vector3.right) * 0.1f, 10, 90, false, false);
		EngineLoop.RunFor(0.5f);
		// The shake offset of 0.1 on both x and z gives about 0.141, inside 0.15, and it is gone
		// by 1.1 s.
		Assert.InRange(Vector3.Distance(new Vector3(2, 10, 0), cam.transform.position), 0.001f, 0.15f);
		EngineLoop.RunFor(0.6f);
		Near(new Vector3(2, 10, 0), cam.transform.position);
		view.godView.MoveTo(cam.transform.position + Vector3.up * 3, 2);
		EngineLoop.RunFor(1);
		// Halfway through the 2 s move, y lies between 10 and 13.
		Assert.InRange(cam.transform.position.y, 10.5f, 12.9f);
		EngineLoop.RunFor(1.1f);
		Near(new Vector3(2, 13, 0), cam.transform.position);
		view.godView.MoveTo(new Vector3(8, 10, 0), 0.5f);
		EngineLoop.RunFor(0.6f);
		// x 8 is outside the area, so the move is ignored.
		Near(new Vector3(2, 13, 0), cam.transform.position);
	}

	/// <summary>
	/// Yields once per frame until done holds; the tutorial tests use it as a tip's validation.
	/// </summary>
	static IEnumerator Until(Func<bool> done)
	{
		while (!done())
			yield return null;
	}

	static List<string> Shown(GameObject tutorial) =>
		tutorial.GetComponentsInChildren<TutorialTipSettings>().Where(x => x.gameObject.activeSelf).Select(x => x.key).ToList();

	/// <summary>
	/// The three tips start inactive in the prefab. The copy the render creates is found by the
	/// "(Clone)" suffix Unity adds to instantiated objects.
	/// </summary>
	static FightTutorialRender Tutorial(out GameObject shown)
	{
		new GameObject("CanvasUnscale", typeof(RectTransform), typeof(Canvas));
		var prefab = new GameObject("tutorial", typeof(RectTransform), typeof(FightTutorialRenderSettings));
		foreach (var key in new[] { "1", "2", "3" })
		{
			var tip = Child(prefab, "tip" + key, Vector3.zero, typeof(Animator), typeof(TutorialTipSettings));
			tip.GetComponent<TutorialTipSettings>().key = key;
			tip.SetActive(false);
			prefab.GetComponent<FightTutorialRenderSettings>().tips.Add(tip.GetComponent<TutorialTipSettings>());
		}
		var render = new FightTutorialRender(prefab);
		shown = GameObject.Find("tutorial(Clone)");
		return render;
	}

	[Fact]
	public void TutorialShowsEachStageHintUntilItIsDoneAndClosesItBeforeTheNext()
	{
		var trainer = new TutorialTrainer(Tutorial(out var tutorial));
		bool built = false, taken = false;
		var done = new List<string>();
		trainer.tasks.Enqueue(new TutorialTrainer.Tip { key = "1", validation = Until(() => built), onFinish = () => done.Add("1") });
		trainer.tasks.Enqueue(new TutorialTrainer.Tip { key = "2", validation = Until(() => true), onFinish = () => done.Add("2") });
		trainer.tasks.Enqueue(new TutorialTrainer.Tip { key = "3", preprocess = trainer.Timer(1), validation = Until(() => taken), onFinish = () => done.Add("3") });
		trainer.Start();
		EngineLoop.RunFor(0.5f);
		Assert.Equal(new[] { "1" }, Shown(tutorial));
		built = true;
		EngineLoop.RunFor(0.2f);
		Assert.Equal(new[] { "1" }, done);
		// GetComponentsInChildren skips inactive objects, so only the shown tip's animator is
		// found.
		var closing = tutorial.GetComponentsInChildren<Animator>().Single();
		Assert.True(closing.GetBool("Close"));
		EngineLoop.RunFor(2.5f);
		Assert.True(closing == null);
		// Tip 2 validates at once, so it finishes and closes without ever being left shown.
		Assert.Equal(new[] { "1", "2" }, done);
		Assert.Empty(Shown(tutorial));
		EngineLoop.RunFor(1.2f);
		// Timer(1) holds tip 3 back for about a second before it is shown.
		Assert.Equal(new[] { "3" }, Shown(tutorial));
		taken = true;
		EngineLoop.RunFor(2.5f);
		Assert.Equal(new[] { "1", "2", "3" }, done);
		Assert.Empty(Shown(tutorial));
		trainer.Destroy();
	}

	[Fact]
	public void TutorialStepOpenedWhenTheLastClosesIsClosedByTheNextStep()
	{
		var render = Tutorial(out var tutorial);
		render.CreateTip("1");
		render.DestroyTip(() => render.CreateTip("2"));
		EngineLoop.RunFor(2.1f);
		Assert.Equal(new[] { "2" }, Shown(tutorial));
		render.DestroyTip(() => render.CreateTip("3"));
		// Tip 2 stays visible while it closes; tip 3 appears only after the close has finished.
		Assert.Equal(new[] { "2" }, Shown(tutorial));
		EngineLoop.RunFor(2.1f);
		Assert.Equal(new[] { "3" }, Shown(tutorial));
	}
}
