/*
 * Sets up, runs and tears down one two-sided ship battle. The constructor fills a player template,
 * clones it once per side, and adjusts each clone's ship stats from that side's unit list. The
 * second side is then scaled by tutorial level, win count and stored figures. Bases are built from
 * scene markers, and base capture and the battle timer are wired to EndBattle. StartBattle must
 * follow construction to activate players, AIs, bases and the pause menu. EndBattle keeps the
 * "Win" PlayerPrefs counter within 0..7 and stores a seconds-per-resource figure that the next
 * constructor reads. Destroy removes scene objects, while Dispose only drops references.
 */
using Battleships.Baza;
using Battleships.Camera;
using Battleships.Players;
using Battleships.Ships;
using static Battleships.Ships.SourceShips;
using DG.Tweening;
using Gamemaker.Misc;
using Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;
using Battleships.Cannons;
using static CommanderData.GroupUnitInfo;
using EffectSystem;
using SteamBattleData;
using Battleships.Levels;
using CommanderData;
using UnityEngine.UI;
using UISystem;
using Battleships.UpgraderShips;

namespace Battleships.Modes
{
	/// <summary>
	/// The constructor needs a scene object named "AreaForCamera(S)" with a Collider, and a
	/// "BaseColony" ColonyPlaceComponent for each side. Both bases are dereferenced unconditionally
	/// once the marker loop ends.
	/// </summary>
	public class BattleShipsMode : IDisposable
	{
		public Battleships.Camera.CameraStreamBattleController View { get; set; }
		/// <summary>
		/// Assigned only by SetupPlayers, depending on the mode, and otherwise null, which is why
		/// every use goes through the ?. operator.
		/// </summary>
		private Battleships.Players.BattlePlayerAI player1AI;
		private Battleships.Players.BattlePlayerAI player2AI;

		private TaskManager.Task upMoney;
		private TaskManager.Task timeFight;

		public Baza.Baza bazaPlayer1;
		public Baza.Baza bazaPlayer2;

		private BattleShipsModeData data;
		private BattleShipsModeRenderSettings settings;

		/// <summary>
		/// Set by EndBattle. The base-capture and timer callbacks check it, so when several end
		/// conditions fire only the first one ends the battle.
		/// </summary>
		private bool isEndFight;

		/// <summary>
		/// Holds Time.time from StartBattle, and EndBattle divides the elapsed time since then by
		/// the resources player 1 collected.
		/// </summary>
		public float TimeStartFight { get; private set; }

		private bool pause = false;

		private BattleTimer battleTimer;

		public PauseBattleRender pauseRender;
		public Action CompleteMission;
		public Action FailMission;
		public Battleships.Players.BattlePlayer player1;
		public Battleships.Players.BattlePlayer player2;
		/// <summary>
		/// Reset to false by StartBattle and set to true only by the pause menu's surrender
		/// handler, just before EndBattle.
		/// </summary>
		public bool capitualtion;

		private BattleScoreSettings scoreSettings;

		private GameObject advisorModelInstance;
		private GameObject hud;

		/// <summary>
		/// Handle to the delayed time freeze scheduled by Pause. Resume cancels it, so a quick
		/// resume is not followed by a late freeze.
		/// </summary>
		private Timer pauseEnabling;

