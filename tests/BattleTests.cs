/*
 * Builds a whole battle scene from bare GameObjects and settings components, starts a
 * BattleShipsMode on it, and drives the engine loop until the mode raises its win or loss event.
 * Go, Fx, Text, Area, Base and Ship create the scene pieces. Battle wires them into the mode's
 * data and returns the mode. Begin resets the engine, the object registry and the stored
 * PlayerPrefs keys, and Play hooks the outcome events into the shared static result string.
 * Because result and data are static, each test calls Begin before Battle or Play, and destroys
 * the mode at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Baza;
using Battleships.Camera;
using Battleships.Disasters;
using Battleships.Levels;
using Battleships.Modes;
using Battleships.People;
using Battleships.Players;
using Battleships.Ships;
using Battleships.UpgraderShips;
using Battleships.Cannons;
using CommanderData;
using DG.Tweening.Core;
using EffectSystem;
using Gamemaker.Misc;
using SteamBattleData;
using SteamBattleLevelGenerator;
using UISystem;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Button = UnityEngine.UI.Button;

/// <summary>
/// xUnit runs the classes in one named collection one after another, which matters here because the
/// engine loop, the registry and the static fields are shared.
/// </summary>
[Collection("Engine")]
public class BattleTests
{
	/// <summary>
	/// With worldPositionStays false, the new child keeps its default local transform under the
	/// parent. A null parent leaves the object at the scene root.
	/// </summary>
	static GameObject Go(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// Every effect data array is set to a zero-length array and the lifetime to 0.2 s, so the
	/// effect has nothing to play.
	/// </summary>
	static EffectCompoundSettings Fx(GameObject go)
	{
		var e = go.AddComponent<EffectCompoundSettings>();
		e.simpleData = new EffectSimpleSettings[0]; e.animatorData = new EffectAnimatorSettings[0]; e.animsData = new EffectAnimationSettings[0];
		e.audioData = new EffectAudioSettings[0]; e.particleData = new EffectParticleSettings[0]; e.lifeTime = 0.2f;
		return e;
	}

	/// <summary>
	/// Creates a UI child with a RectTransform and a component of type T, and returns that
	/// component. It builds the Text, Button, Image, Toggle and TextExtended pieces below.
	/// </summary>
	static T Text<T>(Transform parent, string name) where T : Component => Go(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

	/// <summary>
	/// An area on the "Ignore Raycast" layer, which the ships' rays pass through.
	/// </summary>
	static GameObject Area(string name, Vector3 pos, Vector3 size)
	{
		var box = Go(name, null, typeof(BoxCollider)).GetComponent<BoxCollider>();
		box.transform.position = pos; box.size = size; box.gameObject.layer = 2;
		return box.gameObject;
	}

	/// <summary>
	/// A base model (away from the field): a building per place under "Buildings", and the wall that stops the ships
	/// and takes their raiders.
	/// </summary>
	static GameObject Base(int places)
	{
		var root = Go("baza", null);
		// The mode has to move this model into place: the EvE test asserts the bases at z 0 and z
		// 11 once the battle starts.
		root.transform.position = Vector3.down * 100;
		var buildings = Go("Buildings", root.transform, typeof(CollectionBuildingSpriteSettings));
		// The key "house" matches the building data id and each BuildingPlace nameKey that Battle
		// sets up.
		buildings.GetComponent<CollectionBuildingSpriteSettings>().sprites.Add(new BuildingSpriteSetting { nameKey = "house" });
		for (int i = 1; i <= places; i++)
		{
			var s = Go("place" + i, buildings.transform, typeof(BuildingRenderSettings), typeof(PlaceForBuilding)).GetComponent<BuildingRenderSettings>();
			// Places are spread along x as i - 2, so three places sit at x -1, 0 and 1.
			s.transform.localPosition = new Vector3(i - 2, 0, -0.5f);
			// The number matches numePlace in the BazaSpawnData, which Battle builds from
			// Enumerable.Range(1, places).
			s.GetComponent<PlaceForBuilding>().numKey = i;
			s.normalBuildingModel = Go("normal", s.transform, typeof(SpriteRenderer));
			s.previewBuildingModel = Go("preview", s.transform, typeof(SpriteRenderer));
			s.destructionBuilding = Fx(Go("destruction", s.transform));
			s.modelDesaterSoldierSide1 = Go("soldier1", s.transform, typeof(SpriteRenderer));
			s.modelDesaterSoldierSide2 = Go("soldier2", s.transform, typeof(SpriteRenderer));
			Fx(s.modelDesaterSoldierSide1); Fx(s.modelDesaterSoldierSide2);
		}
		var wall = Go("wall", buildings.transform, typeof(BoxCollider), typeof(PartObject), typeof(ReceiveDisaster));
		wall.GetComponent<BoxCollider>().size = new Vector3(4, 1, 1);
		// The tag matches the one entry in the ship capturer's viewParts list, so this wall is the
		// part a ship looks for.
		wall.tag = "colonywall";
		return root;
	}

	static GameObject Ship()
	{
		// The name "shun" is also the price kind, the icon tag and the unit id, so every place
		// that looks a ship up by kind uses this one key.
		var ship = Go("shun", null, typeof(Animator), typeof(ShipRenderSettings));
		var rs = ship.GetComponent<ShipRenderSettings>(); rs.destroy = Fx(ship); rs.spawn = Fx(ship); rs.fire = Fx(ship);
		var es = Go("engine", ship.transform, typeof(EngineSteamRenderSettings)).GetComponent<EngineSteamRenderSettings>();
		es.root = ship.transform; es.fanLeftEffect = Fx(es.gameObject); es.fanRightEffect = Fx(es.gameObject); es.engineWork = Fx(es.gameObject);
		return ship;
	}

	/// <summary>
	/// A ship moves at 1, turns at 360 and has 100 health. Its capturer looks 2 ahead for
	/// "colonywall" and sends the given disaster model every 0.5 with 100 damage.
	/// </summary>
	static Ship.ShipData ShipData(GameObject disaster) => new Ship.ShipData
	{
		engineData = new Engine.EngineData { speedMove = 1, speedRotate = 360 },
		cannonData = new ShipCannon.ShipCannonData { enemy = new EnemyData { parts = new List<string>() }, cannonData = new Cannon.CannonData { sourceCannonball = new SourceCannonball.SourceCannonballData { cannonballData = new Cannonball.CannonballData { mass = 10 } } } },
		healthData = new Health.HealthData { startAmount = 100, maxAmount = 100 },
		capitanData = new CapitanShun.CapitanShunData { distanceLook = 1, sizeZShip = 1 },
		steerData = new Steer.SteerData(),
		capturerData = new CapturerColony.CapturerColonyData { distanceView = 2, viewParts = new List<string> { "colonywall" }, disasterData = new Disaster.DisasterData { speed = 0.2f, damage = 100 }, modelDisaster = disaster, intervalDisaster = 0.5f },
		fireData = new Fire.FireData(),
	};

	/// <summary>
	/// Attack and defence start at rank 5. The tuning test expects the mode to overwrite these
	/// ranks for player 2.
	/// </summary>
	static GroupUnitInfo.Unit Unit(string id, int rank = 5) => new GroupUnitInfo.Unit
	{
		id = id, attackSide = new GroupUnitInfo.Slot { currentRank = rank }, defence = new GroupUnitInfo.Slot { currentRank = rank },
		speed = new GroupUnitInfo.Slot(), rotate = new GroupUnitInfo.Slot(), capture = new GroupUnitInfo.Slot()
	};

	/// <summary>
	/// This holds the last data passed to the mode, so a test can read shipsPlayer2 after
	/// construction and see the ranks the mode wrote into that same list.
	/// </summary>
	static BattleShipsMode.BattleShipsModeData data;

	/// <summary>
	/// The scene objects that the mode finds by name, a generated level placed (the bases 11 apart along z, the beaches
	/// at z 4 and 9.5), the mode's models and data: shun ships (for player 1 if shipsFirst), crew from each building.
	/// </summary>
	static BattleShipsMode Battle(ModePlay modePlay, float seconds, bool shipsFirst, int fightsWin = 9, int places = 1, float start = 10)
	{
		// Unity's Camera.main finds the camera by the MainCamera tag.
		var cam = Go("Camera", null, typeof(Camera)); cam.tag = "MainCamera";
		// z 5.5 is midway between the bases at z 0 and z 11.
		Go("CameraStart(S)", null).transform.position = new Vector3(0, 10, 5.5f);
		Go("Canvas", null, typeof(RectTransform), typeof(Canvas)); Go("CanvasUnscale", null, typeof(RectTransform), typeof(Canvas));
		Area("AreaForCamera(S)", new Vector3(0, 0, 5.5f), new Vector3(20, 1, 30));
		var sub = Go("sub", null, typeof(RectTransform));
		for (int side = 1; side <= 2; side++)
		{
			// Side 1 ships appear on the beach at z 4 and side 2 ships on the beach at z 9.5. The
			// buying test expects a bought ship at (0, 0, 4).
			var zone = Area("SpawnZonePlayer" + side + "(Special)", new Vector3(0, 0, side == 1 ? 4 : 9.5f), new Vector3(6, 1, 1));
			// This turns side 2's zone to face back toward side 1.
			if (side == 2) zone.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
			zone.AddComponent<SourceShipsRenderSettings>().peopleResourceSettings = new PeopleResourceSettings { count = 1, subPeoplePrefab = sub, side = (Side)side };
		}
		var level = Go("level", null, typeof(LevelSettings)).GetComponent<LevelSettings>();
		level.startWorldGrid = new Vector3(-3, 0, 12);
		// The generated level is laid out from startWorldGrid with the LevelSettings' own
		// sizeCell, which is left unset here.
		Util.LoadRigLevel(new Generator().Generate(5, 12, 0, 0, true), level.startWorldGrid, level.sizeCell);

		var model = Go("ModeScene", null, typeof(BattleShipsModeRenderSettings));
		var settings = model.GetComponent<BattleShipsModeRenderSettings>();
		settings.battleHUD = Go("hud", null, typeof(RectTransform), typeof(BattleScoreSettings));
		var score = settings.battleHUD.GetComponent<BattleScoreSettings>();
		// The capture step in the tie test reads scoreSide2 and expects "1".
		score.scoreSide1 = Text<TextExtended>(settings.battleHUD.transform, "s1"); score.scoreSide2 = Text<TextExtended>(settings.battleHUD.transform, "s2");
		settings.advisorModel = Go("advisor", null, typeof(RectTransform));
		settings.battleTimer = Go("timer", null, typeof(RectTransform));
		// The time text is found by the name "time", and the tie test looks for a "+30" text among
		// the timer's children.
		Text<TextExtended>(settings.battleTimer.transform, "time");
		foreach (var name in new[] { "TimeLeft(Special)", "CountDown(Special)" })
			Text<Text>(settings.battleTimer.transform, name).gameObject.AddComponent<ABSAnimationComponent>();
		settings.pauseModel = Go("pause", null, typeof(RectTransform), typeof(Animator), typeof(PauseBattleRenderSetiings));
		var pause = settings.pauseModel.GetComponent<PauseBattleRenderSetiings>();
		// The surrender test clicks the toggle and the capitulation button.
		pause.pause = Text<Toggle>(pause.transform, "toggle"); pause.continuesPlay = Text<Button>(pause.transform, "continue"); pause.capitulation = Text<Button>(pause.transform, "capitulation");
		settings.bazaModelSide1 = Base(places); settings.bazaModelSide2 = Base(places);

		settings.playerModel = Go("player", null, typeof(BattlePlayerRenderSettings));
		var counter = Go("counter", settings.playerModel.transform, typeof(RectTransform), typeof(PeopleCounterRenderSettings)).GetComponent<PeopleCounterRenderSettings>();
		for (int i = 1; i <= 2; i++)
		{
			var holder = Go("holder" + i, counter.transform, typeof(RectTransform));
			var bar = Go("bar" + i, holder.transform, typeof(RectTransform), typeof(ProgressBarBinding), typeof(Image));
			bar.GetComponent<ProgressBarBinding>().fill = bar.GetComponent<Image>();
			Go("IconSide" + i, holder.transform, typeof(RectTransform));
			var point = Go("point" + i, counter.transform, typeof(RectTransform)).GetComponent<RectTransform>();
			if (i == 1) { counter.progressBarSide1 = bar; counter.pointHoowerPeopleSide1 = point; }
			else { counter.progressBarSide2 = bar; counter.pointHoowerPeopleSide2 = point; }
		}
		var render = settings.playerModel.GetComponent<BattlePlayerRenderSettings>();
		render.peopleCounterModel = counter.gameObject;
		render.builderModel = Go("builder", settings.playerModel.transform, typeof(RectTransform), typeof(ShipsBuilderRenderSettings));
		var builder = render.builderModel.GetComponent<ShipsBuilderRenderSettings>();
		builder.canvasName = "Canvas";
		// The icon kind reuses the tag "shun", matching the price kind and the ship id.
		builder.iconShips.Add(new SlotShipRender.Kind { tag = "shun", prefab = Go("marker", null) });
		builder.slotShip = Go("slot", null, typeof(RectTransform), typeof(SlotShipSettings)).GetComponent<SlotShipSettings>();
		var slot = builder.slotShip;
		// icon2 and icon3 point to the same Image as icon.
		slot.price = Text<TextExtended>(slot.transform, "price"); slot.icon = Text<Image>(slot.transform, "icon"); slot.icon2 = slot.icon3 = slot.icon;
		// resourcesProgress and selectAndDrag share one Image.
		slot.noMany = Go("noMany", slot.transform); slot.resourcesProgress = slot.selectAndDrag = Text<Image>(slot.transform, "progress");
		slot.button = Text<Button>(slot.transform, "button"); slot.button.gameObject.AddComponent<ABSAnimationComponent>();
		// The buying test finds this DragHandler and checks whether its parent, the button, is
		// active.
		Go("drag", slot.button.transform, typeof(RectTransform), typeof(Image), typeof(DragHandler));

		var disaster = Go("disaster", null, typeof(DisasterRenderSettings));
		disaster.GetComponent<DisasterRenderSettings>().effectCapture = Fx(disaster);
		var crew = Go("crew", null, typeof(EventTrigger), typeof(Animator));
		// Each call replaces the static data, so data always describes the mode built last.
		data = new BattleShipsMode.BattleShipsModeData
		{
			modePlay = modePlay,
			settingsCamera = new CameraGodViewSettings { hightY = 10 },
			ships = new SourceShips.SourceShipsData { shunPrefab = Ship(), shun = ShipData(disaster), hoowerData = new PeopleHoower.PeopleHoowerData { kindSubPeople = "toShip", speedMin = 0.2f, speedMax = 0.3f } },
			priceShips = new[] { new PriceShip { kindID = "shun", price = 10 } },
			bazaData = new Baza.BazaData
			{
				colonyHealthData = new ColonyHealth.ColonyHealthData
				{
					regenData = new RegeneratorHealth.RegeneratorHealthData(), desasterSoldierData = new DisasterSoldier.DisasterSoldierData { speedMove = 0.1f },
					buildingsData = new List<Building.BuildingData> { new Building.BuildingData { id = "house", extendPeopleGenerate = 2, healthData = new Health.HealthData { startAmount = 40, maxAmount = 40 } } }
				},
				sourcePeopleData = new SourcePeople.SourcePeopleData { peoplePrefab = crew, subPeoplePrefab = sub, limitCurrentObjectSpawn = 3, amount = 3, intervalSpawn = 0.3f, timeLife = 4 },
				nameCannonObject = "cannon", cannonsData = new List<ColonyCannon.ColonyCannonData>()
			},
			timeFight = new Counter.CounterData { maxAmount = seconds },
			player = new BattlePlayer.BattlePlayerData
			{
				counterPeopleData = new PeopleCounter.PeopleCounterData { counterData = new Counter.CounterData { startAmount = start, maxAmount = 100 }, hoowerData = new PeopleHoower.PeopleHoowerData { speedMin = 0.2f, speedMax = 0.3f } },
				builderData = new ShipsBuider.ShipsBuiderData(),
				collectPeople = new CollectorPeople.CollectorPeopleData { IntervalTakeResource = 0.1f },
			},
			ai = new BattlePlayerAI.BattlePlayerAIData { intervalThink = 0.5f },
			curveDamage = AnimationCurve.Linear(0, 1, 1, 1),
			shipsPlayer1 = shipsFirst ? new List<GroupUnitInfo.Unit> { Unit("shun") } : new List<GroupUnitInfo.Unit>(),
			shipsPlayer2 = new List<GroupUnitInfo.Unit> { Unit("shun") },
		};
		// The local function runs once per side so each base gets its own list. With places 2 it
		// yields places 1 and 2, each keyed "house".
		BazaSpawnData Spawn() => new BazaSpawnData { buildingPlaces = Enumerable.Range(1, places).Select(i => new BuildingPlace { numePlace = i, nameKey = "house" }).ToList() };
		// FightsWin feeds the enemy tuning that TheEnemyIsTunedFromTheStreakAndTheFightsWon
		// checks.
		return new BattleShipsMode(model, data, Spawn(), Spawn(), new CommanderInfo.Statistics { FightsWin = fightsWin });
	}

	/// <summary>
	/// The outcome handlers append to this string, so a second outcome would give "winwin" or
	/// "winloss". An equality check therefore also proves that exactly one outcome fired.
	/// </summary>
	static string result;

	/// <summary>
	/// A fresh scene; the streak and the difficulty records of earlier battles are forgotten.
	/// </summary>
	static void Begin(int win)
	{
		EngineLoop.Reset();
		ObjectCollect.Clear();
		// The difficulty records of an earlier battle would change the enemy's tuning. The tuning
		// test writes its own record after Begin.
		foreach (var key in new[] { "SpeedCollectResourceLastFight", "CircleComplexy_shun", "CircleComplexy_frig", "CircleComplexy_kamikaze" })
			PlayerPrefs.DeleteKey(key);
		// "Win" holds the streak, which the tests expect to rise by one on a win and fall by one
		// on a loss.
		PlayerPrefs.SetInt("Win", win);
		result = null;
	}

	static BattleShipsMode Play(BattleShipsMode mode)
	{
		mode.CompleteMission += () => result += "win";
		mode.FailMission += () => result += "loss";
		mode.StartBattle();
		return mode;
	}

	/// <summary>
	/// Filters the object registry for People of one side, giving a snapshot list that later checks
	/// compare against.
	/// </summary>
	static List<People> Crew(Side side) => ObjectCollect.Gets(x => x is People p && p.side == side).Cast<People>().ToList();

	[Fact]
	public void TwoAIFleetsPlayTheBattleUntilOneTakesTheOthersBase()
	{
		Begin(3);
		// In EvE both sides are AI, and only player 1 starts with a ship unit, so the test expects
		// player 1 to win.
		var mode = Play(Battle(ModePlay.EvE, 60, true));
		Assert.Equal((Vector3.zero, new Vector3(0, 0, 11)), (mode.bazaPlayer1.Render.transform.position, mode.bazaPlayer2.Render.transform.position));

		Assert.True(EngineLoop.RunUntil(() => result != null, 60 * 30));

		Assert.Equal("win", result);
		// The streak stored by Begin(3) goes up to 4.
		Assert.Equal(4, PlayerPrefs.GetInt("Win"));
		Assert.Equal((Side.First, Side.First), (mode.bazaPlayer1.BaseSide.Value, mode.bazaPlayer2.BaseSide.Value));
		// With one building place per base, one destroyed building is the whole of player 2's
		// colony.
		Assert.Equal(1, mode.bazaPlayer2.ColonyHealth.CountDestroyed());
		Assert.All(new[] { mode.player1, mode.player2 }, p => Assert.True(p.StatisticsFight.shipCreate > 0 && p.StatisticsFight.resourceCollect > 0));
		Assert.All(mode.player2.ShipBuilder.Ships(), s => Assert.True(s.IsDie));
		Assert.All(mode.player1.ShipBuilder.Ships(), s => Assert.False(s.IsDie));
		Assert.InRange(CircleComplexyManager.My.SpeedCollectResourceUser, 0.1f, 4f);
		mode.Destroy();
	}

	[Fact]
	public void TheAIPaysForEachShipWithCrewItCollectedAndItsFleetTakesTheIdlePlayersBase()
	{
		Begin(3);
		var mode = Battle(ModePlay.PvE, 60, false, start: 5);
		var crew = new List<float>();
		// The first recorded value is the start amount 5.
		mode.player2.People.Counter.Amount.Subscribe(x => crew.Add(x));
		Play(mode);

		Assert.True(EngineLoop.RunUntil(() => result != null, 60 * 30));

		// The counter rises from the start of 5 to 10, then spends the full ship price of 10,
		// reaching 0.
		Assert.Equal(new[] { 5f, 10f, 0f }, crew.Take(3));
		// Every increase between two recorded values is 5, so each collection step adds the same
		// amount.
		Assert.Equal(5f, crew.Zip(crew.Skip(1), (a, b) => b - a).Where(x => x > 0).Distinct().Single());
		Assert.Equal("loss", result);
		// The loss takes the streak from 3 down to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("Win"));
		Assert.Equal(Side.Second, mode.bazaPlayer1.BaseSide.Value);
		// Every ship the AI built is still alive at the end.
		Assert.Equal(mode.player2.StatisticsFight.shipCreate, mode.player2.ShipBuilder.Ships().Count(s => !s.IsDie));
		mode.Destroy();
	}

	[Fact]
	public void CrewOnThePlayersIslandIsLimitedLivesItsTimeAndAClickSendsItToTheCounter()
	{
		Begin(3);
		var mode = Play(Battle(ModePlay.PvE, 66, false, places: 3));
		EngineLoop.RunFor(1.5f);
		// At 66 s less 1.5 s played, 64.5 s remain, which the timer shows as "1:04".
		Assert.Equal("1:04", CanvasUtility.Get("CanvasUnscale").GetComponentsInChildren<TextExtended>().Single(x => x.name == "time").text);
		var first = Crew(Side.First);
		// Three crew appear, matching limitCurrentObjectSpawn and amount 3 in the people data.
		Assert.Equal(3, first.Count);

		// The first EventTrigger under player 1's base is a crew member.
		mode.bazaPlayer1.Render.GetComponentsInChildren<EventTrigger>()[0].OnPointerClick(new PointerEventData(null));
		Assert.Single(first, p => p.CurrentState.Value == People.State.Taked);
		// The counter rises from the start amount 10 to 15 after the click.
		Assert.True(EngineLoop.RunUntil(() => mode.player1.People.Counter.Amount.Value == 15, 60));

		// Running for 4 s matches the crew's timeLife of 4, so each of the first crew has left the
		// Life state by then.
		EngineLoop.RunFor(4);
		Assert.All(first, p => Assert.NotEqual(People.State.Life, p.CurrentState.Value));
		Assert.DoesNotContain(Crew(Side.First), first.Contains);
		// The crew seen now are new ones, and there are still no more than the limit of 3.
		Assert.InRange(Crew(Side.First).Count, 1, 3);
		Assert.Equal(15, mode.player1.People.Counter.Amount.Value);
		mode.Destroy();
	}

	[Fact]
	public void ATieWhenTheTimeRunsOutAddsThirtySecondsThenTheSideThatLostFewerBuildingsWins()
	{
		Begin(3);
		// The fight lasts only 3 s and neither side starts with ships, so time runs out with no
		// building taken.
		var mode = Play(Battle(ModePlay.PlayerAndEconomicalBot, 3, false, places: 2));
		EngineLoop.RunFor(3.5f);
		Assert.Null(result);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.text == "+30");

		// Capturing one of side 2's buildings breaks the tie in favour of side 1.
		ObjectCollect.Gets(x => x is Building b && b.BaseSide == Side.Second).Cast<Building>().First().Capture(Side.First, 1000);
		Assert.Equal("1", CanvasUtility.Get("CanvasUnscale").GetComponentInChildren<BattleScoreSettings>().scoreSide2.text);
		Assert.True(EngineLoop.RunUntil(() => result != null, 60 * 40));

		Assert.Equal("win", result);
		// The 3 s fight plus the 30 s extension ends near 33 s, which lies within the expected
		// range of 31 to 34.
		Assert.InRange(Time.time, 31f, 34f);
		Assert.Equal(Side.First, mode.bazaPlayer2.BaseSide.Value);
		mode.Destroy();
	}

	[Fact]
	public void SurrenderOrCapitulationEndsTheBattleOnceAndTheStreakStaysWithin0To7()
	{
		Begin(0);
		var mode = Play(Battle(ModePlay.PvE, 60, false));
		var pause = CanvasUtility.Get("CanvasUnscale").GetComponentInChildren<PauseBattleRenderSetiings>();
		pause.pause.OnPointerClick(new PointerEventData(null));
		EngineLoop.RunFor(1.5f);
		// Pausing sets the time scale to 0.
		Assert.Equal(0, Time.timeScale);
		pause.capitulation.OnPointerClick(new PointerEventData(null));
		EngineLoop.RunFor(1);
		// Capitulating ends the battle as a loss, sets the capitulation flag and restores a time
		// scale of 1.
		Assert.Equal(("loss", true, 1f), (result, mode.capitualtion, Time.timeScale));
		// A loss from a streak of 0 leaves it at 0 rather than going below.
		Assert.Equal(0, PlayerPrefs.GetInt("Win"));
		Assert.Equal(Side.Second, mode.bazaPlayer1.BaseSide.Value);
		mode.Destroy();

		// A stored 7 stays 7 after a win, and a stored 9 drops to 6 after a loss.
		foreach (var (side, stored, streak, end) in new[] { (Side.Second, 7, 7, "win"), (Side.First, 9, 6, "loss") })
		{
			Begin(stored);
			mode = Play(Battle(ModePlay.PvE, 60, false));
			mode.Capitualtion(side);
			EngineLoop.RunFor(1);
			Assert.Equal((end, streak), (result, PlayerPrefs.GetInt("Win")));
			mode.Destroy();
		}
	}

	[Fact]
	public void TheEnemyIsTunedFromTheStreakAndTheFightsWon()
	{
		// Each row sets the streak, the fights won and the play mode. It then checks player 2's
		// collect percent, its starting crew and its unit ranks against the expected values.
		foreach (var (win, fightsWin, modePlay, precent, crew, attack, defence) in new[]
		{
			(0, 0, ModePlay.PvE, 1.4f, 100f, 2, 3), (4, 4, ModePlay.PvE, 1.1f, 100f, 6, 6), (6, 9, ModePlay.PvE, 0.9f, 10f, 12, 7), (7, 9, ModePlay.EvE, 1f, 10f, 12, 7)
		})
		{
			Begin(win);
			// A streak above 5 gets one stored record, and lower streaks get the other.
			PlayerPrefs.SetString("CircleComplexy_shun", win > 5 ? "{\"attackWins\":5,\"defenceWins\":1}" : "{\"attackWins\":2,\"defenceWins\":2}");
			var mode = Battle(modePlay, 60, true, fightsWin);
			Assert.Equal((precent, crew), (mode.player2.CollectorPeople.PrecentCollectPeople, mode.player2.People.Counter.Amount.Value));
			Assert.Equal((attack, defence), (data.shipsPlayer2[0].attackSide.currentRank, data.shipsPlayer2[0].defence.currentRank));
			mode.Destroy();
		}
	}

	[Fact]
	public void AShipIsBoughtWhenTheCrewRoundedUpPaysForItOnAFreeSpotOfTheBeach()
	{
		Begin(3);
		var mode = Play(Battle(ModePlay.PlayerAndEconomicalBot, 60, true));
		var player = mode.player1;
		var bought = new List<string>();
		player.onBuyShip += bought.Add;
		// Sets the crew first, then asks to buy a shun at the given x. The buy point's y and z
		// differ from those of the placed ship.
		void Buy(float crew, float x) { player.People.Counter.Amount.Value = crew; player.BuyShip("shun", new Vector3(x, 5, 7)); }

		// 9.2 crew pays for a ship priced 10, the counter drops to 0, and the ship lands on the
		// side 1 beach at x 0.
		Buy(9.2f, 0);
		Assert.Equal(new Vector3(0, 0, 4), player.ShipBuilder.Ships().Single().Transform.position);
		Assert.Equal(0, player.People.Counter.Amount.Value);
		// At x 0.5 the spot next to the first ship is not free, so nothing is spent.
		Buy(30, 0.5f);
		Assert.Equal(30, player.People.Counter.Amount.Value);
		// At x 2 the purchase goes through, and 30 less the price of 10 leaves 20.
		Buy(30, 2);
		Assert.Equal(20, player.People.Counter.Amount.Value);
		// 8.9 crew buys nothing, so both counts stay at 2.
		Buy(8.9f, -2);
		Assert.Equal((2, 2), (bought.Count, player.StatisticsFight.shipCreate));

		// Crew spent while the slot is dragged: the drag goes on, and the slot's button hides once it ends.
		var drag = UnityEngine.Object.FindObjectsOfType<SlotShipSettings>().Single(x => x.name == "slot(Clone)").GetComponentInChildren<DragHandler>(true);
		player.People.Counter.Amount.Value = 30;
		// One frame lets the slot react to the new amount before the drag begins.
		EngineLoop.Frame();
		drag.OnBeginDrag(null);
		player.People.Counter.Amount.Value = 5;
		Assert.True(drag.transform.parent.gameObject.activeSelf);
		drag.OnEndDrag(null);
		player.People.Counter.Amount.Value = 6;
		Assert.False(drag.transform.parent.gameObject.activeSelf);
		mode.Destroy();
	}

	[Fact]
	public void LoadRigLevelPutsAMarkerOnTheGridForEachColonyTowerAndMine()
	{
		EngineLoop.Reset();
		string Pack<T>(T content) => StorageSystem.Packer.PackString(content);
		var level = new LevelData { cells = new List<CellData>
		{
			new CellData { x = 0, z = 0, content = Pack(new ColonyPlaceData { type = "Colony", side = 2, baseType = 2, level = 3 }) },
			new CellData { x = 1, z = 0, content = Pack(new LevelPlaceData { type = "Tower", side = 1, rank = 2 }) },
			new CellData { x = 1, z = 1, content = Pack(new LevelPlaceData { type = "Mine" }) },
			new CellData { x = 2, z = 0, content = Pack(new LevelPlaceData { type = "Rock" }) },
			new CellData { x = 0, z = 1, content = "" },
			new CellData { x = 2, z = 3, content = Pack(new ColonyPlaceData { type = "BaseColony", side = 1, baseType = 1 }) },
		} };

		// The grid starts at (1, 0, 2) with cells of size 2. Each cell step moves +2 in x and -2
		// in z, so cell (1, 1) lands at (5, 0, -2) and cell (2, 3) at (7, 0, -6).
		Util.LoadRigLevel(level, new Vector3(1, 0, 2), 2);

		var colonies = UnityEngine.Object.FindObjectsOfType<ColonyPlaceComponent>().OrderBy(c => c.kind).ToList();
		// The BaseColony cell sets no level and is read back as level 1.
		Assert.Equal(new[] { ("BaseColony", Side.First, Side.First, 1, new Vector3(7, 0, -6)), ("Colony", Side.Second, Side.Second, 3, new Vector3(3, 0, 0)) },
			colonies.Select(c => (c.kind, c.side, c.baseType, (int)c.level, c.transform.position)));
		Assert.Equal(new Vector3(5, 0, 0), GameObject.Find("TowerPlace").transform.position);
		Assert.Equal(new Vector3(5, 0, -2), GameObject.Find("MinePlace").transform.position);
		// Only the Colony, BaseColony, Tower and Mine cells leave an object whose name ends in
		// "Place". The Rock cell and the empty cell add none.
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name.EndsWith("Place")));
	}

	[Fact]
	public void ARandomAnimationSeedsItsChoiceFromTheTimeAndNotWithZero()
	{
		EngineLoop.Reset();
		// After a second of running, the time that the animation seeds from is no longer zero.
		EngineLoop.RunFor(1);
		// The first value drawn after a zero seed is kept so it can be compared after the
		// animation reseeds.
		UnityEngine.Random.InitState(0);
		float fromZero = UnityEngine.Random.value;
		new GameObject("Flag", typeof(Animation), typeof(Battleships.Effects.RandomAnimation));
		// Its task starts on the next frame, where it seeds the random source.
		EngineLoop.Frame();
		Assert.NotEqual(fromZero, UnityEngine.Random.value);
	}
}
