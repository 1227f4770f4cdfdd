/*
 * Tests how ship stats grow with unit ranks, how parts and gold move between the player and a
 * local game server, and how the island base builds, upgrades and gets captured inside a stepped
 * engine loop. Small builders make ship data, unit ranks, a base model with numbered building
 * places and the upgrade screen prefabs. The tests then drive clicks, button presses and simulated
 * time, and check the resulting texts, visibility and server state. Server-backed tests start
 * LocalServer, create a profile through Send, and read or edit that profile directly through
 * GameServer.PlayerController.Profiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Baza;
using Battleships.Bombs;
using Battleships.Camera;
using Battleships.Cannons;
using Battleships.Disasters;
using Battleships.Modes;
using Battleships.Ships;
using Battleships.UpgraderShips;
using CommanderData;
using EffectSystem;
using Gamemaker.Misc;
using GameStates;
using Helpers;
using UISystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using BazaModel = Battleships.Baza.Baza;
using Button = UnityEngine.UI.Button;
using Object = UnityEngine.Object;

/// <summary>
/// Every test here shares static state: the engine loop, objects found in the scene, and the local
/// server's profiles. The xUnit collection keeps these tests from running in parallel with each
/// other or with other tests in the same collection.
/// </summary>
[Collection("Engine")]
public class BaseTests
{
	/// <summary>
	/// Builds a unit whose five slots carry only the given current ranks, in the order speed,
	/// rotate, attack, defence, capture. The tests pair each ship kind with its own id.
	/// </summary>
	static GroupUnitInfo.Unit Unit(string id, int speed, int rotate, int attack, int defence, int capture)
	{
		GroupUnitInfo.Slot S(int rank) => new GroupUnitInfo.Slot { currentRank = rank };
		return new GroupUnitInfo.Unit { id = id, speed = S(speed), rotate = S(rotate), attackSide = S(attack), defence = S(defence), capture = S(capture) };
	}

	/// <summary>
	/// The base values make the results easy to read: speed 1 becomes 1.12 (+12%) and a turn rate
	/// of 90 becomes 99 (+10%).
	/// </summary>
	static Engine.EngineData EngineData() => new Engine.EngineData { speedMove = 1, speedRotate = 90 };
	/// <summary>
	/// Starting and maximum health are equal, so a defence rank shows as both fields rising
	/// together, for example 100 to 118 at rank 1.
	/// </summary>
	static Health.HealthData HealthData(float amount) => new Health.HealthData { startAmount = amount, maxAmount = amount };
	/// <summary>
	/// Capture damage and cannonball mass start at 100, so rank 1 reads as 118 and rank 2 as 137 in
	/// the assertions.
	/// </summary>
	static CapturerColony.CapturerColonyData Capturer() => new CapturerColony.CapturerColonyData { disasterData = new Disaster.DisasterData { damage = 100 } };
	static Cannon.CannonData Cannonballs() => new Cannon.CannonData { sourceCannonball = new SourceCannonball.SourceCannonballData { cannonballData = new Cannonball.CannonballData { mass = 100 } } };

	[Fact]
	public void CustomizeAddsSpeedAndTurningAndCompoundsTheOtherStatsByRank()
	{
		var shun = new Ship.ShipData { engineData = EngineData(), healthData = HealthData(100), capturerData = Capturer(), cannonData = new ShipCannon.ShipCannonData { cannonData = Cannonballs() } };
		// Speed rank 2 adds 0.12 to a base of 1, and kamikaze's speed rank 1 gives 1.06. Attack,
		// defence and capture follow one rank table: from 100, rank 1 gives 118 and rank 2 gives
		// 137.
		UpgraderShip.Instance.Customize(shun, Unit("Shun", 2, 1, 1, 2, 1));
		Assert.Equal(1.12f, shun.engineData.speedMove, 4);
		Assert.Equal((99f, 118f, 137f, 137f, 118f), (shun.engineData.speedRotate, shun.cannonData.cannonData.sourceCannonball.cannonballData.mass,
			shun.healthData.maxAmount, shun.healthData.startAmount, shun.capturerData.disasterData.damage));

		// A plain ShipData gets a unit of another kind and then no unit at all. Its base speed and
		// health stay unchanged, and the null unit does not throw.
		var other = new Ship.ShipData { engineData = EngineData(), healthData = HealthData(100) };
		UpgraderShip.Instance.Customize(other, Unit("kamikaze", 2, 1, 1, 2, 1));
		UpgraderShip.Instance.Customize(other, null);
		Assert.Equal((1f, 100f), (other.engineData.speedMove, other.healthData.maxAmount));
	}

	[Fact]
	public void EachShipKindTakesItsRanksOnItsOwnStatsAndDefenceReplacesHealth()
	{
		// Each block below gives one ship kind a unit with its own id and checks which of its
		// fields follow which slot.
		var up = UpgraderShip.Instance;
		var kamikaze = new ShipKamikaze.ShipKamikazeData { engineData = EngineData(), healthData = HealthData(100), bombData = new Bomb.BombData { mass = 100 } };
		up.Customize(kamikaze, Unit("kamikaze", 1, 1, 2, 1, 0));
		// On a kamikaze, attack rank 2 goes to the bomb's mass (100 to 137) and defence rank 1
		// goes to health (118).
		Assert.Equal((1.06f, 99f, 137f, 118f, 118f), (kamikaze.engineData.speedMove, kamikaze.engineData.speedRotate, kamikaze.bombData.mass, kamikaze.healthData.maxAmount, kamikaze.healthData.startAmount));

		var linkor = new ShipLinkor.ShipLinkorData { engineData = EngineData(), healthData = HealthData(100), capturerData = Capturer(),
			towerData = new LinkorTower.LinkorTowerData { cannonData = Cannonballs(), crewTowerData = new CrewTower.CrewData { degreeRotatatePerSecond = 10 } } };
		// On a linkor, rotate rank 3 leaves the hull's turn rate at 90 and raises the tower crew's
		// rotation from 10 to 11.5. Defence 0 keeps health at 100, and capture 2 gives 137.
		up.Customize(linkor, Unit("linkor", 0, 3, 1, 0, 2));
		Assert.Equal((90f, 11.5f, 118f, 100f, 137f), (linkor.engineData.speedRotate, linkor.towerData.crewTowerData.degreeRotatatePerSecond,
			linkor.towerData.cannonData.sourceCannonball.cannonballData.mass, linkor.healthData.maxAmount, linkor.capturerData.disasterData.damage));

		var pyro = new ShipPyro.ShipPyroData { engineData = EngineData(), healthData = HealthData(100), capturerData = Capturer(),
			cannonData = new ShipFiregun.ShipFiregunData { cannonData = new Cannon.CannonData { sourceFlame = new SourceFlame.SourceFlameData { flameData = new Flame.FlameData { damage = 100 } } } } };
		// Pyro's attack rank goes to the flame damage, since it has no cannonball mass. With
		// capture 0, its capture damage stays at 100.
		up.Customize(pyro, Unit("pyro", 0, 0, 1, 1, 0));
		Assert.Equal((118f, 118f, 100f), (pyro.cannonData.cannonData.sourceFlame.flameData.damage, pyro.healthData.startAmount, pyro.capturerData.disasterData.damage));

		var remtok = new ShipRemtokSmall.ShipRemtokSmallData { engineData = EngineData(), healthData = HealthData(100), repairData = new Repairer.RepairData { amount = 100 } };
		// The repair ship's attack rank raises its repair amount: rank 2 turns 100 into 137.
		up.Customize(remtok, Unit("remtoksmall", 0, 0, 2, 1, 0));
		Assert.Equal((137f, 118f), (remtok.repairData.amount, remtok.healthData.maxAmount));

		var occupier = new ShipOccupation.ShipOccupationData { engineData = EngineData(), healthData = HealthData(100), capturerData = Capturer() };
		// On the occupier, capture rank 1 sets capture damage to 118. Its attack rank of 5 shows
		// in none of the checked fields.
		up.Customize(occupier, Unit("occupier", 0, 0, 5, 1, 1));
		Assert.Equal((118f, 118f), (occupier.capturerData.disasterData.damage, occupier.healthData.maxAmount));

		// DeltaValue takes a unit id, a slot name, a rank and a base value. Defence rank 7 on 1000
		// gives 2418, attack rank 5 on 2 gives 2, and the slot name "hull" gives 0.
		Assert.Equal(2418f, up.DeltaValue("frig", "defence", 7, 1000));
		Assert.Equal(2f, up.DeltaValue("frig", "attack", 5, 2));
		Assert.Equal(0f, up.DeltaValue("frig", "hull", 5, 100));
	}

	/// <summary>
	/// Runs a request and pumps the local server until either its ok or its error callback fires.
	/// When the error path ran, the reply is default(T) and the message comes back through error.
	/// The test fails if Pump returns false.
	/// </summary>
	static T Send<T>(Request<T> request, out string error)
	{
		T reply = default(T);
		string fail = null;
		bool done = false;
		request.OnOk(x => { reply = x; done = true; }).OnError(x => { fail = x; done = true; }).Run();
		Assert.True(LocalServer.Pump(() => done));
		error = fail;
		return reply;
	}

	/// <summary>
	/// Loading a profile with an empty id yields a fresh profile, whose ID the tests then reuse.
	/// </summary>
	static CommanderInfo NewProfile(Battleships.ServerAPI.ServerAPI server) => Send(server.LoadPlayerProfile2(""), out _);

	[Fact]
	public void UsingAndInstallingPartsTakeGoldAndGiveItBackWhenTheServerRefusesOrFails()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		var server = new Battleships.ServerAPI.ServerAPI(LocalServer.Url);
		string id = NewProfile(server).ID;
		// The server's own copy of the profile. The test edits it directly to hand out parts and,
		// later, to cut the gold.
		var onServer = GameServer.PlayerController.Profiles[id];
		// Attack gets 3 parts and every other part gets 2, so the counts show whether a use was
		// accepted or refused.
		foreach (var part in onServer.PartsShip)
			part.Count = part.ID == "attack" ? 3 : 2;
		// Reloaded so that the local copy carries the part counts just set on the server.
		var me = Send(server.LoadPlayerProfile2(id), out _);
		var utils = PartShipUtils.Instance;
		var unit = me.Fleet.units.Units.First(x => x.id == "shun");

		// The lobby's onUsePart: the part goes in locally, and comes back out if the server says no.
		void Use(string user, string tag)
		{
			var part = me.PartsShip.First(x => x.ID == tag);
			Assert.True(utils.SetupPart(part, unit));
			// A false reply, such as the one for the unknown user "nobody", undoes the local setup
			// so the local count matches the server again.
			if (!Send(server.UsePartShip(user, "shun", tag), out _))
				utils.UnsetupPart(part, unit);
		}
		// The lobby's onSetupPart: the rank goes up and the gold is taken at once, and given back on false or an error.
		void Install(string user, string tag)
		{
			// The cost is read before UpRank, and that same amount is later taken and given back.
			int cost = utils.CostSetupPart(tag);
			// An install does not start when gold is short or UpRank reports no rank gained.
			Assert.True(me.MoneyPoint >= cost && utils.UpRank(unit, tag) > 0);
			me.MoneyPoint -= cost;
			if (!Send(server.InstallPartShip(user, "shun", tag), out _))
				me.MoneyPoint += cost;
		}

		Use(id, "attack");
		Use("nobody", "attack");
		// After one accepted and one refused attack use, the unit holds one attack detail and the
		// local attack count is 2, not 1.
		Assert.Equal((1, 2), (unit.attackSide.countDetails, me.PartsShip.First(x => x.ID == "attack").Count));
		Use(id, "attack");
		Use(id, "defence");
		Use(id, "defence");
		Use(id, "captured");
		Use(id, "captured");
		var shunOnServer = onServer.Fleet.units.Units.First(x => x.id == "shun");
		// The server saw two accepted uses of each part, so its attack count went from 3 to 1.
		Assert.Equal((2, 2, 2, 1), (shunOnServer.attackSide.countDetails, shunOnServer.defence.countDetails, shunOnServer.capture.countDetails, onServer.PartsShip.First(x => x.ID == "attack").Count));

		Install(id, "attack");
		// After paying for the attack rank, both copies hold 800 gold and both units show attack
		// rank 1.
		Assert.Equal((800, 800, 1, 1), (me.MoneyPoint, onServer.MoneyPoint, unit.attackSide.currentRank, shunOnServer.attackSide.currentRank));
		Install("nobody", "defence");
		// The refused install for "nobody" gives the cost back, so local gold stays at 800.
		Assert.Equal(800, me.MoneyPoint);
		// With the server's gold cut to 100, the server refuses the capture install. Local gold is
		// restored to 800, the server keeps its 100, and the server's capture rank stays 0.
		onServer.MoneyPoint = 100;
		Install(id, "captured");
		Assert.Equal((800, 100, 0), (me.MoneyPoint, onServer.MoneyPoint, shunOnServer.capture.currentRank));
	}

	[Fact]
	public void AnUpgradedSlotRestartsTheWinStreakThatRaisesTheEnemysRanks()
	{
		EngineLoop.Reset();
		// PlayerPrefs are cleared so that wins saved by earlier runs do not count toward the
		// streak.
		PlayerPrefs.DeleteAll();
		var circle = CircleComplexyManager.My;
		// Three saved wins build a streak, and upgrading one of the player's slots then restarts
		// it.
		for (int i = 0; i < 3; i++)
			circle.SaveWin();
		circle.UpgradeSlot("attack", "Shun");
		var enemy = new List<GroupUnitInfo.Unit> { Unit("shun", 0, 0, 5, 5, 0) };
		circle.UpgradeUnits(enemy);
		// After the restart, the enemy unit's attack and defence, both 5 going in, come out as 3
		// and 7.
		Assert.Equal((3, 7), (enemy[0].attackSide.currentRank, enemy[0].defence.currentRank));
	}

	// ---- The base: a model with building places 1..n along x and a cannon place 9, and the upgrade screens ----

	static GameObject Go(string name, Transform parent, params Type[] types)
	{
		// The parent is set after creation. A null parent leaves the object at the scene root.
		var go = new GameObject(name, types);
		go.transform.SetParent(parent);
		return go;
	}

	static T Ui<T>(string name, Transform parent) where T : Component => Go(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

	static TextExtended Text(string name, Transform parent, string format = "")
	{
		// Text can start with a format string that the screen code fills. For example, "{0} {1}
		// {2}" becomes "Health 50 0".
		var text = Ui<TextExtended>(name, parent);
		text.text = format;
		return text;
	}

	static EffectCompoundSettings Fx(GameObject go)
	{
		// Every effect array is set empty, so the effect has nothing to play and no array is null.
		var fx = go.AddComponent<EffectCompoundSettings>();
		fx.simpleData = new EffectSimpleSettings[0];
		fx.particleData = new EffectParticleSettings[0];
		fx.audioData = new EffectAudioSettings[0];
		fx.animsData = new EffectAnimationSettings[0];
		fx.animatorData = new EffectAnimatorSettings[0];
		return fx;
	}

	/// <summary>
	/// Building places lie on the x axis two units apart, so place 3 is at x = 6. Cannon place 9
	/// sits off the axis at z = 3, so Click and the raid landings can tell places apart by
	/// position.
	/// </summary>
	static Vector3 Place(int num) => num == 9 ? new Vector3(0, 0, 3) : new Vector3(2 * num, 0, 0);

	static GameObject Model(Transform parent, int places)
	{
		var model = Go("Baza", parent);
		// The Buildings object holds the sprite table keyed by building id, and the
		// ReceiveDisaster component that raids land on.
		var buildings = Go("Buildings", model.transform, typeof(CollectionBuildingSpriteSettings), typeof(ReceiveDisaster));
		buildings.GetComponent<CollectionBuildingSpriteSettings>().sprites = new[] { "building1", "building2" }
			.Select(x => new BuildingSpriteSetting { nameKey = x, spriteIso = new Sprite { name = x } }).ToList();
		// One soldier object, with an empty effect and a sprite, is the disaster soldier model for
		// both sides at every place.
		var soldier = Go("Soldier", parent);
		Fx(soldier);
		Go("Sprite", soldier.transform, typeof(SpriteRenderer));
		for (int i = 1; i <= places; i++)
		{
			// Each root gets numKey i and kind "building", with normal, preview and ruins children
			// set on its render settings.
			var place = Go("BuildingRoot" + i, buildings.transform, typeof(BuildingRenderSettings), typeof(PlaceForBuilding));
			place.transform.position = Place(i);
			place.GetComponent<PlaceForBuilding>().numKey = i;
			place.GetComponent<PlaceForBuilding>().kindPlace = "building";
			var settings = place.GetComponent<BuildingRenderSettings>();
			settings.normalBuildingModel = Go("Normal", place.transform, typeof(SpriteRenderer));
			settings.previewBuildingModel = Go("Preview", place.transform, typeof(SpriteRenderer));
			settings.destructionBuilding = Fx(Go("Ruins", place.transform));
			settings.modelDesaterSoldierSide1 = settings.modelDesaterSoldierSide2 = soldier;
		}
		// The cannon place carries both the colony and the base cannon render settings, and the
		// colony settings point at the base ones.
		var cannon = Go("Cannon", model.transform, typeof(PlaceForBuilding), typeof(ColonyCannonRenderSettings), typeof(CannonRenderSettings));
		cannon.transform.position = Place(9);
		cannon.GetComponent<PlaceForBuilding>().numKey = 9;
		cannon.GetComponent<PlaceForBuilding>().kindPlace = "cannon";
		Go("Sprite", cannon.transform, typeof(SpriteRenderer));
		var render = cannon.GetComponent<ColonyCannonRenderSettings>();
		// These materials have names only, so the tests can tell the preview look from the default
		// one by material name.
		render.previewMat = new Material((Shader)null) { name = "preview" };
		render.defultMat = new Material((Shader)null) { name = "default" };
		render.baseCannonSettings = cannon.GetComponent<CannonRenderSettings>();
		// The only cannon model has id "cannon1", which matches the cannon in BazaData and the
		// upgrade list.
		render.baseCannonSettings.cannonModels.Add(new CannonRenderSettings.CannonModelData { id = "cannon1", go = Go("cannon1", cannon.transform) });
		return model;
	}

	static Building.BuildingData BuildingData(string id) => new Building.BuildingData { id = id, healthData = HealthData(50) };

	/// <summary>
	/// Two building levels and one cannon. Buildings have 50 health, the colony regenerates 30 per
	/// second, and the disaster soldier moves at 0.5.
	/// </summary>
	static BazaModel.BazaData BazaData() => new BazaModel.BazaData
	{
		nameCannonObject = "Cannon",
		sourcePeopleData = new Battleships.People.SourcePeople.SourcePeopleData(),
		colonyHealthData = new ColonyHealth.ColonyHealthData
		{
			regenData = new RegeneratorHealth.RegeneratorHealthData { regenerationAmountPerSecond = 30 },
			desasterSoldierData = new DisasterSoldier.DisasterSoldierData { speedMove = 0.5f },
			buildingsData = new List<Building.BuildingData> { BuildingData("building1"), BuildingData("building2") }
		},
		cannonsData = new List<ColonyCannon.ColonyCannonData> { new ColonyCannon.ColonyCannonData { id = "cannon1", health = HealthData(100) } }
	};

	/// <summary>
	/// Each upgrade costs 30 to boost and reports one "Health" parameter with the given amount.
	/// prev and next chain the levels by id, and an empty next marks the top.
	/// </summary>
	static UpgradeInfoData Upgrade(string id, string prev, string next, int seconds, int exp, float amount) => new UpgradeInfoData
	{
		id = id, nameKey = "Name." + id, prevID = prev, nextID = next, timeSec = seconds, requiredExp = exp, costBoost = 30,
		info = new[] { new UpgradeInfoData.ParameterUpgradeData { nameKey = "Health", amount = amount } }
	};

	/// <summary>
	/// building1 takes 60 s and needs no experience, and it leads to building2, which takes 600 s,
	/// needs 100 experience and is the top. cannon1 takes 3700 s.
	/// </summary>
	static BazaUpgrade.BazaUpgradeData UpgradeData() => new BazaUpgrade.BazaUpgradeData
	{
		nameCannonRoot = "Cannon",
		nameBuildingRoot = "BuildingRoot",
		settingsCamera = new CameraGodViewSettings(),
		upgrades = new List<UpgradeInfoData>
		{
			Upgrade("building1", "", "building2", 60, 0, 50), Upgrade("building2", "building1", "", 600, 100, 80), Upgrade("cannon1", "", "", 3700, 0, 20)
		}
	};

	// The scene's canvas and camera objects, and a holder that keeps prefabs out of the scene as assets are.
	static Transform Scene()
	{
		EngineLoop.Reset();
		Go("Canvas", null, typeof(RectTransform), typeof(Canvas));
		Go("Camera", null, typeof(UnityEngine.Camera));
		Go("CameraStart(S)", null);
		Go("AreaForCamera(S)", null, typeof(BoxCollider));
		// The holder is inactive, and FindObjectOfType skips inactive objects, so Shown and Click
		// only find the copies that the screens instantiate.
		var prefabs = Go("Prefabs", null);
		prefabs.SetActive(false);
		return prefabs.transform;
	}

	static GameObject UpgradeScreens(Transform parent, Transform prefabs, int places)
	{
		var root = Go("BazaUpgrade", parent, typeof(RectTransform), typeof(BazaUpgradeRenderSettings));
		var r = root.GetComponent<BazaUpgradeRenderSettings>();
		r.rootScreen = Go("Screens", prefabs, typeof(RectTransform));
		// The slot template carries the EventTrigger that Click later finds, one copy per place.
		r.modeSlotBuilding = Go("Slot", root.transform, typeof(Animator), typeof(EventTrigger));
		r.modelBaza = Model(root.transform, places);
		r.screenSelectPlace = Go("Select", prefabs, typeof(RectTransform));
		r.screenCannotBuild = Go("CannotBuild", prefabs, typeof(RectTransform));
		r.shopButton = Go("Shop", prefabs, typeof(RectTransform));
		r.adsButton = Go("Ads", prefabs, typeof(RectTransform), typeof(Button));
		var locked = Ui<Battleships.User.ItemUnlock.LockedTimeItemSettings>("Lock", r.adsButton.transform);
		locked.loading = Text("Loading", locked.transform);
		locked.timeHours = Text("Hours", locked.transform);
		locked.timeMinutes = Text("Minutes", locked.transform);

		var info = Ui<UpgradeInfoSettngs>("Info", prefabs);
		var t = info.transform;
		info.name = Text("Name", t);
		info.preview = Ui<Image>("Preview", t);
		info.parameters = new List<TextExtended> { Text("P0", t, "{0} {1} {2}"), Text("P1", t) };
		info.timeTotal = Text("Total", t, "{0}:{1}:{2}");
		info.timeLeft = Text("Left", t, "{0}:{1}:{2}");
		info.timeLeftMinSec = Text("LeftMinSec", t, "{0}:{1}");
		info.timeLeftSec = Text("LeftSec", t);
		// The minute-second and seconds-only countdowns start hidden. Which of the three countdown
		// texts shows depends on the time left.
		info.timeLeftMinSec.gameObject.SetActive(false);
		info.timeLeftSec.gameObject.SetActive(false);
		// The build and boost buttons sit inside holder objects because Visible checks the
		// holder's active state, not the button's own.
		info.buttonBuild = Ui<Button>("Build", Go("BuildButton", t).transform);
		info.buttonBoostBuild = Ui<Button>("Boost", Go("BoostButton", t).transform);
		info.costBoost = Text("Cost", t);
		info.lockUpgrade = Go("Locked", t);
		info.lockAmount = Text("LockAmount", t);
		info.makeBuild = Go("Making", t);
		info.progressBuild = Ui<ProgressBarBinding>("Progress", t);
		info.progressBuild.fill = Ui<Image>("Fill", info.progressBuild.transform);
		r.screenUpgradeInfo = info.gameObject;

		var complete = Ui<CompleteBuildSettings>("Complete", prefabs);
		complete.name = Text("Name", complete.transform);
		complete.parameters = new List<TextExtended> { Text("P0", complete.transform, "{0} {1} {2}") };
		complete.buttonOk = Ui<Button>("Ok", complete.transform);
		r.screenBuildComplete = complete.gameObject;
		return root;
	}

	/// <summary>
	/// Returns null when no active copy exists, which the tests use to check that a screen is
	/// closed.
	/// </summary>
	static T Shown<T>() where T : Component => Object.FindObjectOfType<T>();

	/// <summary>
	/// Finds the slot trigger placed a hundredth of a unit above the place's position and clicks it
	/// with null event data.
	/// </summary>
	static void Click(int place) => Object.FindObjectsOfType<EventTrigger>()
		.First(x => Vector3.Distance(x.transform.position, Place(place) + Vector3.up * .01f) < .001f).OnPointerClick(null);

	static bool Visible(Button button) => button.transform.parent.gameObject.activeSelf;

	/// <summary>
	/// Finds a building place's render settings by its numKey.
	/// </summary>
	static BuildingRenderSettings At(int place) => Object.FindObjectsOfType<BuildingRenderSettings>().First(x => x.GetComponent<PlaceForBuilding>().numKey == place);

	[Fact]
	public void APlaceOffersItsNextLevelLockedByExperienceOrNoneAtTheTop()
	{
		var prefabs = Scene();
		var root = UpgradeScreens(null, prefabs, 3);
		var spawn = new BazaSpawnData { buildingMode = true, baseSide = Side.First,
			buildingPlaces = new List<BuildingPlace> { new BuildingPlace { numePlace = 1, nameKey = "building1" }, new BuildingPlace { numePlace = 2, nameKey = "building2" } } };
		var baza = new BazaModel(root.GetComponent<BazaUpgradeRenderSettings>().modelBaza, BazaData(), spawn);
		// Experience 50 is below building2's 100, so that level shows as locked.
		var up = new BazaUpgrade(root, baza, UpgradeData(), new CommanderInfo { Experience = 50, Stats = new CommanderInfo.Statistics() });
		var selected = new List<string>();
		// onSelectPlace reports each pick as the place number followed by its kind.
		up.onSelectPlace += (place, kind) => selected.Add(place + kind);
		up.Activate();

		Click(3);
		var info = Shown<UpgradeInfoSettngs>();
		Assert.Equal("Name.building1", info.name.text);
		Assert.Equal("00:01:00", info.timeTotal.text);
		// The parameter line fills "{0} {1} {2}" with the name key, the new amount and the gain
		// over the level before. A new building1 shows 50 and 0, while building2 over building1
		// shows 80 and 30.
		Assert.Equal("Health 50 0", info.parameters[0].text);
		Assert.True(Visible(info.buttonBuild) && !info.parameters[1].gameObject.activeSelf);
		// The empty place shows a preview of the building on offer.
		var preview = At(3).previewBuildingModel;
		Assert.True(preview.activeSelf);
		Assert.Equal("building1", preview.GetComponent<SpriteRenderer>().sprite.name);

		Click(1);
		Assert.False(preview.activeSelf);
		Assert.Equal("Name.building2", info.name.text);
		Assert.Equal("Health 80 30", info.parameters[0].text);
		// Right after the pick, neither the build button nor the lock shows for place 1. The lock
		// appears only after the screen's refresh about a second later.
		Assert.False(Visible(info.buttonBuild) || info.lockUpgrade.activeSelf);
		Click(3);
		EngineLoop.RunFor(1.1f);
		Assert.True(Visible(info.buttonBuild) && !info.lockUpgrade.activeSelf);
		Click(1);
		EngineLoop.RunFor(1.1f);
		Assert.True(info.lockUpgrade.activeSelf);
		// The lock text shows the experience building2 needs: 100.
		Assert.Equal("100", info.lockAmount.text);

		Click(2);
		// Place 2 already holds the top level, so the info screen closes and CannotBuild opens
		// instead.
		Assert.False(info.gameObject.activeSelf);
		Assert.True(GameObject.Find("CannotBuild(Clone)").activeSelf);
		Assert.Equal(new[] { "3building", "1building", "3building", "1building", "2building" }, selected);
		up.Destroy();
	}

	[Fact]
	public void ACannonUpgradeCountsDownFromHoursToSecondsAndMountsTheCannon()
	{
		var prefabs = Scene();
		var root = UpgradeScreens(null, prefabs, 1);
		var baza = new BazaModel(root.GetComponent<BazaUpgradeRenderSettings>().modelBaza, BazaData(), new BazaSpawnData { buildingMode = true, baseSide = Side.First });
		var up = new BazaUpgrade(root, baza, UpgradeData(), new CommanderInfo { Stats = new CommanderInfo.Statistics() });
		var started = new List<string>();
		var finished = new List<string>();
		up.onUpgradeStart += (place, id) => started.Add(place + id);
		up.onUpgradeFinished += (place, id) => finished.Add(place + id);
		up.Activate();

		// Clicking the empty cannon place shows the cannon model with the preview material.
		Click(9);
		var cannon = Object.FindObjectsOfType<ColonyCannonRenderSettings>().Single();
		Assert.Equal("preview", cannon.GetComponentInChildren<SpriteRenderer>().material.name);
		Assert.True(cannon.baseCannonSettings.cannonModels[0].go.activeSelf);
		var info = Shown<UpgradeInfoSettngs>();
		info.buttonBuild.onClick.Invoke();
		Assert.Equal(new[] { "9cannon1" }, started);
		Assert.True(up.IsUpgrading && up.CurrentUpgradeState.timeLeft == 3700);
		EngineLoop.RunFor(1.1f);
		Assert.True(info.timeLeft.gameObject.activeSelf && !info.timeLeftMinSec.gameObject.activeSelf && info.makeBuild.activeSelf);
		// 3700 seconds are 1 h 1 min 40 s, so about a second in, the hour form reads 01:01:39 or
		// so. Only the prefix is checked.
		Assert.StartsWith("01:01:3", info.timeLeft.text);
		// At full time, the boost cost equals the data's costBoost of 30.
		Assert.Equal("30", info.costBoost.text);
		Assert.True(Visible(info.buttonBoostBuild) && !Visible(info.buttonBuild));

		up.Reset();
		// Restarts with 90 seconds left, as when a saved upgrade is resumed.
		up.RunUpgrade(new UpgradeState { id = "cannon1", place = 9, timeLeft = 90 });
		EngineLoop.RunFor(0.5f);
		Assert.True(info.timeLeftMinSec.gameObject.activeSelf && !info.timeLeft.gameObject.activeSelf);
		// Under an hour the minute-second form is used: 90 seconds show as 01:30 half a second in.
		Assert.Equal("01:30", info.timeLeftMinSec.text);
		// The boost cost shrinks with the time left: 30 at the start, but 1 with 90 of 3700
		// seconds left.
		Assert.Equal("1", info.costBoost.text);
		// The fill is the share done, 1 - 90/3700, about 0.976.
		Assert.Equal(1 - 90 / 3700f, info.progressBuild.fill.fillAmount, 2);
		EngineLoop.RunFor(40);
		// After 40.5 s about 49.5 s are left. That is under a minute, so the seconds-only text
		// shows.
		Assert.True(info.timeLeftSec.gameObject.activeSelf);
		Assert.Equal("1", info.costBoost.text);
		Assert.Empty(finished);

		// Now 92.5 s have passed, more than the 90 left, so the upgrade finishes.
		EngineLoop.RunFor(52);
		Assert.Equal(new[] { "9cannon1" }, finished);
		Assert.False(up.IsUpgrading);
		// Both the base's cannon list and its building places now record cannon1 on place 9.
		Assert.Equal("cannon1", baza.cannons.Single(x => x.NumPlace == 9).NameKey);
		Assert.Equal("cannon1", baza.BuildingPlaces.Single(x => x.numePlace == 9).nameKey);
		Assert.Equal("Name.cannon1", Shown<CompleteBuildSettings>().name.text);
		Assert.Equal("default", cannon.GetComponentInChildren<SpriteRenderer>().material.name);
		up.Destroy();
	}

	// The lobby's part of the base screen: the game with its server, player and store holding the base prefab, the bottom
	// menu and the page scroller; the state is entered and has loaded when it hands on to the lobby.
	static StateBazaUpgrade EnterBase(Transform prefabs, string id)
	{
		var game = new Game(Go("GameManager", null));
		game.Server = new Battleships.ServerAPI.ServerAPI(LocalServer.Url);
		game.User = new Battleships.Users.User();
		game.User.Info.Value = Send(game.Server.LoadPlayerProfile2(id), out _);
		game.Advertisement = new Assets.Scripts.AdmobWrapper();
		game.Store = Go("Store", null).AddComponent<Store>();
		game.Store.bazaData = BazaData();
		game.Store.bazaUpgradeData = UpgradeData();
		// The store's screen prefab is built under the inactive holder with two places, so the
		// state works on its own instantiated copy.
		game.Store.screens.Add(new Store.ScreenData { name = "BazaUpgrade", prefab = UpgradeScreens(prefabs, prefabs, 2) });
		var menu = Ui<DownmenuRenderSettings>("Downmenu", prefabs);
		menu.bazaUpgrade = Ui<Toggle>("Baza", menu.transform);
		var scroller = Ui<ScrollRect>("Scroller", prefabs);
		scroller.content = (RectTransform)Go("Content", scroller.transform, typeof(RectTransform)).transform;
		// Game.Notify is static, so each test that sets it clears it again in its finally block.
		Game.Notify = new NotifyController();
		bool loaded = false;
		var state = new StateBazaUpgrade(game, null, new DownmenuRender(menu.gameObject), new ScrollerScreens(scroller.gameObject, 1040), () => loaded = true);
		state.OnEnter();
		// OnEnter loads from the server, and the test pumps the server until the state's callback
		// marks the base as loaded.
		Assert.True(LocalServer.Pump(() => loaded));
		return state;
	}

	[Fact]
	public void TheBaseBuysAnUpgradeOnTheServerAndABoostFinishesIt()
	{
		var prefabs = Scene();
		LocalServer.Start();
		string id = NewProfile(new Battleships.ServerAPI.ServerAPI(LocalServer.Url)).ID;
		var onServer = GameServer.PlayerController.Profiles[id];
		// The tip tagged Tip.CompleteBuild is the one the tutorial shows when a build completes.
		var tip = Go("Tip", null).AddComponent<Battleships.Tip>();
		tip.tag = "Tip.CompleteBuild";
		var state = EnterBase(prefabs, id);
		try
		{
			// The new player's tutorial starts on the next frame, and each of its tips a frame after the step before.
			EngineLoop.RunFor(0.1f);
			Click(1);
			EngineLoop.RunFor(0.1f);
			var info = Shown<UpgradeInfoSettngs>();
			info.buttonBuild.onClick.Invoke();
			// Waits until the server has counted the started upgrade.
			Assert.True(LocalServer.Pump(() => onServer.Stats.BazaUpgradesStart == 1));
			var structure = onServer.Baza.Structures.Single();
			// The server stored one structure: place 1, upgrading to building1.
			Assert.Equal((1, "building1"), (structure.place, structure.upgrade.id));
			// The tutorial's boost tip comes 1.5 seconds into the build.
			EngineLoop.RunFor(1.6f);
			Assert.True(Visible(info.buttonBoostBuild) && info.makeBuild.activeSelf);
			Assert.Null(Shown<CompleteBuildSettings>());

			info.buttonBoostBuild.onClick.Invoke();
			Assert.True(LocalServer.Pump(() => Shown<CompleteBuildSettings>() != null));
			// The boost makes the server count a boost and a finish, set the structure's id to
			// building1 and clear its pending upgrade.
			Assert.Equal((1, 1, "building1"), (onServer.Stats.BazaUpgradesUseBoost, onServer.Stats.BazaUpgradesFinish, structure.id));
			Assert.Null(structure.upgrade);
			Assert.True(At(1).normalBuildingModel.activeSelf);
			Assert.Equal("Name.building1", Shown<CompleteBuildSettings>().name.text);
			// The new player's tutorial ends on the completed build's tip, which the next place picked hides.
			Assert.True(LocalServer.Pump(() => tip.gameObject.activeSelf));
			Shown<CompleteBuildSettings>().buttonOk.onClick.Invoke();
			Assert.Null(Shown<CompleteBuildSettings>());
			Assert.NotNull(GameObject.Find("Select(Clone)"));
			Click(2);
			Assert.False(tip.gameObject.activeSelf);
		}
		finally
		{
			// Leaving the state and clearing Game.Notify run even when an assertion fails, so
			// later tests in the collection do not inherit them.
			state.OnLeave();
			Game.Notify = null;
		}
	}

	[Fact]
	public void AnUpgradeSavedOnTheServerResumesItsCountdownWhenTheBaseOpens()
	{
		var prefabs = Scene();
		LocalServer.Start();
		var server = new Battleships.ServerAPI.ServerAPI(LocalServer.Url);
		string id = NewProfile(server).ID;
		bool bought = false;
		// Buys building1 on place 2 straight through the server, without the base screen.
		server.BuyUpgradeForBaza(id, "building1", 2, x => bought = true);
		Assert.True(LocalServer.Pump(() => bought));
		// The game was closed 50 of the 60 seconds that the server gives a build.
		GameServer.PlayerController.Profiles[id].Baza.Structures[0].upgrade.timeStart -= TimeSpan.FromSeconds(50);
		// Entering the base loads the saved upgrade and resumes its countdown.
		var state = EnterBase(prefabs, id);
		try
		{
			var info = Shown<UpgradeInfoSettngs>();
			// The info for the upgrading place opens at once, with the build button hidden.
			Assert.True(info.makeBuild.activeSelf && !Visible(info.buttonBuild));
			EngineLoop.RunFor(1.1f);
			Assert.True(info.timeLeftSec.gameObject.activeSelf);
			// About 51 of 60 seconds are done, so the fill is near 0.85.
			Assert.InRange(info.progressBuild.fill.fillAmount, 0.8f, 0.9f);
			Assert.True(At(2).previewBuildingModel.activeSelf && !At(2).normalBuildingModel.activeSelf);
			// The remaining nine or so seconds pass here.
			EngineLoop.RunFor(10);
			Assert.True(At(2).normalBuildingModel.activeSelf && !At(2).previewBuildingModel.activeSelf);
			Assert.Equal("Name.building1", Shown<CompleteBuildSettings>().name.text);
		}
		finally
		{
			state.OnLeave();
			Game.Notify = null;
		}
	}

	[Fact]
	public void ARaidCapturesTheNearestBuildingsRepairWinsThemBackAndLosingThemAllTurnsTheBase()
	{
		Scene();
		var model = Model(null, 3);
		// All three places hold building1, with 50 health each.
		var places = Enumerable.Range(1, 3).Select(i => new BuildingPlace { numePlace = i, nameKey = "building1" }).ToList();
		var baza = new BazaModel(model, BazaData(), new BazaSpawnData { baseSide = Side.First, buildingPlaces = places });
		// Buildings are found as objects whose render sits two levels below the model
		// (BuildingRoot under Buildings). They are ordered by place number so that Sides lines up
		// with places 1 to 3.
		var buildings = ObjectCollect.Gets(x => x is Building b && b.render.Transform.parent.parent == model.transform).Cast<Building>().OrderBy(x => x.NumPlace).ToList();
		Side[] Sides() => buildings.Select(x => x.Team.Side.Value).ToArray();
		var changed = new List<int>();
		// Collects the place numbers of buildings whose side changes.
		baza.ColonyHealth.onChangedSideBuilding += changed.Add;
		// A 20 by 20 collider on the ReceiveDisaster object gives raids a surface that covers
		// every place.
		model.GetComponentInChildren<ReceiveDisaster>().gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		// A ship's capturer lands a raid of the other side on the island.
		void Raid(float damage, Vector3 landing)
		{
			var go = Go("Raid", null, typeof(DisasterRenderSettings));
			go.GetComponent<DisasterRenderSettings>().effectCapture = Fx(go);
			var raid = new Disaster(new DisasterRender(go), new Disaster.DisasterData { speed = 0.2f, damage = damage }, Side.Second);
			// The raid starts five units above its landing point and falls at speed 0.2.
			raid.Activate(landing + Vector3.up * 5);
			raid.MoveTo(landing, null);
		}

		// Landing at (2, 0, 1) is 1 unit from place 1, about 2.2 from place 2 and about 4.1 from
		// place 3.
		Raid(50, new Vector3(2, 0, 1));
		EngineLoop.RunFor(0.5f);
		// Half a second in, the raid is still falling and no building has changed side.
		Assert.Empty(changed);
		EngineLoop.RunFor(2);
		Assert.Equal(new[] { Side.Second, Side.Second, Side.First }, Sides());
		Assert.Equal(new[] { 1, 2 }, changed);
		// Two buildings are captured, but the base stays on the first side while one building
		// remains.
		Assert.Equal((2, Side.First), (baza.ColonyHealth.CountDestroyed(), baza.BaseSide.Value));
		Assert.False(buildings[0].render.Transform.GetComponent<BuildingRenderSettings>().normalBuildingModel.activeSelf);

		// A tenth of a second of repair wins both captured buildings back.
		baza.ColonyHealth.StartRepair();
		EngineLoop.RunFor(0.1f);
		Assert.Equal(new[] { Side.First, Side.First, Side.First }, Sides());
		baza.ColonyHealth.StopRepair();

		// A raid of 150 landing on place 3 takes all three buildings, and with none left the base
		// turns to the second side.
		Raid(150, Place(3));
		EngineLoop.RunFor(3);
		Assert.Equal(new[] { Side.Second, Side.Second, Side.Second }, Sides());
		Assert.Equal(Side.Second, baza.BaseSide.Value);
		baza.Destroy();
	}
}
