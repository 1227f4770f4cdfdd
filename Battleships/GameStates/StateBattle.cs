/*
 * Runs one battle from loading to teardown. Attack starts LoadData as a task. LoadData asks the
 * server for a FightInfo, builds the level, and builds a BattleShipsMode: a scripted tutorial for
 * the first two fights, or a normal PvE fight from both fleets. It then hooks the mode's
 * CompleteMission and FailMission events to OpenVictory. OpenVictory reports the result and shows
 * the victory or defeat screens. From there, OpenReward or the reward-box and bonus path lead to
 * GoToLeaderboads, which destroys the session, retries any unsaved result and switches to
 * StateLobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameStates.Store;
using Battleships.Modes;
using Battleships.Levels;
using Gamemaker;
using Gamemaker.Misc;
using UnityEngine.UI;
using TaskManager;
using Helpers;
using Battleships;
using CommanderData;
using MainPlayerData;
using SteamBattleData;
using UISystem;
using Battleships.Baza;
using Battleships.Resources;
using EffectSystem;
using DG.Tweening;
using Logger = Helpers.Logger;
using UpgraderShips = Battleships.UpgraderShips;
using ServerAPI = Battleships.ServerAPI;
namespace GameStates
{
	/// <summary>
	/// Game state for a battle. Its screens, tasks and mode are held in fields so that
	/// GoToLeaderboads and OnLeave can stop and destroy them.
	/// </summary>
	public class StateBattle : StateGameBase
	{
		/// <summary>
		/// Task that runs LoadData. OnLeave stops it if the state is left while loading.
		/// </summary>
		TaskManager.Task loading;
		BattleShipsMode mode;
		string enemyID;
		TutorialBattleShips tutorial;
		/// <summary>
		/// Timer that forces a capitulation in editor fast-fight mode. It is cancelled both on
		/// leave and during teardown.
		/// </summary>
		Timer onDelayFinishMode;
		public TopMenuRender topMenuRender;
		VictoryRender renderVictoryScreen;
		/// <summary>
		/// Static, so it counts lost fights across StateBattle instances. A win resets it to 0, and
		/// a defeat that ends in the reward box adds 1.
		/// </summary>
		static float failInRow;
		RewardRender renderRewardGold;
		RewardRender renderRewardFlags;
		NewShipRender newShipRender;

		/// <summary>
		/// Non-null while the GoToLeaderboads teardown is running. The defeat screen's Ok handler
		/// checks it so repeated taps cannot start a second teardown.
		/// </summary>
		TaskManager.Task leaderboadTask;

		TaskManager.Task newShipTask;
		TaskManager.Task rewardTask;

		RewardBoxRender rewardBoxScreen;

		public StateBattle(Game Game) : base(Game)
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();
		}

		/// <summary>
		/// Stops the loading coroutine and cancels the fast-fight timer before the base leave
		/// logic, so neither can touch the scene after the state is gone.
		/// </summary>
		public override void OnLeave()
		{
			loading?.Stop();
			onDelayFinishMode?.Cancel();
			onDelayFinishMode = null;
			base.OnLeave();
		}

		/// <summary>
		/// Stores the enemy id and starts LoadData as a task. When the task finishes it runs the
		/// caller's callback and then activates the BkgForSlots child under the object named
		/// Camera, if that child exists.
		/// </summary>
		public  void Attack(string enemyID, Action onIntialized){
			
			this.enemyID = enemyID;
			loading = new TaskManager.Task(LoadData(enemyID),true); 
            loading.Finished += (bool x) => 
            { 
                onIntialized?.Invoke();
                GameObject.Find("Camera").GetComponent<Transform>().FindChild("BkgForSlots")?.gameObject.SetActive(true);
            };
		}

        /// <summary>
        /// Builds the scripted tutorial fight. Win is FightsWin + 1, and this path is only reached
        /// when FightsWin &lt; 2, so win is 1 on the first fight and 2 on the second. The enemy
        /// fleet is replaced by a single "shun" ship, and the enemy base is a fixed row of
        /// Building1 places: 20–22 for stage one, 20–24 for stage two.
        /// </summary>
        void StartTutorialMode(GameObject modeScene)
        {
            this.Game.Store.modeData.modePlay = ModePlay.Tutorial;
            PlayerPrefs.SetInt("Win", 0);
            int win  = this.Game.User.Info.Value.Stats.FightsWin + 1;

            CommanderInfo Saladin = Fight.Player2;
            // Overwrites the server's enemy fleet, so the tutorial enemy only ever attacks with
            // one "shun".
            Fight.Player2.AttackShips = new List<string>() { "shun"};
            Fight.Player2.Fleet.units.Units = 
            new List<GroupUnitInfo.Unit>() { new GroupUnitInfo.Unit() { id = "shun" } };
            // Slot checks for the enemy fleet use the local player's experience, not the enemy's.
            PartShipUtils.CheckSlots(Fight.Player2.Fleet.units, this.Game.User.Info.Value.Experience);
            // The player's own base comes from their saved structures. Entries whose id contains
            // "building" or "cannon" become building or cannon places; any other entry is dropped.
            var places = this.Game.User.Info.Value.Baza.Structures.ConvertAll<BuildingPlace>(x => new BuildingPlace() { nameKey = x.id, numePlace = x.place });
			BazaSpawnData bazaSpawn1 = new BazaSpawnData()
			{
				baseSide = Side.First,
				buildingPlaces = places.FindAll(x => x.nameKey.Contains("building")),
				cannonPlaces = places.FindAll(x=>x.nameKey.Contains("cannon"))
			};

             BazaSpawnData bazaSpawn2;
            // Stage one (win == 1) gives both sides only "shun" ships. Stage two also allows
            // "kamikaze" and sets the player's people counter to start at 200.
            if (win == 1)
            {
                bazaSpawn2 = new BazaSpawnData()
                {
                    baseSide = Side.Second,
                    buildingMode = false,
                    buildingPlaces = new List<BuildingPlace>
                            {
                                new BuildingPlace(){nameKey = "Building1", numePlace = 20},
                                new BuildingPlace(){nameKey = "Building1", numePlace = 21},
                                new BuildingPlace(){nameKey = "Building1", numePlace = 22}
                            }
                };
                this.Game.Store.modeData.shipsPlayer1 = Fight.Player1.Fleet.units.Units.FindAll(u => u.id == "shun");
                this.Game.Store.modeData.shipsPlayer2 = Fight.Player2.Fleet.units.Units.FindAll(u => u.id == "shun");
            }
            else
            {
                this.Game.Store.modeData.player.counterPeopleData.counterData.startAmount = 200.0f;
                bazaSpawn2 = new BazaSpawnData()
                {
                    baseSide = Side.Second,
                    buildingMode = false,
                    buildingPlaces = new List<BuildingPlace>
                        {
                                new BuildingPlace(){nameKey = "Building1", numePlace = 20},
                                new BuildingPlace(){nameKey = "Building1", numePlace = 21},
                                new BuildingPlace(){nameKey = "Building1", numePlace = 22},
                                new BuildingPlace(){nameKey = "Building1", numePlace = 23},
                                new BuildingPlace(){nameKey = "Building1", numePlace = 24}
                        }
                };
                this.Game.Store.modeData.shipsPlayer1 = Fight.Player1.Fleet.units.Units.FindAll(u => u.id == "shun" || u.id == "kamikaze");
                this.Game.Store.modeData.shipsPlayer2 = Fight.Player2.Fleet.units.Units.FindAll(u => u.id == "shun" || u.id == "kamikaze");
            }
            this.mode = new BattleShipsMode(modeScene, this.Game.Store.modeData, bazaSpawn1, bazaSpawn2, this.Game.User.Info.Value.Stats, win);
            BattleShipsModeRenderSettings settings = modeScene.GetComponent<BattleShipsModeRenderSettings>();
            GameObject tutorialObject = GameObject.Instantiate(settings.canvasForTutorial);
            // Unity names instantiated copies with a "(Clone)" suffix. Stripping it leaves the
            // tutorial canvas with its prefab's name.
            tutorialObject.gameObject.name = tutorialObject.gameObject.name.Replace("(Clone)", "");
            // The tutorial model is picked by stage: stage one for the first fight, stage two for
            // the second.
            if (win == 1)     {
                this.tutorial = new TutorialBattleShips(tutorialObject, settings.tutorialModelStage1, mode, win);
            }
            else     {
                this.tutorial = new TutorialBattleShips(tutorialObject, settings.tutorialModelStage2, mode, win);
            }
            // FailMission is assigned here with plain "=", replacing any earlier handler with one
            // that destroys the mode. LoadData then adds its own handler with "+=" after this
            // method returns.
            this.mode.StartBattle();
            this.mode.FailMission = () =>
            {
                this.mode.Destroy(true);
            };
            this.tutorial.Start();
        }

        /// <summary>
        /// Builds a normal PvE fight. Both fleets are lowercased, and the player's attack ships may
        /// be upgraded. Enemy attack ships missing from the enemy fleet are added, and each side's
        /// battle ships are the fleet units whose id appears in its AttackShips list.
        /// </summary>
        IEnumerator CreateMode(GameObject modeScene)
        {
            this.Game.Store.modeData.modePlay = ModePlay.PvE;

			var places = this.Game.User.Info.Value.Baza.Structures.ConvertAll<BuildingPlace>(x => new BuildingPlace() { nameKey = x.id, numePlace = x.place });
			BazaSpawnData bazaSpawn1 = new BazaSpawnData()
			{
				baseSide = Side.First,
				buildingPlaces = places.FindAll(x => x.nameKey.Contains("building")),
				cannonPlaces = places.FindAll(x=>x.nameKey.Contains("cannon"))
			};

            // As in the tutorial, the enemy fleet's slots are checked against the local player's
            // experience.
            PartShipUtils.CheckSlots(Fight.Player2.Fleet.units, this.Game.User.Info.Value.Experience);
            CommanderInfo enemy = Fight.Player2;
			// The enemy base is built from the enemy's saved structures with the same
			// "building"/"cannon" filter as the player's base.
			var places2 = enemy.Baza.Structures.ConvertAll<BuildingPlace>(x => new BuildingPlace() { nameKey = x.id, numePlace = x.place });
			BazaSpawnData bazaSpawn2 = new BazaSpawnData()
			{
				baseSide = Side.Second,
				buildingPlaces = places2.FindAll(x => x.nameKey.Contains("building")),
				cannonPlaces = places2.FindAll(x=>x.nameKey.Contains("cannon"))
			};
            // Ids are lowercased on both the units and the AttackShips lists so the exact string
            // matches below line up. A unit "Shun" and an attack ship "SHUN" both become "shun".
            Fight.Player1.Fleet.units.Units.ForEach(x=>x.id = x.id.ToLower());
            Fight.Player2.Fleet.units.Units.ForEach(x=>x.id = x.id.ToLower());
            // The pre-battle attack-ship step only runs when the player owns more than 3 units.
            // With 3 or fewer, AttackShips stays as the server sent it.
            if(Fight.Player1.Fleet.units.Units.Count > 3)
            {
                yield return new UpgraderShips.PreBattleAttackShips(this.Game, Fight, 2.5f,1.2f).Activate().WaitFinished();
            }
            Fight.Player1.AttackShips = Fight.Player1.AttackShips.ConvertAll(x => x.ToLower());
            Fight.Player2.AttackShips = Fight.Player2.AttackShips.ConvertAll(x => x.ToLower());
            Fight.Player2.AttackShips.ForEach(x=>{
                if(!Fight.Player2.Fleet.units.Units.Exists(s=> s.id == x))
                Fight.Player2.Fleet.units.Units.Add(new GroupUnitInfo.Unit(){
                    id = x,
                    expUnblock = 0,
                    capture = new GroupUnitInfo.Slot(),
                    speed = new GroupUnitInfo.Slot(),
                    rotate = new GroupUnitInfo.Slot(),
                    defence = new GroupUnitInfo.Slot(),
                    attackSide = new GroupUnitInfo.Slot()
                    });
            });
            // Keeps only the fleet units named in each side's AttackShips; duplicate ids in
            // AttackShips do not duplicate units. The results feed modeData before the mode is
            // built.
            this.Game.Store.modeData.shipsPlayer1 = Fight.Player1.Fleet.units.Units.FindAll(u=>Fight.Player1.AttackShips.Exists(s=> s== u.id));
            this.Game.Store.modeData.shipsPlayer2 = Fight.Player2.Fleet.units.Units.FindAll(u=>Fight.Player2.AttackShips.Exists(s=>s == u.id));
            
            if(!String.IsNullOrEmpty(GameInfo.fastFight) && Application.isEditor){
                this.Game.Store.modeData.modePlay = ModePlay.TestFast;
                
                if(GameInfo.fastFight == "win"){
                    onDelayFinishMode = Timer.In(3f, () =>
                    {
                        mode.Capitualtion(Side.Second);
                    }, 1);
                }
                else
                {
                    onDelayFinishMode = Timer.In(3f, () =>
                    {
                        mode.Capitualtion(Side.First);
                    }, 1);
                }
            }

            // The level index passed to the mode is FightsWin + 1, the same value the tutorial
            // uses as win.
            mode = new BattleShipsMode(modeScene, this.Game.Store.modeData, bazaSpawn1, bazaSpawn2, this.Game.User.Info.Value.Stats, this.Game.User.Info.Value.Stats.FightsWin + 1);
            mode.StartBattle();
		}

		/// <summary>
		/// Set by the server callback in LoadData and cleared at the end of teardown. Every step
		/// between those two points reads from it.
		/// </summary>
		public FightInfo Fight { get; private set; }
		/// <summary>
		/// Loads and starts a battle. It asks the server to start the fight, instantiates the
		/// "ModeScene" prefab, generates and loads the grid level, and creates the tutorial or PvE
		/// mode. It then subscribes the end-of-fight handlers, closes the loading form and preloads
		/// an interstitial ad.
		/// </summary>
		IEnumerator LoadData(string enemyID){
            Logger.Log.AddEvent("Battle", "StartLoad");
            // Per-win load events are only logged for win counts below 10 or multiples of 10, and
            // of those only below 100 or multiples of 100. For example, 7 and 30 are logged, 150
            // is not (not a multiple of 10), 110 is not, and 200 is.
            if(this.Game.User.Info.Value.Stats.FightsWin < 10 || this.Game.User.Info.Value.Stats.FightsWin % 10 == 0){
                if(this.Game.User.Info.Value.Stats.FightsWin < 100 || (this.Game.User.Info.Value.Stats.FightsWin %100 == 0))
                    Logger.Log.AddEvent("Battle", "StartLoad" + this.Game.User.Info.Value.Stats.FightsWin);
            }
            // The first two fights (FightsWin 0 or 1) are the tutorial.
            bool tutorial = this.Game.User.Info.Value.Stats.FightsWin < 2;
            yield return this.Game.Server.StartFight(this.Game.User.Info.Value.ID, enemyID, x => Fight = x)
                .WaitFinished();

            // The level is generated from the stored grid settings: column and row counts and the
            // complexy and colony values. It is placed starting at the scene's startWorldGrid,
            // with cells of sizeCell.
            ObjectCollect.Clear();
            GameObject modeScene = GameObject.Instantiate(this.Game.Store.screens.FirstOrDefault(x => x.name == "ModeScene").prefab);
            var levelSettigs = modeScene.GetComponentInChildren<LevelSettings>();
            SteamBattleLevelGenerator.Generator generator = new SteamBattleLevelGenerator.Generator();
            var gridLevel = this.Game.Store.gridLevel;
            var levelData = generator.Generate(gridLevel.Column, gridLevel.Row, gridLevel.complexy, gridLevel.colony, true);
            Util.LoadRigLevel(levelData, levelSettigs.startWorldGrid, levelSettigs.sizeCell);
            // The tutorial starts synchronously; the PvE setup runs as its own task, and this
            // coroutine waits for it so that mode is set before the handlers below are added.
            if(tutorial)
            {
                StartTutorialMode(modeScene);
            }
            else
            { yield return new TaskManager.Task(CreateMode(modeScene), true).WaitFinished(); }
            // On a win, a per-win event is logged for FightsWin up to 10, then a general event
            // with AI difficulty, fight time and ships built. The built-ship count is added to the
            // user's total, and OpenVictory(true) starts.
            mode.CompleteMission += () =>
            {
                if(this.Game.User.Info.Value.Stats.FightsWin <= 10)
                {
                    Logger.Log.AddEvent("Battle", "CompleteMission" + this.Game.User.Info.Value.Stats.FightsWin, 
                        new Dictionary<string, string>(){
                            {"FightWin",(this.Game.User.Info.Value.Stats.FightsWin + 1).ToString()},
                            {"ComplexyAI", this.Game.Store.modeData.player.collectPeople.precent01CollectPeople.ToString()},
                            {"FightTimeSec", (Time.realtimeSinceStartup - mode.TimeStartFight).ToString()},
                            {"BuildSip", mode.player1.StatisticsFight.shipCreate.ToString()}
                        });
                }
                Logger.Log.AddEvent("Battle", "CompleteMission", 
                    new Dictionary<string, string>(){
                        {"FightWin",(this.Game.User.Info.Value.Stats.FightsWin + 1).ToString()},
                        {"ComplexyAI", this.Game.Store.modeData.player.collectPeople.precent01CollectPeople.ToString()},
                        {"FightTimeSec", (Time.realtimeSinceStartup - mode.TimeStartFight).ToString()},
                        {"BuildSip", mode.player1.StatisticsFight.shipCreate.ToString()}
                    });
                
                AudioController.Play("victory_fight");
                this.Game.User.BuildShips += mode.player1.StatisticsFight.shipCreate;
                new TaskManager.Task(OpenVictory(true), true);
            };
            // On a defeat the same logging and accounting happen with the fail counter, using the
            // per-win event below 10 wins. OpenVictory(false) then starts.
            mode.FailMission += () =>
            {
                Debug.Log("FailMission");
                if(this.Game.User.Info.Value.Stats.FightsWin < 10)
                {
                    Logger.Log.AddEvent("Battle", "FailMission" + this.Game.User.Info.Value.Stats.FightsWin, 
                        new Dictionary<string, string>(){
                            {"FightFail",(this.Game.User.Info.Value.Stats.FightsFail + 1).ToString()},
                            {"ComplexyAI", this.Game.Store.modeData.player.collectPeople.precent01CollectPeople.ToString()},
                            {"FightTimeSec", (Time.time - mode.TimeStartFight).ToString()},
                            {"BuildSip", mode.player1.StatisticsFight.shipCreate.ToString()}
                        });
                }
                Logger.Log.AddEvent("Battle", "FailMission", 
                    new Dictionary<string, string>(){
                        {"FightFail",(this.Game.User.Info.Value.Stats.FightsFail + 1).ToString()},
                        {"ComplexyAI", this.Game.Store.modeData.player.collectPeople.precent01CollectPeople.ToString()},
                        {"FightTimeSec", (Time.time - mode.TimeStartFight).ToString()},
                        {"BuildSip", mode.player1.StatisticsFight.shipCreate.ToString()}
                    });
                
                AudioController.Play("fail_fight");
                this.Game.User.BuildShips += mode.player1.StatisticsFight.shipCreate;
                new TaskManager.Task(OpenVictory(false), true);
            };
            this.Game.LoadForm2.Close();
            Logger.Log.AddEvent("Battle", "StartFight", new Dictionary<string, string>(){
                {"Fight", (this.Game.User.Info.Value.Stats.FightsStart + 1).ToString() }
                });
            if(this.Game.User.Info.Value.Stats.FightsWin < 20)
                Logger.Log.AddEvent("Battle", "FinishedLoad_" + this.Game.User.Info.Value.Stats.FightsWin );
            
            // Preloads the interstitial only when it is neither loading nor loaded, so repeated
            // battles do not queue duplicate loads.
            if(!(this.Game.Advertisement.IsLoading("INTER")) && !this.Game.Advertisement.IsLoaded("INTER")) this.Game.Advertisement.Load("AfterFight", "INTER", null, null);
            
        }

		/// <summary>
		/// Ends the fight. It detaches the mission events, shows the match-over screen, saves the
		/// result locally and on the server, then opens the victory or defeat screen with the
		/// relevant player's leaderboard position.
		/// </summary>
		IEnumerator OpenVictory(bool winUser)
        {
            Debug.Log("Run OpenVictory");
            // Clears both events first so a second completion or failure cannot start another
            // OpenVictory.
            mode.CompleteMission = null;
            mode.FailMission = null;
            // The tutorial overlay gets 0.9 seconds before it is destroyed.
            if (tutorial != null)
            {
                yield return new WaitForSeconds(.9f);
                tutorial?.Destroy();
            }
            var matchOverRender = new MatchOverRender(this.Game.Store.screens.FirstOrDefault(x => x.name == "MatchOver").prefab);
            matchOverRender.Show();
            matchOverRender.Open(winUser);
            yield return new WaitForSeconds(.3f);
            Logger.Log.AddEvent("Battle","EndFight", new Dictionary<string, string>()
                {
                    {"Fight", (this.Game.User.Info.Value.Stats.FightsStart + 1).ToString() },
                    {"ComplexyAI", this.Game.Store.modeData.player.collectPeople.precent01CollectPeople.ToString()},
                    {"FightTimeSec", (Time.time - mode.TimeStartFight).ToString()},
                    {"BuildSip", mode.player1.StatisticsFight.shipCreate.ToString()}
                });
            // Player1 is the local user: a win names them the winner, and a loss names the enemy.
            string winnerID = winUser ? Fight.Player1ID : Fight.Player2ID;
            // Only results that are not capitulations are stored in PlayerPrefs under
            // DontSaveResultFight. That key marks the result as unsent until the server answers
            // "ok", and GoToLeaderboads retries it if it is still present.
            if (!mode.capitualtion)
            {
                Game.User.lastFight = new ResultBattle
                {
                    capitualtionOwner = mode.capitualtion,
                    idFight = Fight.ID,
                    idWinner = winnerID,
                    expFight = Fight.RewardExp
                };
                PlayerPrefs.SetString("DontSaveResultFight", JsonUtility.ToJson(Game.User.lastFight));
                PlayerPrefs.SetInt("countUnlocksItemFromLastFight", 0);
            }
			// The server's reply is compared case-insensitively; only "ok" clears the pending
			// result. Errors are only logged, so the key stays for the retry in GoToLeaderboads.
			yield return this.Game.Server.FinishFight(Fight.ID, winnerID, mode.capitualtion).OnError(x => Logger.Log.AddEvent("Battle", "SaveResultFightErr_" + x))
                .OnOk(x => {
                    if(x.ToLower() == "ok")
                        PlayerPrefs.DeleteKey("DontSaveResultFight");
                    Logger.Log.AddEvent("Battle", "SaveResultFight_" + x);
                }).Run().WaitFinished();
            
            

			renderVictoryScreen = new VictoryRender(Game.Store.screens.FirstOrDefault(x=>x.name =="VictoryBattle").prefab);
			renderVictoryScreen.Show();
            if (winUser)
            {
				failInRow = 0;
                int pos = 0;
                // The leaderboard position is fetched with retries every 1 second until it
                // succeeds, then shown one higher than the returned value. For example, 0 is shown
                // as 1.
                yield return this.Game.Server.LoadPositionOrMax("betaflags", Fight.Player1.ID, Fight.Player1.Experience).OnOk(x=>{
                    pos = x + 1;
                }).OnError(retry:true, timeRetry: 1).Run().WaitFinished();
                matchOverRender.Close(() => { matchOverRender.Destroy(); });
                renderVictoryScreen.Open(true, 0, Fight.Player1.Name, pos);
                AudioController.Play("mode_victory", 0.7f, 3.2f);
                
                AchievmentBatleships.Update("FirstWin", this.Game.User);
				AchievmentBatleships.Update("Win5", this.Game.User);
                AchievmentBatleships.Update("Win50", this.Game.User);
                AchievmentBatleships.Update("Win100", this.Game.User);
                AchievmentBatleships.Update("Win1000", this.Game.User);

                // On a win, tapping Ok starts the reward sequence in OpenReward.
                renderVictoryScreen.Ok.AddListener(() =>
                {
                    rewardTask = new TaskManager.Task(OpenReward(), true);
                });
            }
            else
            {
                int pos = 0;
                yield return this.Game.Server.LoadPositionOrMax("betaflags", Fight.Player2.ID, Fight.Player2.Experience).OnOk(x=>{
                    pos = x + 1;
                }).OnError(retry:true, timeRetry: 1).Run().WaitFinished();
                renderVictoryScreen.Open(false, 0, Fight.Player2.Name, pos);
                AudioController.Play("mode_fail", 0.7f, 4f);
                
                matchOverRender.Close(() => { matchOverRender.Destroy(); });
                // On a defeat, Ok leads to the leaderboard teardown directly after a capitulation.
                // Otherwise it first opens the reward box with the loss parts.
                renderVictoryScreen.Ok.AddListener(() =>
                {
                    if (leaderboadTask == null)
                    {
                        renderVictoryScreen.Close();
                        if (mode.capitualtion)
                        {
                            leaderboadTask = new TaskManager.Task(GoToLeaderboads(), true);
                        }
                        else
                        {
                            rewardBoxScreen = new RewardBoxRender(this.Game.Store.screens.FirstOrDefault(x => x.name == "RewardBox").prefab);
                            rewardBoxScreen.Open(0, Fight.RewardPartsFail, () =>
                            {
                                failInRow += 1;
                                // The help-bonus offer only appears on exactly the second counted
                                // loss (failInRow == 2), when a reward video can be shown, and
                                // when the stored UTC day-of-month differs from today's. Any other
                                // case goes straight to teardown.
                                if(failInRow == 2 && this.Game.Advertisement.IsCanShow("REWARD")
                                    && !(PlayerPrefs.GetInt("DayShowBonus", 0) == DateTime.UtcNow.Day)
                                )
                                {
                                    var form = Form.Create(this.Game.Store.screens.FirstOrDefault(x => x.name == "HelpBonus").prefab,"Canvas");
                                    UpgraderShips.NoMoneyScreen helpBonus = new UpgraderShips.NoMoneyScreen(form.GetComponent<UpgraderShips.NoMoneyScreenSettings>());
                                    // Records today's day-of-month so the offer is not shown again
                                    // on the same day.
                                    PlayerPrefs.SetInt("DayShowBonus", DateTime.UtcNow.Day);
                                    helpBonus.Open(true, 800,()=>{
                                        this.Game.RewardVideo.Show("Battle","helpbonus", x => 
                                        {
                                            // If the reward video was not shown, the bonus form is
                                            // closed and its onClose cleared.
                                            if(!x)
                                            {
                                                helpBonus.Close();
                                                helpBonus.onClose = null;
                                            }
                                        },(typeResource, reward) =>
                                        {
                                            // After a reward, the form closes the same way. A gold
                                            // reward raises the top menu gold counter to the
                                            // current money plus the reward.
                                            helpBonus.Close();
                                            helpBonus.onClose = null;
                                            if(typeResource == "gold")
                                            {
                                                topMenuRender.Show();
                                                topMenuRender.UpdateSibling();

                                                topMenuRender?.SetGold(this.Game.User.Info.Value.MoneyPoint + reward.gold, true);
                                            }
                                        });
                                    });

                                    // Closing the bonus form by any other means moves on to the
                                    // teardown.
                                    helpBonus.onClose = () =>
                                    {
                                        leaderboadTask = new TaskManager.Task(GoToLeaderboads(), true);
                                    };
                                }
                                else
                                {
                                    leaderboadTask = new TaskManager.Task(GoToLeaderboads(), true);
                                }
                            });
                        }
                    }
                });
            }
		}

        /// <summary>
        /// Shows the new-ship screen for kindShip. Ok runs the caller's callback and then closes
        /// the screen. The new-ship sound plays 1.5 seconds after opening.
        /// </summary>
        public IEnumerator OpenNewShip(string kindShip, Action onClose)
        {
            Logger.Log.AddEvent("Battle", "NewShip");
			newShipRender = new NewShipRender(this.Game.Store.screens.FirstOrDefault(x=>x.name == "NewShip").prefab);
			newShipRender.Show();
			newShipRender.Open(kindShip);
			newShipRender.Ok.AddListener(() => {
                onClose?.Invoke();
                newShipRender?.Close();
            });
			yield return new WaitForSeconds(1.5f);
            AudioController.Play("newship");
        }

		/// <summary>
		/// Runs the win rewards as a chain of Ok taps: the gold screen, then the flags screen, then
		/// the reward box with the win parts, whose close starts the teardown. The top menu
		/// counters are raised by the fight rewards as each screen opens.
		/// </summary>
		public IEnumerator OpenReward()
		{
			renderRewardGold = new RewardRender(this.Game.Store.screens.FirstOrDefault(x => x.name == "RewardGold").prefab);
			// Each spawned gold resource sprite is handed to the top menu's gold target.
			renderRewardGold.onSpawnedResource = (ResourceRender2D d) => topMenuRender.HoowerGold.AddResource(d);
			renderRewardGold.Show();
            AudioController.Play("goldup");
            AudioController.Play("rewardGold");
			renderRewardGold.OpenGold(Fight.RewardPoint);
			topMenuRender.Show();

			topMenuRender.UpdateSibling();
			topMenuRender.SetGold(this.Game.User.Info.Value.MoneyPoint + Fight.RewardPoint, true);

			// The flags screen is built inside the gold Ok handler, so it only appears after the
			// player confirms the gold.
			renderRewardGold.Ok.AddListener(() =>
			{
				renderRewardFlags = new RewardRender(this.Game.Store.screens.FirstOrDefault(x => x.name == "RewardFlags").prefab);
				renderRewardFlags.onSpawnedResource = (ResourceRender2D d) => topMenuRender.HoowerFlag.AddResource(d);
				renderRewardFlags.Show();
                AudioController.Play("flagup");
				// Stores the experience reward for this fight in PlayerPrefs under
				// RewardExpForFight.
				PlayerPrefs.SetInt("RewardExpForFight", Fight.RewardExp);
				renderRewardFlags.OpenFlags(Fight.RewardExp);
				topMenuRender.UpdateSibling();
				topMenuRender.SetFlags(this.Game.User.Info.Value.Experience + Fight.RewardExp, true);
                // Cleared here so that only the first Ok on the flags screen creates the reward
                // box; later taps see a non-null box and do nothing.
                this.rewardBoxScreen = null;
				renderRewardFlags.Ok.AddListener(() =>
				{
					if(this.rewardBoxScreen == null)
					{
						Logger.Log.AddEvent("Battle", "Reward");
						this.rewardBoxScreen = new RewardBoxRender(this.Game.Store.screens.FirstOrDefault(x => x.name == "RewardBox").prefab);
						rewardBoxScreen.Open(1, Fight.RewardPartsWin, () =>
						{
							leaderboadTask = new TaskManager.Task(GoToLeaderboads(), true);
						});
						renderRewardFlags?.Close();
					}
				});
				// The gold screen is destroyed in its close callback. The null check means the
				// destroy runs once even if the callback fires again.
				renderRewardGold.Close(() =>
                {
					if(renderRewardGold != null)
					{
						renderRewardGold.Hide();
						renderRewardGold.Destroy();
						renderRewardGold = null;
					}
				});
			});
			yield break;
		}

		/// <summary>
		/// Tears down the battle session and returns to the lobby. It shows the loading form with a
		/// tip, logs milestone fights, and stops the reward tasks. It destroys the mode, screens
		/// and tutorial, and clears the fleet lists and Fight. It unloads unused assets, reports
		/// the score and may show an ad. It then keeps retrying any unsaved fight result before
		/// switching to StateLobby.
		/// </summary>
		public IEnumerator GoToLeaderboads()
        {
            yield return new WaitForSeconds(.1f);
            this.Game.LoadForm2.Open();
            new LoadTipRender(this.Game.LoadForm2.Binding.gameObject.GetComponent<StoreImagesTip>(), this.Game.Store.loadingTips, this.Game.LoadForm2.Binding.gameObject.GetComponentInChildren<TipSimpleSettings>(true)).Show(this.Game.User.Info.Value.Experience);
            Logger.Log.AddEvent("Battle", "StartDestroySession");
            yield return new WaitForSeconds(.2f);
            // Session-end events are logged for win counts below 10 or multiples of 10; from 50
            // wins up, only multiples of 100 are logged. For example, 40 is logged, 60 is not, and
            // 100 is.
            if(this.Game.User.Info.Value.Stats.FightsWin < 10 || this.Game.User.Info.Value.Stats.FightsWin % 10 == 0)
            {
                if((this.Game.User.Info.Value.Stats.FightsWin < 50))
                        Logger.Log.AddEvent("Battle", "Fight" + this.Game.User.Info.Value.Stats.FightsWin);
                else
                {
                    if(this.Game.User.Info.Value.Stats.FightsWin %100 == 0)
                        Logger.Log.AddEvent("Battle", "Fight" + this.Game.User.Info.Value.Stats.FightsWin);
                }
            }
			// Tasks are stopped before the objects they drive are destroyed.
			rewardTask?.Stop();
			rewardTask = null;
			newShipTask?.Stop();
			newShipTask = null;
			mode?.Destroy(true);
			mode = null;
			rewardBoxScreen?.Destroy();
			rewardBoxScreen = null;
			renderVictoryScreen?.Hide();
			renderVictoryScreen?.Destroy();
			renderRewardFlags?.Destroy();
			newShipRender?.Destroy();
			newShipRender = null;
			renderVictoryScreen = null;
			renderRewardFlags = null;
            
			onDelayFinishMode?.Cancel();
			onDelayFinishMode = null;

			tutorial?.Destroy();
			tutorial = null;
			this.Game.Store.modeData.shipsPlayer1 = null;
            this.Game.Store.modeData.shipsPlayer2 = null;
			topMenuRender.HoowerGold.Deactivate();
			topMenuRender.HoowerFlag.Deactivate();
            Fight = null;
            yield return null;
            // Asset unloading is polled once per frame until done, after a frame in which the
            // nulled references can be released.
            var res = Resources.UnloadUnusedAssets();
            while(!res.isDone)
                yield return null;
            // The score reported is the user's experience, and only when the social platform's
            // name is "googlegame".
            if(this.Game.SocialPlatform.Name == "googlegame")
                this.Game.SocialPlatform.ReportScore(this.Game.User.Info.Value.Experience,"YOUR_LEADERBOARD_ID", b => Debug.Log("Save score in google leaderboad"));

            GC.Collect();
            Logger.Log.AddEvent("Battle", "FinishedDestroySession");
            this.leaderboadTask = null;

            // Paying users see no interstitial and skip the A/B test event. Others get the
            // interstitial when it is not loading and can be shown.
            if(!(this.Game.User.IsPaying))
            {
                if(!this.Game.Advertisement.IsLoading("INTER") && this.Game.Advertisement.IsCanShow("INTER")){
                    this.Game.Advertisement.Show("", "INTER", null, null);
                }
                if(ServerAPI.ABTest.IsTest && ServerAPI.ABTest.KeyTest.Contains("ship_self_power"))
                {
                    Logger.Log.AddEvent("Test_Fight",ServerAPI.ABTest.KeyTest);
                }
            }
            // A result still stored under DontSaveResultFight is resent every 3 seconds with a
            // no-internet message shown. The loop only ends when the server call succeeds, so the
            // lobby is not entered until the result is saved.
            if(PlayerPrefs.HasKey("DontSaveResultFight"))
            {
                this.Game.LoadForm2.ShowMessage(UISystem.Localization.instance.Get("NoInternet"));
                bool saveFight = false;
                ResultBattle resultFight = JsonUtility.FromJson<ResultBattle>(PlayerPrefs.GetString("DontSaveResultFight"));
                while (!saveFight)
                {
                    yield return this.Game.Server.FinishFight(resultFight.idFight, resultFight.idWinner, resultFight.capitualtionOwner)
                        .OnOk(x => 
                        {
                            saveFight = true;
                            PlayerPrefs.DeleteKey("DontSaveResultFight");
                        }).Run().WaitFinished();
                    yield return new WaitForSeconds(3);
                }
                this.Game.LoadForm2.HideMessage();
            }
            // The lobby state is set last, after every battle object has been released.
            this.Game.StateControllerGame.SetState<StateLobby>();
		}

		public override void Update()
		{
			base.Update();
		}

	}
}