		public BattleShipsMode(GameObject model, BattleShipsModeData data, Battleships.Baza.BazaSpawnData spawnDataPlayer1, Battleships.Baza.BazaSpawnData spawnDataPlayer2, CommanderData.CommanderInfo.Statistics stats, int tutorial = 0, bool collectStats = false)
		{
			this.data = data;
			this.settings = model.GetComponent<BattleShipsModeRenderSettings>();

			// These template fields are set before either clone is made, so both sides inherit
			// prices and ship sources. Player 2 later overrides side and kindShips.
			this.data.player.priceShips = this.data.priceShips;
			this.data.player.side = Side.First;
			this.data.player.kindShips = this.data.shipsPlayer1.ConvertAll(x => x.id).ToArray();
			this.data.player.builderData.sourceData = this.data.ships;

			hud = Form.Create(settings.battleHUD, "CanvasUnscale");

			scoreSettings = hud.gameObject.GetComponent<BattleScoreSettings>();

			// Both score displays start at "0"; later entries come from each base's
			// CountDestroyed().
			scoreSettings.scoreSide1.AddValue("0");
			scoreSettings.scoreSide2.AddValue("0");

			// The tutorial and difficulty multipliers below always read base values from
			// this.data.player rather than from copy, so each factor applies once to the template
			// value.
			var copy = Copier.Clone(this.data.player);


			// Tutorial 1 gives player 1 a start amount of 50 and shun speed ×1.4; tutorial 2 gives
			// 200 and ×1.2. Both double shun damage, and any other value leaves the copy
			// unchanged.
			switch (tutorial)
			{
				case 1:
					copy.counterPeopleData.counterData.startAmount = 50f;
					copy.builderData.sourceData.shun.capturerData.disasterData.damage = this.data.player.builderData.sourceData.shun.capturerData.disasterData.damage * 2;
					copy.builderData.sourceData.shun.engineData.speedMove *= 1.4f;
					break;
				case 2:
					copy.counterPeopleData.counterData.startAmount = 200f;
					copy.builderData.sourceData.shun.capturerData.disasterData.damage = this.data.player.builderData.sourceData.shun.capturerData.disasterData.damage * 2;
					copy.builderData.sourceData.shun.engineData.speedMove *= 1.2f;
					break;
			}


			var instace = UpgraderShip.Instance;

			// The seven ship kinds are customised with the matching unit from shipsPlayer1;
			// FirstOrDefault passes null when no unit has that id. The occupation source is
			// matched to the id "occupier".
			instace.Customize(copy.builderData.sourceData.shun, this.data.shipsPlayer1.FirstOrDefault(x => { return x.id == "shun"; }));
			instace.Customize(copy.builderData.sourceData.frig, this.data.shipsPlayer1.FirstOrDefault(x => { return x.id == "frig"; }));
			instace.Customize(copy.builderData.sourceData.kamikaze, this.data.shipsPlayer1.FirstOrDefault(x => { return x.id == "kamikaze"; }));
			instace.Customize(copy.builderData.sourceData.pyro, this.data.shipsPlayer1.FirstOrDefault(x => { return x.id == "pyro"; }));
			instace.Customize(copy.builderData.sourceData.occupation, this.data.shipsPlayer1.FirstOrDefault(x => { return x.id == "occupier"; }));
			instace.Customize(copy.builderData.sourceData.linkor, this.data.shipsPlayer1.FirstOrDefault(x => { return x.id == "linkor"; }));
			instace.Customize(copy.builderData.sourceData.remtoksmall, this.data.shipsPlayer1.FirstOrDefault(x => { return x.id == "remtoksmall"; }));


			player1 = new Battleships.Players.BattlePlayer(UnityEngine.Object.Instantiate(settings.playerModel, settings.GetComponent<Transform>()), copy, 1, collectStats);
			View = new CameraStreamBattleController(new CameraGodView(data.settingsCamera));
			// The collider's bounds are handed to the camera controller together with the camera's
			// current position.
			var bounds = GameObject.Find("AreaForCamera(S)").GetComponent<Collider>().bounds;

			View.SetupLocation(View.godView.Camera.GetComponent<Transform>().position, bounds);
			
			// This stops the base's people spawner once an increase would reach Max; for example,
			// with Max 100 and amount 95, an increase of 5 gives 100 ≥ 100. bazaPlayer1 is only
			// assigned further down the constructor, so this relies on the counter not changing
			// before then.
			player1.People.Counter.onIncrease += (x) =>
			{
				if (player1.People.Counter.Amount.Value + x >= player1.People.Counter.Max.Value)
				{
					bazaPlayer1.SourcesPeople.StopSpawnGenerator();
				}
			};

			// This restarts the spawner whenever a decrease leaves the amount below Max.
			player1.People.Counter.onDecrease += (x) =>
			{
				if (player1.People.Counter.Amount.Value - x < player1.People.Counter.Max.Value)
				{
					bazaPlayer1.SourcesPeople.StartSpawnGenerator(player1.Side);
				}
			};
			// A second clone from the template becomes player 2, so none of player 1's tutorial
			// changes or customisation carry over.
			copy = Copier.Clone(this.data.player);
			// "Win" is the counter EndBattle keeps within 0..7.
			int win = PlayerPrefs.GetInt("Win");

			// These calls run before the Customize calls below, which read the shipsPlayer2
			// entries.
			CircleComplexyManager.My.EqualShips(this.data.shipsPlayer1, this.data.shipsPlayer2, win);
			CircleComplexyManager.My.UpgradeUnits(this.data.shipsPlayer2);
			instace.Customize(copy.builderData.sourceData.shun, this.data.shipsPlayer2.FirstOrDefault(x => { return x.id == "shun"; }));
			instace.Customize(copy.builderData.sourceData.frig, this.data.shipsPlayer2.FirstOrDefault(x => { return x.id == "frig"; }));
			instace.Customize(copy.builderData.sourceData.kamikaze, this.data.shipsPlayer2.FirstOrDefault(x => { return x.id == "kamikaze"; }));
			instace.Customize(copy.builderData.sourceData.pyro, this.data.shipsPlayer2.FirstOrDefault(x => { return x.id == "pyro"; }));
			instace.Customize(copy.builderData.sourceData.occupation, this.data.shipsPlayer2.FirstOrDefault(x => { return x.id == "occupier"; }));
			instace.Customize(copy.builderData.sourceData.linkor, this.data.shipsPlayer2.FirstOrDefault(x => { return x.id == "linkor"; }));
			instace.Customize(copy.builderData.sourceData.remtoksmall, this.data.shipsPlayer2.FirstOrDefault(x => { return x.id == "remtoksmall"; }));

			// Outside EvE, the second side's collection interval comes from the figure EndBattle
			// stored. Elapsed seconds divided by zero collected resources gives infinity, and that
			// case falls back to 3.
			if (data.modePlay != SteamBattleData.ModePlay.EvE)
			{
				var speedCollect = CircleComplexyManager.My.SpeedCollectResourceUser;
				// This clamp writes back to the manager property, capping it at 4.
				if (CircleComplexyManager.My.SpeedCollectResourceUser > 4)
				{
					CircleComplexyManager.My.SpeedCollectResourceUser = 4;
				}
				if (float.IsInfinity(speedCollect))
				{
					speedCollect = 3;
					copy.collectPeople.IntervalTakeResource = speedCollect;

				}
				else
				{
					copy.collectPeople.IntervalTakeResource = speedCollect;
				}

				// In the tutorial the second side collects at a 2 ratio, its shun has half the
				// template health, and it starts with 300.
				if (tutorial == 1 || tutorial == 2)
				{
					copy.collectPeople.precent01CollectPeople = 2;

					copy.builderData.sourceData.shun.healthData.startAmount = this.data.player.builderData.sourceData.shun.healthData.startAmount * 0.5f;
					copy.counterPeopleData.counterData.startAmount = 300;
				}
				else
				{

					// The enemy shun is weakened while the player has few wins and restored step
					// by step as FightsWin grows. Example: FightsWin 6 gives 0.7x damage and 0.9x
					// health; 9 and above keeps the template values.
					if (stats.FightsWin < 5)
					{
						// Below 5 wins, the shun gets half damage and 0.75× health, and the start
						// amount is 100.
						copy.builderData.sourceData.shun.capturerData.disasterData.damage = 
							this.data.player.builderData.sourceData.shun.capturerData.disasterData.damage * 0.5f;
						copy.builderData.sourceData.shun.healthData.startAmount = 
							this.data.player.builderData.sourceData.shun.healthData.startAmount * 0.75f;
						copy.counterPeopleData.counterData.startAmount = 100f;

					}
					// These checks use exact equality and none overlap, so at most one branch
					// applies. Only 5 also sets the start amount to 100, and 8 changes damage
					// only.
					if (stats.FightsWin == 5)
					{

						copy.builderData.sourceData.shun.capturerData.disasterData.damage =
							this.data.player.builderData.sourceData.shun.capturerData.disasterData.damage * 0.6f;
						copy.builderData.sourceData.shun.healthData.startAmount =
							this.data.player.builderData.sourceData.shun.healthData.startAmount * 0.85f;
						copy.counterPeopleData.counterData.startAmount = 100f;
					}

					if (stats.FightsWin == 6)
					{
						copy.builderData.sourceData.shun.capturerData.disasterData.damage =
							this.data.player.builderData.sourceData.shun.capturerData.disasterData.damage * 0.7f;
						copy.builderData.sourceData.shun.healthData.startAmount =
							this.data.player.builderData.sourceData.shun.healthData.startAmount * 0.9f;
					}
					if (stats.FightsWin == 7)
					{
						copy.builderData.sourceData.shun.capturerData.disasterData.damage =
							this.data.player.builderData.sourceData.shun.capturerData.disasterData.damage * 0.8f;
						copy.builderData.sourceData.shun.healthData.startAmount =
							this.data.player.builderData.sourceData.shun.healthData.startAmount * 0.95f;
					}


					if (stats.FightsWin == 8)
					{
						copy.builderData.sourceData.shun.capturerData.disasterData.damage =
							this.data.player.builderData.sourceData.shun.capturerData.disasterData.damage * 0.9f;
					}

					
					// Later checks overwrite earlier ones: below 2 gives 1.4, 2–3 gives 1.3, 4
					// gives 1.1, 5 gives 1.0, 6 gives 0.9, and 7 or more gives 0.7. For example, 6
					// first sets 1.3, then 1.0, then 0.9, and the ≥7 check fails.
					var winEnemy = PlayerPrefs.GetInt("Win");

					if (winEnemy < 2)
					{
						copy.collectPeople.precent01CollectPeople = 1.4f;
					}
					else
					{
						copy.collectPeople.precent01CollectPeople = 1.3f;

						if (winEnemy == 4)
						{
							copy.collectPeople.precent01CollectPeople = 1.1f;
						}
						if (winEnemy >= 5)
						{
							copy.collectPeople.precent01CollectPeople = 1.0f;
						}
						if (winEnemy >= 6)
						{
							copy.collectPeople.precent01CollectPeople = 0.9f;
						}

						if (winEnemy >= 7)
						{
							copy.collectPeople.precent01CollectPeople = 0.7f;

						}

					}


				}

			}




			// Side and ship kinds are set only after all stat changes, right before BattlePlayer
			// is built from the copy.
			copy.side = Side.Second;
			copy.kindShips = this.data.shipsPlayer2.ConvertAll(x => x.id).ToArray();



			player2 = new Battleships.Players.BattlePlayer(UnityEngine.Object.Instantiate(settings.playerModel, settings.GetComponent<Transform>()), copy, 1, collectStats);

			// Same spawner cap as player 1, tied to bazaPlayer2.
			player2.People.Counter.onIncrease += (x) =>
			{
				if (player2.People.Counter.Amount.Value + x >= player2.People.Counter.Max.Value)
				{
					bazaPlayer2.SourcesPeople.StopSpawnGenerator();
				}
			};

			player2.People.Counter.onDecrease += (x) =>
			{
				if (player2.People.Counter.Amount.Value - x < player2.People.Counter.Max.Value)
				{
					bazaPlayer2.SourcesPeople.StartSpawnGenerator(player2.Side);
				}
			};

			// data.bazaData is one object passed to both bases, and its colonyHealthData.side is
			// overwritten just before each construction. The second base model is rotated 180°
			// about the up axis.
			ColonyPlaceComponent[] places = GameObject.FindObjectsOfType<ColonyPlaceComponent>();

			foreach (var place in places)
			{
				if (place.kind == "BaseColony" && place.side == Side.First)
				{
					data.bazaData.colonyHealthData.side = place.side;
					spawnDataPlayer1.baseSide = Side.First;

					bazaPlayer1 = new Baza.Baza(UnityEngine.Object.Instantiate(settings.bazaModelSide1, place.transform.position, Quaternion.identity), data.bazaData, spawnDataPlayer1);
					// When a building changes side, the first score shows the destroyed count and
					// the camera shakes.
					bazaPlayer1.ColonyHealth.onChangedSideBuilding += (x) =>
					{
						scoreSettings.scoreSide1.AddValue(bazaPlayer1.ColonyHealth.CountDestroyed().ToString());
						View.godView.Shake(1, (Vector3.forward + Vector3.right) * 0.1f, 10, 90, false, false);
					};

					// The first base passing to Side.Second means player 1 lost.
					bazaPlayer1.BaseSide.Subscribe(x => 
					{
						if(x == Side.Second)
						{
							if (!isEndFight)
							{
								EndBattle(player1);
								FailMission?.Invoke();
							}
						}
					});
				}

				if (place.kind == "BaseColony" && place.side == Side.Second)
				{
					data.bazaData.colonyHealthData.side = place.side;
					spawnDataPlayer2.baseSide = Side.Second;

					bazaPlayer2 = new Baza.Baza(UnityEngine.Object.Instantiate(settings.bazaModelSide2, place.transform.position, Quaternion.AngleAxis(180, Vector3.up)), data.bazaData, spawnDataPlayer2);

					bazaPlayer2.ColonyHealth.onChangedSideBuilding += (x) =>
					{
						// The enemy base also plays a sound on each building change and uses a
						// shorter shake than the first base.
						scoreSettings.scoreSide2.AddValue(bazaPlayer2.ColonyHealth.CountDestroyed().ToString());
						
						View.godView.Shake(1, (Vector3.forward + Vector3.right)*0.1f, 6, 90, false, false);

						AudioController.Play("enemy_building_destroy");
						
					};

					// The second base passing to Side.First means player 2 lost, so the mission
					// completes.
					bazaPlayer2.BaseSide.Subscribe(x =>
					{
						if (x == Side.First)
						{
							if (!isEndFight)
							{
								EndBattle(player2);
								CompleteMission?.Invoke();
							}
						}
					});
				}
			}

			// Runs after both players exist, because each AI is given a player.
			SetupPlayers(data.modePlay);

			// Moving the HUD to first sibling draws it behind later canvas children, such as the
			// advisor created next.
			hud.GetComponent<RectTransform>().SetAsFirstSibling();

			advisorModelInstance = Form.Create(settings.advisorModel, "CanvasUnscale");

			bazaPlayer1.SourcesPeople.Activate(Side.First);
			bazaPlayer2.SourcesPeople.Activate(Side.Second);

			// A static field, so it is replaced for every battle built.
			DamageComplexy.curveDamage = data.curveDamage;

			// A timer result of Side.First ends with player 2 losing and CompleteMission.
			// Side.Second ends with player 1 losing and FailMission.
			battleTimer = new BattleTimer(settings.battleTimer, data.timeFight, (x) => 
			{
				if(x == Side.First)
				{
					if (!isEndFight)
					{
						EndBattle(player2);
						CompleteMission?.Invoke();
					}
				}

				if (x == Side.Second)
				{
					if (!isEndFight)
					{
						EndBattle(player1);
						FailMission?.Invoke();
					}
				}
			});
		}

