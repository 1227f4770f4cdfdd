/*
 * Runs the game from its load through the lobby and the screens it leads to against the local game
 * server, and checks both the server's records and what the screens show. Scene builds a Store
 * whose screen prefabs come from reflection: Make and Fill give every settings field a child
 * object. Each test can change that store in a setup callback before any frame runs. Pump then
 * drives the loop until a condition holds, and Shown finds only the instantiated copies, so the
 * prefabs left in the scene are ignored. The server, the log and the random state are shared
 * between tests, so Board gives each test its own score band, the constructor resets the engine
 * and preferences, and Dispose resets the purchase hooks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Web;
using Battleships.Modes;
using CommanderData;
using GameServer;
using GameStates;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player's profile loaded into the lobby and what the lobby leads to: leaderboard, enemy,
/// friends, nickname, invites, attack start, shop, rewarded video, achievements, analytics, crash
/// log, the locked chest and the unlock panel; on the engine and game server stand-ins.
/// </summary>
[Collection("Engine")]
public class LobbyTests : IDisposable
{
	/// <summary>
	/// Every message logged during the test; Logged and Tail take the same lock as the writer.
	/// </summary>
	readonly List<string> log = new List<string>();
	readonly Application.LogCallback onLog;
	/// <summary>
	/// Static, so they keep counting across tests: seed makes each server player id new, and boards
	/// moves each test's board to a higher score band.
	/// </summary>
	static int seed, boards;

	/// <summary>
	/// Each test begins with a reset engine loop, a started server and empty device preferences, so
	/// no id or setting saved by an earlier test reaches the load.
	/// </summary>
	public LobbyTests()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		PlayerPrefs.DeleteAll();
		// Exceptions keep their stack trace after a line break; the threaded event can call this
		// from any thread.
		onLog = (c, t, type) => { lock (log) log.Add(type == LogType.Exception ? c + "\n" + t : c); };
		Application.logMessageReceivedThreaded += onLog;
	}

	/// <summary>
	/// Resets the two purchase hooks that the shop test sets, so a test run after it still sees
	/// gold_small declined.
	/// </summary>
	public void Dispose()
	{
		StartedGame.ClearHandlers();
		UnityEngine.Purchasing.UnityPurchasing.testApprove = null;
		GameServer.PlayerController.testPaid = null;
	}

	/// <summary>
	/// Keyed by field name, spelled as the fields are: a GameObject field with one of these names
	/// gets a child built with that settings type, and any other GameObject field gets a bare
	/// child.
	/// </summary>
	static readonly Dictionary<string, Type> models = new Dictionary<string, Type>
	{
		{ "prefabLeaderboad", typeof(LeaderboardRenderSetings) }, { "modelLeaderboad", typeof(LeaderboardRenderSetings) }, { "prefabFriends", typeof(FriendsRenderSettings) },
		{ "prefabAchievments", typeof(AchievmentsRenderSettings) }, { "rowEnemy", typeof(LeaderboardRowSettings) }, { "rowPlayer", typeof(LeaderboardRowSettings) },
		{ "rowDeactivate", typeof(LeaderboardRowSettings) }, { "adsButton", typeof(Battleships.User.ItemUnlock.LockedTimeItemSettings) }, { "processingPrefab", typeof(Animator) }, { "noMoneyOverlayScreen", typeof(Battleships.UpgraderShips.NoMoneyScreenSettings) },
	};

	/// <summary>
	/// A settings component with a child for each of its scene references, as its prefab would hold them.
	/// </summary>
	static GameObject Make(string name, Type settings, int depth = 0)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (settings == null) return go;
		var c = go.AddComponent(settings);
		// These two settings types also get an Animator or a Button on the same object; the chest
		// test reads its Button from there.
		if (settings == typeof(LeaderboardRowSettings)) go.AddComponent<Animator>();
		if (settings == typeof(Battleships.User.ItemUnlock.LockedTimeItemSettings)) go.AddComponent<Button>();
		// Only script components are filled: UnityEngine.UI types such as ScrollRect or Image keep
		// their defaults, and engine types like Animator are not MonoBehaviours at all.
		if (c is MonoBehaviour && settings.Namespace != "UnityEngine.UI") Fill(c, depth);
		return go;
	}

	static void Fill(Component c, int depth)
	{
		// Fills each public instance field that is still null: arrays get an empty array, plain
		// classes with a parameterless constructor get a new instance, and GameObject or concrete
		// Component fields get a named child under c.
		foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			// Fields already set, such as lists a field initializer creates, are kept.
			if (f.GetValue(c) != null) continue;
			if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
			else if (t.IsClass && t != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
			else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && depth < 4)
			{
				// Game scripts are built with Make so their own fields are filled in turn; engine
				// components are added bare to a new child, and depth < 4 stops the nesting of
				// component fields.
				bool script = typeof(MonoBehaviour).IsAssignableFrom(t) && !t.Namespace.StartsWith("UnityEngine");
				models.TryGetValue(f.Name, out var model);
				// For a GameObject field the models entry decides the settings type; a missing
				// entry gives Make a null type and so a bare object.
				var child = t == typeof(GameObject) ? Make(f.Name, model, depth + 1) : script ? Make(f.Name, t, depth + 1) : new GameObject(f.Name, typeof(RectTransform));
				child.transform.SetParent(c.transform);
				// Transform fields take the child's RectTransform itself, which already exists.
				if (!script && t != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(t)) child.AddComponent(t);
				// Buttons get a child Text so that GetComponentInChildren<Text> finds a caption,
				// as the tests read the fight button's enemy name.
				if (t == typeof(Button)) new GameObject("Text", typeof(RectTransform)).AddComponent<Text>().transform.SetParent(child.transform);
				// A ScrollRect gets a content RectTransform, created without a parent.
				if (t == typeof(ScrollRect)) child.GetComponent<ScrollRect>().content = (RectTransform)new GameObject("content", typeof(RectTransform)).transform;
				f.SetValue(c, t == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(t) ? child.transform : (object)child.GetComponent(t));
			}
		}
	}

	static GameObject Screen(Store store, string name, Type settings, params Type[] more)
	{
		var go = Make(name, settings);
		foreach (var t in more) go.AddComponent(t);
		// The store lists each screen by name with its prefab; the prefab object also stays in the
		// scene, which is why Shown filters on copies.
		store.screens.Add(new Store.ScreenData { name = name, prefab = go });
		return go;
	}

	/// <summary>
	/// The shown copies of the screens' parts (the Store's prefabs stand in the scene here).
	/// </summary>
	static List<T> Shown<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Where(x => Clone(x.transform)).ToList();

	/// <summary>
	/// True if t or any ancestor is an instance, so the parts of a shown screen count even though
	/// Unity gives only the root the (Clone) suffix.
	/// </summary>
	static bool Clone(Transform t) => t != null && (t.name.EndsWith("(Clone)") || Clone(t.parent));

	/// <summary>
	/// Reads the prefab's component, so a setup can change what every shown copy of that screen
	/// will hold.
	/// </summary>
	static T Settings<T>(Store store, string name) where T : Component => store.screens.First(x => x.name == name).prefab.GetComponent<T>();

	/// <summary>
	/// StartGame and the Store with the screens that the load and the lobby read, as the game scene holds them.
	/// </summary>
	static (StartGame, Store) Scene()
	{
		// Created before Start.Scene runs, so these objects already exist when it builds the game.
		new GameObject("Canvas").AddComponent<Canvas>();
		new GameObject("Camera").AddComponent<Camera>();
		new GameObject("CameraStart(S)");
		new GameObject("AreaForCamera(S)").AddComponent<BoxCollider>();
		new GameObject("RootProgreesItemPanel", typeof(RectTransform));
		var start = Start.Scene();
		var store = UnityEngine.Object.FindObjectOfType<Store>();
		// Base and upgrade data with their nested settings objects filled in rather than left
		// null.
		store.bazaUpgradeData = new Battleships.Baza.BazaUpgrade.BazaUpgradeData { nameBuildingRoot = "Place", settingsCamera = new Battleships.Camera.CameraGodViewSettings() };
		store.bazaData = new Battleships.Baza.Baza.BazaData { colonyHealthData = new Battleships.Baza.ColonyHealth.ColonyHealthData() };
		// Two loading screens; the no-server test reads the message of the last one shown.
		foreach (var name in new[] { "Loading", "Loading2" })
			Screen(store, name, typeof(UISystem.LoadingBinding));
		Screen(store, "MainScroller", typeof(ScrollRect));
		Screen(store, "Lobby", typeof(LobbyRenderSettings));
		Screen(store, "Downmenu", typeof(DownmenuRenderSettings));
		Screen(store, "ResourceInfo", typeof(TopMenuRenderSettings));
		Screen(store, "Curtain", typeof(Animator));
		Screen(store, "NoInternet", typeof(Animator), typeof(Button));
		Screen(store, "ProgressUnlockItem", typeof(Battleships.User.ItemUnlock.ProgressUnlockItemSettigs), typeof(Animator));
		Screen(store, "Review", typeof(ReviewRenderSettings), typeof(Animator));
		Screen(store, "NewShip", typeof(NewShipSettings), typeof(Animator));
		Screen(store, "ChangeNickname", typeof(ChangeNicknameSettings), typeof(Animator));
		Screen(store, "Attack", typeof(AttackRenderSettings), typeof(Animator));
		// The base model gets a child named Buildings under the filled modelBaza field.
		new GameObject("Buildings").transform.SetParent(Screen(store, "BazaUpgrade", typeof(Battleships.Baza.BazaUpgradeRenderSettings)).GetComponent<Battleships.Baza.BazaUpgradeRenderSettings>().modelBaza.transform);
		var up = Screen(store, "ShipUpgrader", typeof(Battleships.UpgraderShips.UpgradeShipRenderSettings)).GetComponent<Battleships.UpgraderShips.UpgradeShipRenderSettings>();
		// One upgrader page per ship kind in FleetData.availableShip, each set to its kind and
		// listed on the upgrader.
		foreach (var kind in FleetData.availableShip.Keys)
		{
			var page = Make("page_" + kind, typeof(Battleships.UpgraderShips.ShipPageRenderSettings));
			page.GetComponent<Battleships.UpgraderShips.ShipPageRenderSettings>().kindShip = kind;
			page.transform.SetParent(up.rootPages);
			up.listShips.Add(page);
		}
		// One part per tag: a ButtonInfo with a DOTween animation component on its button and a
		// PartRenderSettings beside it filled at depth 1, docked under rootPartDock.
		foreach (var tag in new[] { "speed", "rotate", "defence", "attack", "explosion", "captured" })
		{
			var part = Make(tag, typeof(UISystem.ButtonInfo));
			part.tag = tag;
			part.GetComponent<UISystem.ButtonInfo>().button.gameObject.AddComponent<DG.Tweening.Core.ABSAnimationComponent>();
			Fill(part.AddComponent<Battleships.UpgraderShips.PartRenderSettings>(), 1);
			part.transform.SetParent(up.rootPartDock.transform);
		}
		return (start, store);
	}

	/// <summary>
	/// Runs a server action directly, with the query parsed as an HTTP request's would be, e.g.
	/// Leaderboard/PositionOrMax with nameLeaderboard, userID and score.
	/// </summary>
	static object Call(string action, string query) => GameServer.Program.Actions[action](HttpUtility.ParseQueryString(query));

	/// <summary>
	/// A player on the server with the experience given, on the board the lobby shows.
	/// </summary>
	static CommanderInfo Player(string name, int exp)
	{
		// The name plus the rising seed gives a fresh server id on each call, while Name carries
		// the shown name, so the Admiral of two tests is two players.
		var p = PlayerController.GetOrCreate(name + seed++);
		p.Name = name;
		p.Experience = exp;
		// Posts the score to the betaflags board so the player appears on it with his experience.
		Call("Leaderboard/PositionOrMax", "nameLeaderboard=betaflags&userID=" + p.ID + "&score=" + exp);
		return p;
	}

	/// <summary>
	/// Prefix match, so a test names only the start of a line, e.g. a statistic without its
	/// trailing fields.
	/// </summary>
	bool Logged(string line) { lock (log) return log.Any(x => x.StartsWith(line)); }

	/// <summary>
	/// The last 15 log lines, used as assert messages; with fewer lines Skip gets a negative count
	/// and returns them all.
	/// </summary>
	string Tail { get { lock (log) return string.Join("\n", log.Skip(log.Count - 15)); } }

	static bool Pump(Func<bool> done) => LocalServer.Pump(done);

	/// <summary>
	/// The player, whose id the device has saved, on a board band of his own: two players above him, seven below.
	/// </summary>
	static (CommanderInfo me, List<CommanderInfo> board) Board()
	{
		// boards only grows, so each call's band is 100 higher: the first gives scores 1100 down
		// to 1010 in steps of 10, the next 1200 to 1110. The newest board therefore sits above
		// earlier tests' players, and the asserts can expect positions 1 to 10.
		int band = 1000 + 100 * ++boards;
		var board = Enumerable.Range(0, 10).Select(i => Player(i == 2 ? "Admiral" : "Rival" + i, band - i * 10)).ToList();
		var me = board[2];
		// Gives the player one unit per available ship kind, with empty slots, so the lobby and
		// the upgrader have a fleet to read.
		me.Fleet.units.Units = FleetData.availableShip.Select(x => new GroupUnitInfo.Unit { id = x.Key, expUnblock = x.Value, defence = new GroupUnitInfo.Slot(), speed = new GroupUnitInfo.Slot(), rotate = new GroupUnitInfo.Slot(), attackSide = new GroupUnitInfo.Slot(), capture = new GroupUnitInfo.Slot() }).ToList();
		// The key the load reads for a saved profile; the first test asserts it after a new
		// profile is created.
		PlayerPrefs.SetString("IDUser_BattleshipsV2", me.ID);
		return (me, board);
	}

	/// <summary>
	/// The scene after the load, once the lobby has built its last screen.
	/// </summary>
	(StartGame start, Game game) Lobby(Action<Store> setup = null)
	{
		var (start, store) = Scene();
		// Setup runs after the store exists but before any frame, so its changes reach the load.
		setup?.Invoke(store);
		// The review screen is the last the lobby builds; on a timeout the whole log is the
		// failure message.
		Assert.True(Pump(() => Shown<ReviewRenderSettings>().Any()), string.Join("\n", log));
		return (start, StartedGame.Of(start));
	}

	[Fact]
	public void LoadGameCreatesTheProfileOnTheServerSavesItAndOpensTheLobby()
	{
		// With no saved id, the load must create a new profile named Pirate and save its id and
		// name.
		var (start, store) = Scene();
		store.achievments.Add(new Gamemaker.AchievmentSystem.AchievmentSimple.AchievmentSimpleData { id = "ach_fleet", name = "BigFleet", score = 1 });
		Assert.True(Pump(() => Logged("Show screen lobby_opened")));
		var game = StartedGame.Of(start);
		Assert.IsType<StateLobby>(game.StateControllerGame.State);
		var id = PlayerPrefs.GetString("IDUser_BattleshipsV2");
		Assert.Equal((id, "Pirate"), (game.User.Info.Value.ID, PlayerPrefs.GetString("Name_BattleshipsV2")));
		Assert.Equal(PlayerController.Profiles[id].Name, game.User.Info.Value.Name);
		// ach_fleet, with a score of 1, is completed during the load and its progress is reported.
		Assert.True(game.Achievments[0].StateData.isCompleted && Logged("Report achievment progress ach_fleet"));
		Assert.Equal(4, game.Shop.Products.Count);
		string declined = null;
		// Without testApprove the store declines gold_small, and deal_free is unavailable; the
		// second handler appends, giving both reasons in call order.
		game.Purchasing.BuyProductID("gold_small", null, x => declined = x);
		game.Purchasing.BuyProductID("deal_free", null, x => declined += " " + x);
		Assert.Equal("PaymentDeclined ProductUnavailable", declined);
		// Log lines for the scheduled notification and for the finished load, whose fight count is
		// still 0.
		Assert.True(Logged("Notification 3 in 7.00:00:00") && Logged("Statistic State LoadGame_Finished FightStart=0"));
	}

	[Fact]
	public void LoadGameLoadsTheSavedProfileAndBefriendsThePlayerWhoseInviteOpenedTheGame()
	{
		var (me, board) = Board();
		var (start, store) = Scene();
		store.achievments.Add(new Gamemaker.AchievmentSystem.AchievmentSimple.AchievmentSimpleData { id = "ach_friend", name = "Friend1", score = 1 });
		EngineLoop.Frame();
		// The enemy the server picks is already a friend, the inviter follows him: the lobby sorts the
		// enemy's row to the front and adds a row for the inviter after it.
		Call("Player/AddFriend", "userID=" + me.ID + "&friendID=" + board[1].ID);
		// The invite carries board[5]'s id in its friendinvite parameter. The event's delegate is
		// read from its static field by reflection and called as a received link would be.
		var link = new Firebase.DynamicLinks.ReceivedDynamicLink { Url = new Uri("https://play.google.com/store/apps/details?id=com.ZalvoVel.Battleships&friendinvite=" + board[5].ID) };
		((EventHandler<Firebase.DynamicLinks.ReceivedDynamicLinkEventArgs>)typeof(Firebase.DynamicLinks.DynamicLinks).GetField("DynamicLinkReceived", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
			(null, new Firebase.DynamicLinks.ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = link });
		Assert.True(Pump(() => Shown<ReviewRenderSettings>().Any()));
		var game = StartedGame.Of(start);
		Assert.Equal((me.ID, "Admiral", me.ID), (game.User.Info.Value.ID, game.User.Info.Value.Name, PlayerPrefs.GetString("IDUser_BattleshipsV2")));
		Assert.True(Logged("Event LoadGame_InvitedFriend"));
		// The friend added on the server comes first, then the inviter.
		Assert.Equal(new[] { board[1].ID, board[5].ID }, game.User.friends.Select(x => x.id));
		// Exactly one row carries Rival1's name and shows the friend marker.
		Assert.Single(Shown<LeaderboardRowSettings>(), x => x.namePlayer.text == "Rival1" && x.friendMarker.gameObject.activeSelf);
		Assert.True(game.Achievments[0].StateData.isCompleted);
	}

	[Fact]
	public void TheUnlockPanelShowsTheNextItemAndTheFightsLeftThenFillsUpToTheExperience()
	{
		var me = Board().me;
		// Each fight is worth 10 experience in the panel's counts.
		PlayerPrefs.SetInt("RewardExpForFight", 10);
		Lobby(s =>
		{
			// The previous item lies 50 below the player's experience and the next, the Fort, 30
			// above: a span of 80 with the player 50 into it.
			s.bazaUpgradeData.upgrades.Add(new Battleships.Baza.UpgradeInfoData { id = "cannon1", nameKey = "Cannon", requiredExp = me.Experience - 50 });
			s.bazaUpgradeData.upgrades.Add(new Battleships.Baza.UpgradeInfoData { id = "building3", nameKey = "Fort", requiredExp = me.Experience + 30 });
			var panel = Settings<Battleships.User.ItemUnlock.ProgressUnlockItemSettigs>(s, "ProgressUnlockItem");
			panel.previewsPlace.Add(new Battleships.User.ItemUnlock.PreviewBinding { idItem = "building3", image = Make("preview", typeof(Image)).GetComponent<Image>() });
			// Parented under the panel so the shown copy holds its own copy of the image, since
			// Instantiate remaps references inside the hierarchy.
			panel.previewsPlace[0].image.transform.SetParent(panel.transform);
			panel.images.Add(new Battleships.User.ItemUnlock.ProgressUnlockItemRender.ItemPreview { idItem = "building3" });
		});
		Assert.True(Pump(() => Shown<Battleships.User.ItemUnlock.ProgressUnlockItemSettigs>().Any()));
		var shown = Shown<Battleships.User.ItemUnlock.ProgressUnlockItemSettigs>().Single();
		// Shown under the root object created in Scene.
		Assert.Equal("RootProgreesItemPanel", shown.transform.parent.name);
		// It first shows the score one fight earlier, 50 - 10 = 40, so (80 - 40) / 10 = 4 fights
		// are left, and the Fort's preview is on.
		Assert.Equal(("Fort", "4", "40", true), (shown.nameItem.text, shown.counterFights.text, shown.counterScore.text, shown.previewsPlace[0].image.gameObject.activeSelf));
		// The animation event is sent by hand; two seconds then let the bar fill to 50 of 80 with
		// 3 fights left.
		shown.OnAnimationEvent("opened");
		EngineLoop.RunFor(2);
		Assert.Equal(("3", "50", 50 / 80f), (shown.counterFights.text, shown.counterScore.text, shown.progressBar.fill.fillAmount));
	}

	[Fact]
	public void TheLockedChestCountsDownAfterAnUnlockResumesTheSavedTimeAndOpensWhenItEnds()
	{
		var settings = Make("chest", typeof(Battleships.User.ItemUnlock.LockedTimeItemSettings)).GetComponent<Battleships.User.ItemUnlock.LockedTimeItemSettings>();
		var button = settings.GetComponent<Button>();
		var chest = new Battleships.User.ItemUnlock.LockedTimeItem(settings.gameObject);
		// A new chest waits behind its loading mark with its button off.
		Assert.True(settings.loading.gameObject.activeSelf && !button.interactable);
		chest.RunTimer(5, 0, false);
		EngineLoop.Frame();
		// These arguments give no lock time, matching NextTimeLocked(5, 0, false) == 0, so nothing
		// is saved.
		Assert.False(PlayerPrefs.HasKey("TimeLocked"));
		chest.RunTimer(5, 5, false);
		EngineLoop.Frame();
		// Now 7200 seconds are locked: the hours field shows 2 and the loading mark is hidden.
		Assert.Equal((true, "2", false), (settings.timeHours.gameObject.activeSelf, settings.timeHours.text, settings.loading.gameObject.activeSelf));
		Assert.Equal(7200, JsonUtility.FromJson<Battleships.User.ItemUnlock.LockedTimeItem.TimeStemp>(PlayerPrefs.GetString("TimeLocked")).leftSec);
		// Lock times for other argument sets, checked as plain numbers.
		Assert.Equal((0, 180, 120, 3600, 7920), (chest.NextTimeLocked(5, 0, false), chest.NextTimeLocked(5, 0, true), chest.NextTimeLocked(5, 1, false), chest.NextTimeLocked(15, 3, false), chest.NextTimeLocked(25, 2, true)));
		chest.Destroy();

		var saved = new Battleships.User.ItemUnlock.LockedTimeItem.TimeStemp { leftSec = 120 };
		// A saved stamp of 120 s written 118 s ago leaves about 2 s, which the new chest must
		// resume instead of starting over.
		saved.Write(DateTime.Now.AddSeconds(-118));
		PlayerPrefs.SetString("TimeLocked", JsonUtility.ToJson(saved));
		settings = Make("chest", typeof(Battleships.User.ItemUnlock.LockedTimeItemSettings)).GetComponent<Battleships.User.ItemUnlock.LockedTimeItemSettings>();
		chest = new Battleships.User.ItemUnlock.LockedTimeItem(settings.gameObject);
		chest.Unlock(true);
		chest.RunTimer(5, 0, false);
		EngineLoop.Frame();
		// With those seconds left, the minutes field reads 1 and the button stays off.
		Assert.Equal((true, "1", false), (settings.timeMinutes.gameObject.activeSelf, settings.timeMinutes.text, settings.GetComponent<Button>().interactable));
		// Real time, since the stamp is measured against the clock; 2.5 s passes the end, so the
		// chest opens and its saved key is removed.
		EngineLoop.RunRealtime(2.5f);
		Assert.True(settings.GetComponent<Button>().interactable && !PlayerPrefs.HasKey("TimeLocked"));
	}

	[Fact]
	public void TheLobbyShowsTheBoardTheEnemyAndFriendsChangesTheNicknameInvitesAndAsksForAReview()
	{
		var (me, board) = Board();
		Call("Player/AddFriend", "userID=" + me.ID + "&friendID=" + board[5].ID);
		// The post named ShareInviteFriend gives the invite its text and image.
		var start = Lobby(s => s.post.Add(new Platforms.Post.PostData { namePost = "ShareInviteFriend", title = "Join", shortMessageFromUser = "Join me", messageFromUser = "Join me", urlImage = "https://example.com/a.png" })).start;
		// Rows with an empty position are skipped, leaving the board's rows in order.
		var rows = Shown<LeaderboardRowSettings>().Where(x => x.position.text != "").ToList();
		// For each of the ten players: position i + 1, name and experience, the attack button only
		// on the two above the player, and the friend marker only on board[5].
		Assert.Equal(board.Select((p, i) => (i + 1 + "", p.Name, p.Experience + "", i < 2, i == 5)),
			rows.Take(10).Select(r => (r.position.text, r.namePlayer.text, r.score.text, r.attack.gameObject.activeSelf, r.friendMarker.gameObject.activeSelf)));
		var screen = Shown<LobbyRenderSettings>().Single();
		// The fight button names the enemy, Rival1, the player just above.
		Assert.Equal("Rival1", screen.startFight.GetComponentInChildren<Text>().text);
		// With no board rows loaded, the player's own row is the first.
		Assert.Single(StateLeaderboads.Rows(StartedGame.Of(start), new List<FlagStats>(), 0, out var own));
		Assert.Equal(1, own.position);

		rows[2].changedNickname.onClick.Invoke();
		var rename = Shown<ChangeNicknameSettings>().Single();
		Assert.Equal("Admiral", rename.oldName.text);
		// The spaces are trimmed before the name is sent.
		rename.input.text = " Commodore ";
		Assert.True(rename.confirm.interactable);
		rename.confirm.onClick.Invoke();
		Assert.True(Pump(() => me.Name == "Commodore"));
		// Row 2 is the player's own.
		Assert.Equal(("Commodore", "Commodore"), (rows[2].namePlayer.text, PlayerPrefs.GetString("Name")));

		var friends = screen.GetComponentInChildren<FriendsRenderSettings>(true);
		friends.inviteFriend.onClick.Invoke();
		Assert.True(friends.processing.gameObject.activeSelf);
		Assert.True(Pump(() => Logged("Application.OpenURL: mailto:")), Tail);
		// The link in the opened URL is escaped twice, so it is unescaped twice before the
		// player's id is found.
		Assert.Contains("friendinvite=" + me.ID, Uri.UnescapeDataString(Uri.UnescapeDataString(log.Last(x => x.StartsWith("Application.OpenURL")))));
		// Returning focus to the app ends the invite's processing state.
		start.SendMessage("OnApplicationFocus", true);
		Assert.True(Pump(() => friends.inviteFriend.gameObject.activeSelf && !friends.processing.gameObject.activeSelf));

		// A yes to the first question, then a no to the second: the first answer stays.
		var review = Shown<ReviewRenderSettings>().Single();
		review.open.onClick.Invoke();
		review.yes.onClick.Invoke();
		review.no.onClick.Invoke();
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("Review1"), PlayerPrefs.GetInt("Review2")));
	}

	[Fact]
	public void ALobbyThatCannotReachTheServerWaitsForItAndLoadsAgain()
	{
		Board();
		var (start, store) = Scene();
		EngineLoop.Frame();
		var game = StartedGame.Of(start);
		Assert.True(Pump(() => game.StateControllerGame.State is StateLobby));
		// Port 1 is refused, so every request fails while the lobby is open.
		game.Server.url = "http://localhost:1";
		// The message of the last loading screen shown is the one the wait writes to.
		var message = Shown<UISystem.LoadingBinding>().Last().message;
		Assert.True(Pump(() => message.gameObject.activeSelf && message.text == "NoInternet"));
		// With the server back, the lobby loads again up to its review screen, with the message
		// hidden and the enemy unchanged.
		game.Server.url = LocalServer.Url;
		Assert.True(Pump(() => Shown<ReviewRenderSettings>().Any()));
		Assert.False(message.gameObject.activeSelf);
		Assert.Equal("Rival1", Shown<LobbyRenderSettings>().Single().startFight.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void AttackStartsTheFightOnTheServerAgainstTheEnemyAndHandsOverToTheBattle()
	{
		var (me, board) = Board();
		var game = Lobby(s =>
		{
			s.modeData = new BattleShipsMode.BattleShipsModeData();
			// The current experience already reaches this upgrade; after the fight, its screen, a
			// NewShipSettings prefab named NewCannon, is shown and Showedcannon2 is saved.
			s.bazaUpgradeData.upgrades.Add(new Battleships.Baza.UpgradeInfoData { id = "cannon2", requiredExp = me.Experience });
			Screen(s, "NewCannon", typeof(NewShipSettings), typeof(Animator));
			// The loading screen's tip names a picture that its store does not hold.
			var loading = s.screens.Find(x => x.name == "Loading2").prefab;
			loading.AddComponent<Battleships.StoreImagesTip>();
			Make("tip", typeof(Battleships.TipSimpleSettings)).transform.SetParent(loading.transform);
			// The image key names no picture in the store, and the fight must still start.
			s.loadingTips.Add(new Battleships.LoadTipRender.LoadTipRenderData { keyTextTip = "Tip.Sail", keyImageTip = "missing", maxExpirence = int.MaxValue });
		}).game;
		Shown<LobbyRenderSettings>().Single().startFight.onClick.Invoke();
		Assert.True(Pump(() => Shown<AttackRenderSettings>().Any()));
		var attack = Shown<AttackRenderSettings>().Single();
		Assert.Equal(("Admiral", "Rival1"), (attack.namePlayer1.text, attack.namePlayer2.text));
		Assert.True(Pump(() => game.StateControllerGame.State is StateBattle battle && battle.Fight != null), Tail);
		var fight = ((StateBattle)game.StateControllerGame.State).Fight;
		// The server's fight pairs the player with the enemy and counts one started fight.
		Assert.Equal((me.ID, board[1].ID, 1), (fight.Player1ID, fight.Player2ID, me.Stats.FightsStart));

		// The battle itself is run by BattleTests: the fight is left as the victory screen leaves a
		// won fight whose result the server has not taken yet, and the battle's way back to the
		// lobby is taken.
		game.User.lastFight = new ResultBattle { idFight = fight.ID, idWinner = me.ID, expFight = fight.RewardExp };
		// Saved as the unsent result of the last fight; once the lobby has handed it in, the key
		// is gone.
		PlayerPrefs.SetString("DontSaveResultFight", JsonUtility.ToJson(game.User.lastFight));
		int exp = me.Experience, gold = me.MoneyPoint;
		// The battle's own way back, run as a task, leads to the lobby, which hands in the saved
		// result.
		new TaskManager.Task(((StateBattle)game.StateControllerGame.State).GoToLeaderboads());
		Assert.True(Pump(() => game.StateControllerGame.State is StateLobby && Shown<NewShipSettings>().Any()));
		// One win, the fight's experience and 100 more gold on the server.
		Assert.Equal((1, exp + fight.RewardExp, gold + 100, false), (me.Stats.FightsWin, me.Experience, me.MoneyPoint, PlayerPrefs.HasKey("DontSaveResultFight")));
		Assert.Equal(1, PlayerPrefs.GetInt("Showedcannon2"));
		Shown<NewShipSettings>().Single().ok.onClick.Invoke();
		Assert.True(Pump(() => Shown<ReviewRenderSettings>().Any()));
	}

	/// <summary>
	/// The shop screen with an item template and a place for each product of the server, the box and the gold reward screens.
	/// </summary>
	static void Shop(Store store)
	{
		var shop = Screen(store, "Shop", typeof(Battleships.Shops.ShopRenderSettings)).GetComponent<Battleships.Shops.ShopRenderSettings>();
		// Item view ids paired with place numbers; the tests look items up by place: 1 and 2 are
		// gold, deal1 the free box, deal2 the video box.
		foreach (var (view, place) in new[] { ("gold1", "1"), ("gold2", "2"), ("box_free", "deal1"), ("box_ads", "deal2") })
		{
			var item = Make(view, typeof(Battleships.Shops.ItemRenderSettings)).GetComponent<Battleships.Shops.ItemRenderSettings>();
			var slot = Make(place, typeof(Battleships.Shops.PlaceSettings)).GetComponent<Battleships.Shops.PlaceSettings>();
			(item.id, slot.numberPlace) = (view, place);
			item.transform.SetParent(shop.transform);
			slot.transform.SetParent(shop.transform);
			shop.items.Add(item);
			shop.places.Add(slot);
		}
		var box = Screen(store, "RewardBox", typeof(RewardBoxRenderSettings), typeof(Animator)).GetComponent<RewardBoxRenderSettings>();
		box.okPart.gameObject.AddComponent<Animator>();
		// One part entry per part tag that PartShipUtils.costSetupPart prices.
		box.parts.AddRange(PartShipUtils.costSetupPart.Keys.Select(x => new RewardBoxRenderSettings.PartData { tag = x, name = x }));
		var gold = Screen(store, "RewardGoldAds", typeof(RewardRenderSettings), typeof(Animator)).GetComponent<RewardRenderSettings>();
		// The gold reward's source renderer goes under its gold counter, and the source data gets
		// a spawn circle.
		Make("source", typeof(Battleships.Resources.SourceGoldRenderSetings)).transform.SetParent(gold.countGold.transform);
		gold.sourceResource.sourceData = new Battleships.Resources.SourceResource.SourceResourceData { spawnAreaCircle = new SpawnSystem.SpawnAreaCircle.SpawnAreaCircleData() };
	}

	[Fact]
	public void TheShopGivesTheFreeBoxLocksTheVideoProductAndSellsGoldOnlyWhenTheStorePays()
	{
		var me = Board().me;
		var game = Lobby(Shop).game;
		// The top menu's gold button opens the shop.
		Shown<TopMenuRenderSettings>().Single().topUpGold.onClick.Invoke();
		var items = Shown<Battleships.Shops.PlaceSettings>().ToDictionary(x => x.numberPlace, x => (x.price.text, x.GetComponentInChildren<Battleships.Shops.ItemRenderSettings>()));
		// Price labels by place, in the order the places are found.
		Assert.Equal(new[] { "usd", "usd", "free", "adsvideo" }, items.Values.Select(x => x.text));
		// The amount of the second gold product.
		Assert.Equal("6000", items["2"].Item2.amount.text);

		int parts = me.PartsShip.Sum(x => x.Count);
		items["deal1"].Item2.buttonItem.onClick.Invoke();
		Assert.True(Pump(() => Shown<RewardBoxRenderSettings>().Any()), Tail);
		var box = Shown<RewardBoxRenderSettings>().Single();
		// Each press takes the next part; once the box screen is destroyed, Unity's == null is
		// true and the loop ends.
		while (box != null)
		{
			box.okPart.onClick.Invoke();
			EngineLoop.RunFrames(20);
		}
		Assert.True(me.PartsShip.Sum(x => x.Count) > parts);
		// The client's profile catches up with the server's part count.
		Assert.True(Pump(() => game.User.Info.Value.PartsShip.Sum(x => x.Count) == me.PartsShip.Sum(x => x.Count)));
		// The free box is given once: its item hides and the product leaves the shop's list.
		Assert.False(items["deal1"].Item2.gameObject.activeSelf || game.Shop.Products.Exists(x => x.ID == "deal_free"));

		Func<bool> processing = () => Shown<Animator>().Any(x => x.name == "processingPrefab(Clone)");
		items["deal2"].Item2.buttonItem.onClick.Invoke();
		// The video product turns its button off while the video runs.
		Assert.False(items["deal2"].Item2.buttonItem.interactable);
		Assert.True(Pump(() => !processing()));

		int gold = me.MoneyPoint;
		var topMenu = Shown<TopMenuRenderSettings>().Single();
		items["1"].Item2.buttonItem.onClick.Invoke();
		Assert.True(processing());
		Assert.True(Pump(() => !processing()));
		// Without store approval, no gold and no payment are recorded.
		Assert.Equal((gold, 0), (me.MoneyPoint, me.Payments));
		// The store now approves only gold_small and the server takes any non-empty receipt, so
		// the same press buys 1000 gold.
		UnityEngine.Purchasing.UnityPurchasing.testApprove = id => id == "gold_small";
		GameServer.PlayerController.testPaid = receipt => !string.IsNullOrEmpty(receipt);
		items["1"].Item2.buttonItem.onClick.Invoke();
		Assert.True(Pump(() => topMenu.gold.text == (gold + 1000).ToString()), Tail);
		Assert.Equal((gold + 1000, 1), (me.MoneyPoint, me.Payments));
		Assert.True(Logged("Statistic State shop_purchased ProductID=gold_small"));
	}

	/// <summary>
	/// Seeds the engine's random source so that the editor's emulated video is watched to the end or closed early.
	/// </summary>
	static void VideoWatched(bool watched)
	{
		for (int seed = 0; ; seed++)
		{
			UnityEngine.Random.InitState(seed);
			// Reseeding with the found seed makes the game's next draw the tested value; this
			// local seed hides the static field.
			if (UnityEngine.Random.value > 0.5f == watched) { UnityEngine.Random.InitState(seed); return; }
		}
	}

	[Fact]
	public void ARewardedVideoWatchedToTheEndPaysItsRewardAndOneClosedEarlyAsksToWatchItAll()
	{
		var me = Board().me;
		var game = Lobby(s => { Shop(s); Screen(s, "DontCloseRewardVideo", typeof(Animator), typeof(Button)); }).game;
		int gold = me.MoneyPoint, shown = game.User.Info.Value.MoneyPoint;
		var results = new List<string>();
		VideoWatched(true);
		// Two callbacks: one with whether the video finished, one with a reward.
		game.RewardVideo.Show("UpgradeShip", "gold", x => results.Add("finished " + x), (x, reward) => results.Add(x + " " + reward.gold));
		Assert.True(game.RewardVideo.IsRewardShow);
		Assert.True(Pump(() => !game.RewardVideo.IsRewardShow));
		// The reward callback runs twice with 600 gold, first with gold as its text and then with
		// no text.
		Assert.Equal(new[] { "finished True", "gold 600", " 600" }, results);
		// The 600 gold reaches both the server and the client's profile, and one view is counted.
		Assert.Equal((gold + 600, shown + 600, 1), (me.MoneyPoint, game.User.Info.Value.MoneyPoint, me.Stats.ViewRewardAds));

		results.Clear();
		VideoWatched(false);
		game.RewardVideo.Show("UpgradeShip", "gold", x => results.Add("finished " + x), (x, reward) => results.Add(x + " " + reward.gold));
		Assert.True(Pump(() => !game.RewardVideo.IsRewardShow));
		// Closed early, the video brings no reward callback, the DontCloseRewardVideo screen opens
		// and the gold is unchanged.
		Assert.Equal(new[] { "finished False" }, results);
		Assert.True(Shown<Animator>().Any(x => x.name == "DontCloseRewardVideo(Clone)"));
		Assert.Equal(gold + 600, me.MoneyPoint);
	}

	/// <summary>
	/// The requests that the process sends over HTTP, as .NET's HTTP handler reports them.
	/// </summary>
	sealed class Requests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
	{
		readonly List<Uri> sent = new List<Uri>();
		readonly List<IDisposable> subscriptions = new List<IDisposable>();

		public List<Uri> To(string host) { lock (sent) return sent.FindAll(x => x.Host == host); }

		/// <summary>
		/// Subscribes to every DiagnosticListener as it appears, then in OnNext to the HTTP
		/// handler's listener.
		/// </summary>
		public Requests() => subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));

		public void OnNext(DiagnosticListener listener)
		{
			if (listener.Name == "HttpHandlerDiagnosticListener") subscriptions.Add(listener.Subscribe(this));
		}

		public void OnNext(KeyValuePair<string, object> e)
		{
			// The request event's payload is read by reflection through its Request property; the
			// lock is needed because events come on the sending threads.
			if (e.Key == "System.Net.Http.Request") lock (sent) sent.Add(((HttpRequestMessage)e.Value.GetType().GetProperty("Request").GetValue(e.Value)).RequestUri);
		}

		public void OnCompleted() { }
		public void OnError(Exception error) { }
		public void Dispose() => subscriptions.ForEach(x => x.Dispose());
	}

	/// <summary>
	/// Throws from depth + 1 nested local calls so that the stack trace is long; Thrown(20) gives
	/// more than 500 characters, as the test asserts.
	/// </summary>
	static Exception Thrown(int depth)
	{
		try { Throw(depth); } catch (Exception e) { return e; }
		return null;
		void Throw(int n) { if (n == 0) throw new InvalidOperationException("boom"); Throw(n - 1); }
	}

	[Fact]
	public void AnalyticsEventsCarryThePlayersFightsAndExceptionsAreSentToTheCrashLogUpToTwenty()
	{
		// A game that has only the fake statistic, whose events show up in the log as Statistic
		// lines.
		var game = new Game(new GameObject("GameManager")) { Statistic = new StatisticHoover.StatisticFake(null, null) };
		game.StatisticInit();
		Helpers.Logger.Log.AddEvent("LoadGame", "Start");
		// Before the user is set, events carry no fight count; after it, FightStart=3 is added to
		// each.
		game.User = new Battleships.Users.User();
		game.User.Info.Value.Stats = new CommanderInfo.Statistics { FightsStart = 3 };
		Helpers.Logger.Log.AddEvent("Battle", "Reward", new Dictionary<string, string> { { "Box", "1" } });
		// AddAction joins category, action and label with underscores.
		Helpers.Logger.Log.AddAction("Shop", "Open", "gold");
		Assert.True(Logged("Statistic State LoadGame_Start ") && Logged("Statistic State Battle_Reward Box=1, FightStart=3") && Logged("Statistic State Shop_Open_gold FightStart=3"));

		using (var requests = new Requests())
		{
			var error = Thrown(20);
			// 21 logged exceptions, one more than the crash log sends.
			for (int i = 0; i < 21; i++) UnityEngine.Debug.LogException(error);
			Assert.True(Pump(() => requests.To("script.google.com").Count >= 20));
			// Thirty more frames leave time for a 21st request, which must not come.
			EngineLoop.RunFrames(30);
			var sent = requests.To("script.google.com");
			Assert.Equal(20, sent.Count);
			var fields = HttpUtility.ParseQueryString(sent[0].Query);
			// The query's fields: the sheet, the action, the Exception kind, and the exception's
			// type with its message.
			Assert.Equal(("Log", "SetData3", "Exception", "InvalidOperationException: boom"), (fields["sheet"], fields["action"], fields["val1"], fields["val3"]));
			Assert.True(error.StackTrace.Length > 500);
			// The stack trace is cut to its first 500 characters.
			Assert.Equal(error.StackTrace.Remove(500), fields["val4"]);
		}
		// The failed sends are reported as an HTTPError statistic naming the host.
		Assert.True(Pump(() => Logged("Statistic Error HTTPError TextError=https://script.google.com/")));
	}
}