		/// <summary>
		/// The constructor also writes into player and bazaData. shipsPlayer1 and shipsPlayer2
		/// supply kindShips, Customize input and the AI rank sums.
		/// </summary>
		[Serializable]
		public class BattleShipsModeData
		{
			public SteamBattleData.ModePlay modePlay;

			[CopyDeep]
			public CameraGodViewSettings settingsCamera;

			[CopyDeep]
			public SourceShipsData ships;

			[CopyDeep]
			public PriceShip[] priceShips;

			[CopyDeep]
			public Battleships.Baza.Baza.BazaData bazaData;

			[CopyDeep]
			public Counter.CounterData timeFight;

			[CopyDeep]
			public Battleships.Players.BattlePlayer.BattlePlayerData player;

			[CopyDeep]
			public Battleships.Players.BattlePlayerAI.BattlePlayerAIData ai;

			[CopyDeep]
			public AnimationCurve curveDamage;

			[HideInInspector]
			public List<GroupUnitInfo.Unit> shipsPlayer1;

			[HideInInspector]
			public List<GroupUnitInfo.Unit> shipsPlayer2;
		}

		[Serializable]
		public class SideData
		{
			public string[] kindShips;
			public int rank;
		}

		/// <summary>
		/// Only clears references without destroying anything; Destroy is what removes scene
		/// objects.
		/// </summary>
		public void Dispose()
		{
			battleTimer = null;
			player1 = null;
			player2 = null;
			player1AI = null;
			player2AI = null;
			bazaPlayer1 = null;
			bazaPlayer2 = null;
			pauseRender = null;
			advisorModelInstance = null;
			hud = null;
		}

		/// <summary>
		/// Returns early when hud is null, as after Dispose. With full false, the settings
		/// GameObject is kept.
		/// </summary>
		public void Destroy(bool full = true)
		{
			if (this.hud == null)
				return;

			battleTimer?.Destroy();
			player1?.Destroy();
			player2?.Destroy();
			player1AI?.Destroy();
			player2AI?.Destroy();
			bazaPlayer1?.Destroy();
			bazaPlayer2?.Destroy();

			// Every IDestroy object in ObjectCollect is destroyed here, and the registry itself is
			// cleared at the end.
			ObjectCollect.Gets(x => x is IDestroy).ForEach(x => (x as IDestroy)?.Destroy());

			var collumns = GameObject.FindObjectsOfType<ColonyPlaceComponent>();
			collumns.ToList().ForEach((x) => UnityEngine.Object.Destroy(x.gameObject));

			if (advisorModelInstance != null) GameObject.Destroy(advisorModelInstance);

			if (full)
			{
				GameObject.Destroy(this.settings.gameObject);
			}

			this.settings = null;

			pauseRender?.Destroy();

			GameObject.Destroy(this.hud.gameObject);

			this.data = null;
			this.scoreSettings = null;
			upMoney?.Stop();
			upMoney = null;
			timeFight?.Stop();
			timeFight = null;
			CompleteMission = null;
			FailMission = null;
			View = null;
			pauseEnabling?.Cancel();
			pauseEnabling = null;

			ObjectCollect.Clear();
		}

		/// <summary>
		/// Each unit becomes (id, sum of three current ranks); for example, ranks 2, 1 and 3 give
		/// ("frig", 6). PvE drives only player 2, EvE drives both, and PlayerAndEconomicalBot or
		/// any other mode gets no AI.
		/// </summary>
		public void SetupPlayers(SteamBattleData.ModePlay modePlay)
		{
			var unitsShipsAI = data.shipsPlayer2.ConvertAll(x => new KeyValuePair<string, int>(x.id, x.attackSide.currentRank + x.capture.currentRank + x.defence.currentRank));
			switch (modePlay)
			{
				case SteamBattleData.ModePlay.PvE:
					this.player2AI = new Battleships.Players.BattlePlayerAI(this.data.ai, this.player2, unitsShipsAI);
					break;
				case SteamBattleData.ModePlay.PlayerAndEconomicalBot:
					break;
				case SteamBattleData.ModePlay.EvE:
					var unitsShipsAI2 = data.shipsPlayer1.ConvertAll(x => new KeyValuePair<string, int>(x.id, x.attackSide.currentRank + x.capture.currentRank + x.defence.currentRank));
					player1AI = new Battleships.Players.BattlePlayerAI(this.data.ai, this.player1, unitsShipsAI2);
					this.player2AI = new Battleships.Players.BattlePlayerAI(this.data.ai, this.player2, unitsShipsAI);
					break;
			}
		}

		/// <summary>
		/// The battle timer pauses at once. Time.timeScale is set to 0 through Timer.In with a 1.2
		/// argument, and the handle is kept so Resume can cancel it.
		/// </summary>
		public void Pause()
		{
			battleTimer.Pause();
			pause = true;
			this.pauseEnabling = Timer.In(1.2f, () => Time.timeScale = 0, 1);
		}

		public void Resume()
		{
			battleTimer.Unpause();
			pause = false;
			pauseEnabling?.Cancel();
			Time.timeScale = 1;
		}

		/// <summary>
		/// pauseRender is created once and its listeners are attached only then. Later calls just
		/// Show it again, so handlers never stack.
		/// </summary>
		public void StartBattle()
		{
			battleTimer.Play(bazaPlayer1, bazaPlayer2);

			TimeStartFight = Time.time;
			DamageComplexy.startFight = Time.time;
			capitualtion = false;

			player1.Activate();

			// In EvE mode (two bots) player 1 does not collect people by hand.
			if (data.modePlay != SteamBattleData.ModePlay.EvE)
			{
				player1.CollectorPeople.Activate(true);
			}


			player2.Activate();

			player1AI?.Start();
			player2AI?.Start();

			bazaPlayer1.Activate();
			bazaPlayer2.Activate();

			if (pauseRender == null)
			{
				pauseRender = new PauseBattleRender(settings.pauseModel);
				// The toggle pauses when switched on and resumes when switched off.
				pauseRender.OpenToggle.onValueChanged.AddListener(x =>
				{
					if (x)
					{
						pauseRender.OpenMenu();
						Pause();
					}
					else
					{
						Resume();
						pauseRender.CloseMenu();
					}
				});

				// Setting isOn to false raises onValueChanged when the toggle was on, which runs
				// Resume and CloseMenu a second time.
				pauseRender.OnContinue.AsObservable().Subscribe(x =>
				{
					Resume();
					pauseRender.CloseMenu();
					pauseRender.OpenToggle.isOn = false;
				});

				// Resume runs before EndBattle so the time scale is back to 1; this path ends the
				// battle without checking isEndFight.
				pauseRender.OnCapitulation.AsObservable().Subscribe(x =>
				{
					capitualtion = true;
					pauseRender?.CloseMenu();
					Resume();

					EndBattle(player1);
					FailMission?.Invoke();
				});

				pauseRender.Show();
			}
			else
			{
				pauseRender.Show();
			}

		}

		/// <summary>
		/// failPlayer's side picks every direction below. The stored win counter is clamped to 0..7
		/// and then lowered on a loss or raised on a win; for example, a stored 9 clamps to 7, a
		/// win writes nothing and a loss writes 6.
		/// </summary>
		public void EndBattle(Battleships.Players.BattlePlayer failPlayer)
		{
			battleTimer.Stop();
			isEndFight = true;

			// The camera rises 3 units, with 2 passed as the move's duration.
			View.godView.MoveTo(View.godView.Camera.GetComponent<Transform>().position + Vector3.up * 3f, 2f);

			int winPoints = PlayerPrefs.GetInt("Win", 0);

			if (winPoints < 0)
			{
				winPoints = 0;
			}

			if (winPoints > 7)
			{
				winPoints = 7;
			}

			if (failPlayer.Side == Side.First)
			{
				// On a player-1 loss, player 2's statistics take bazaPlayer2's
				// ColonyHealth.Count(), the first base is handed to Side.Second, and SaveWin runs
				// only on this branch.
				player2.StatisticsFight.buildingCaptured = bazaPlayer2.ColonyHealth.Count();

				if (winPoints > 0)
				{
					PlayerPrefs.SetInt("Win", winPoints - 1);
				}
				bazaPlayer1.ColonyHealth.Capitulation(Side.Second);
				CircleComplexyManager.My.SaveWin();
			}
			else
			{
				// On a player-2 loss, player 1's statistics take its own base's count and the
				// second base goes to Side.First.
				player1.StatisticsFight.buildingCaptured = bazaPlayer1.ColonyHealth.Count();
				if (winPoints < 7)
				{
					PlayerPrefs.SetInt("Win", winPoints + 1);
				}
				bazaPlayer2.ColonyHealth.Capitulation(Side.First);
			}

			player1?.Deactivate();
			player2?.Deactivate();

			player1AI?.Stop();
			player2AI?.Stop();

			upMoney?.Stop();
			timeFight?.Stop();

			bazaPlayer1?.Deactivate();
			bazaPlayer2?.Deactivate();


			// The losing side's ships die and the winning side's ships are only deactivated; null
			// entries are skipped.
			if (failPlayer.Side == Side.First)
			{
				player1.ShipBuilder.Ships().ForEach(x =>
				{
					if (x == null)
						return;
					x.Die();
				});

				player2.ShipBuilder.Ships().ForEach(x =>
				{
					if (x == null)
						return;
					x.Deactivate();
				});
			}
			else
			{
				player2.ShipBuilder.Ships().ForEach(x =>
				{
					if (x == null)
						return;
					x.Die();
				});

				player1.ShipBuilder.Ships().ForEach(x =>
				{
					if (x == null)
						return;
					x.Deactivate();
				});
			}


			UnityEngine.Debug.Log((Time.time - TimeStartFight) / player1.CollectorPeople.TotalTakedResource);

			// Seconds per collected resource, capped at 4, which the next constructor uses as the
			// second side's collection interval. For example, 120 s for 40 resources gives 3, and
			// 200 s for 40 gives 5, which is capped to 4.
			CircleComplexyManager.My.SpeedCollectResourceUser = (Time.time - TimeStartFight) / player1.CollectorPeople.TotalTakedResource;

			if (CircleComplexyManager.My.SpeedCollectResourceUser > 4)
			{
				CircleComplexyManager.My.SpeedCollectResourceUser = 4;
			}

			// Stores the template's ratio, not the value set on the second side's copy.
			PlayerPrefs.SetFloat("LastPrecentEnemyComplexy", data.player.collectPeople.precent01CollectPeople);
		}

		/// <summary>
		/// Every building whose BaseSide equals the given side is captured for the other side with
		/// 10000f.
		/// </summary>
		public void Capitualtion(Side side)
		{
			if (side == Side.First)
			{
				ObjectCollect.Gets(x => x is Building && (x as Building).BaseSide == side).ForEach(x => (x as Building)?.Capture(Side.Second, 10000f));
			}
			else
			{
				ObjectCollect.Gets(x => x is Building && (x as Building).BaseSide == side).ForEach(x => (x as Building)?.Capture(Side.First, 10000f));
			}
		}
	}
}
