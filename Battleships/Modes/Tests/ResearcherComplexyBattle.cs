/*
 * Runs repeated automated battles for one named test and logs fight times, wins and memory use.
 * Start picks the Test whose name equals useTest, creates a ReportFight and starts the CreateFight
 * coroutine. Each pass of that coroutine records a memory baseline and generates a level. It then
 * builds a BattleShipsMode from the test's ship upgrades and waits until FailMission or
 * CompleteMission clears modePlay. Afterwards it destroys the mode, collects garbage, unloads
 * unused assets and updates timing until the test's iteration count runs out, when Report prints
 * the averaged results as JSON. Update forces collections while clearMemory is set and logs heap
 * deltas against the stored baseline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Battleships.UpgraderShips;
using Helpers;
using SteamBattleLevelGenerator;
using UnityEngine;

namespace Battleships.Modes.Tests
{
    public class ResearcherComplexyBattle : MonoBehaviour
    {
        /// <summary>
        /// Must match the name of an entry in tests; Start reads currentTest.name right after the
        /// lookup.
        /// </summary>
        public string useTest;
        /// <summary>
        /// When true, player 2's resource interval comes from CircleComplexyManager instead of the
        /// test's startCollectPeopleP2.
        /// </summary>
        public bool useBalancer;
        /// Battle base
        public GameObject modeScene;
        [CopyDeep] public BattleShipsMode.BattleShipsModeData data;
        [CopyDeep] public GridLevel gridLevel;
        public bool watchDebug = false;

        [Serializable]
        public class UpgradeData
        {
            public string kindShip;
            public int rankSpeedSlot;
            public int rankRotateSlot;
            public int rankAttackSlot;
            public int rankCaptueSlot;
            public int rankDefenceSlot;
            public int rankAttackFrontSlot;

            /// <summary>
            /// Builds a unit with id kindShip and one Slot per rank field, each slot carrying only
            /// its currentRank.
            /// </summary>
            public CommanderData.GroupUnitInfo.Unit ToUnit()
            {
                var unit = new CommanderData.GroupUnitInfo.Unit() {
                    id = kindShip,
                    attackSide = new CommanderData.GroupUnitInfo.Slot() {currentRank = rankAttackSlot},
                    defence = new CommanderData.GroupUnitInfo.Slot() {currentRank = rankDefenceSlot},
                    rotate = new CommanderData.GroupUnitInfo.Slot() {currentRank = rankRotateSlot},
                    speed = new CommanderData.GroupUnitInfo.Slot() {currentRank = rankSpeedSlot},
                    capture = new CommanderData.GroupUnitInfo.Slot() {currentRank = rankCaptueSlot}
                };
                return unit;
            }
        }

        /// <summary>
        /// Several fields hold running sums across fights until Report divides some of them by
        /// countFight.
        /// </summary>
        public class ReportFight
        {
            public string nameTest;
            public int countFight;
            public float averageTimeFight;
            public float minTimeFight;
            public float maxTimeFight;
            public int countWinP1;
            public int countWinP2;
            /// <summary>
            /// Per-fight sums of the winner's captured buildings minus the loser's, turned into
            /// averages in Report.
            /// </summary>
            public float countAvgWinBuildingP1, countAvgWinBuildingP2;
            /// <summary>
            /// Sums of each player's resourceCollect across fights; Report does not divide these.
            /// </summary>
            public float speedCollectResourceP1, speedCollectResourceP2;
            public int avgCountErrorP1, avgCountErrorP2;

            public override string ToString() { return JsonUtility.ToJson(this, true); }
        }

        [Serializable]
        public class Test
        {
            public string name;
            /// <summary>
            /// Fights still to run; CreateFight decrements it after each fight and stops once it is
            /// zero or below.
            /// </summary>
            public int iteration;
            [CopyDeep]
            public Baza.BazaSpawnData spawnData1;
            [CopyDeep]
            public Baza.BazaSpawnData spawnData2;
            [CopyDeep]
            public UpgradeData[] player1;
            [CopyDeep]
            public UpgradeData[] player2;
            /// <summary>
            /// Intervals passed to each player's SetIntevalResource at the start of every fight.
            /// </summary>
            public float startCollectPeopleP1 = 1f;
            public float startCollectPeopleP2 = 1f;
            /// <summary>
            /// Applied to Time.timeScale during a fight; both end callbacks put it back to 1.
            /// </summary>
            public float speedTime = 1f;
        }

        [CopyDeep]
        public List<Test> tests = new List<Test>();
        private BattleShipsMode mode;
        private ReportFight report;
        private Test currentTest;
        /// <summary>
        /// Baseline Mono sizes captured before each fight; LogHeap reports the current sizes
        /// relative to these.
        /// </summary>
        private uint usedSize;
        private uint heapSize;
        /// <summary>
        /// While true, Update forces a collection every 30 frames; Start turns it on and
        /// CreateFight never turns it off.
        /// </summary>
        private bool clearMemory;
        

        private void Start()
        {
            this.currentTest = tests.FirstOrDefault(x => x.name == useTest);
            Helpers.Watcher.Watch.enable = watchDebug;

            this.report = new ReportFight();
            report.nameTest = this.currentTest.name;
            // Holds the start time for now; Report turns it into (end time minus start) /
            // countFight, so starting at 2 s and reporting at 602 s after 10 fights gives 60 s,
            // pauses between fights included.
            report.averageTimeFight = Time.time;
            // Strips stack traces from Debug.Log so the frequent heap lines stay one entry each.
            Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);

            clearMemory = true;
            
            StartCoroutine(CreateFight(this.currentTest));
        }

        /// <summary>
        /// After 3 s it collects, resets the baseline and starts another fight as a TaskManager
        /// task; after 5 s it tears that fight down with the variant chosen by testNum, and values
        /// other than 1 to 3 skip the teardown.
        /// </summary>
        private void TestMemory(byte testNum)
        {
            Timer.In(3f, () =>
            {
                GC.Collect();
            
                this.usedSize = (uint)UnityEngine.Profiling.Profiler.GetMonoUsedSize();
                this.heapSize = UnityEngine.Profiling.Profiler.GetMonoHeapSize();
                if(testNum==3)
                    clearMemory = true;
            
                new TaskManager.Task(CreateFight(currentTest));
            });
            
            Timer.In(5f, () =>
            {
                switch (testNum)
                {
                    case 1:                        
                        this.DestroyTestFight1();
                        break;
                    case 2:                        
                        this.DestroyTestFight2();
                        break;
                    case 3:                        
                        this.DestroyTestFight3();
                        break;
                }                
            });
        }
        
        /// <summary>
        /// Variant 1 follows the teardown with the CG coroutine's ten collections and logs the
        /// delta after 6 s.
        /// </summary>
        private void DestroyTestFight1()
        {
            LogHeap("Befor ");
            mode?.Destroy(false);
            this.mode = null;
            new TaskManager.Task(CG());
            Timer.In(6f, () =>
            {
                LogHeap("After destroy and GC");
            });
        }
        
        /// <summary>
        /// Variant 2 relies on Update's periodic collections for 6 s, then switches them off before
        /// logging.
        /// </summary>
        private void DestroyTestFight2()
        {
            LogHeap("Befor ");
            mode?.Destroy(false);
            this.mode = null;
            clearMemory = true;
            Timer.In(6f, () =>
            {
                clearMemory = false;
                LogHeap("After destroy and GC");
            });
        }
        
        /// <summary>
        /// Variant 3 adds no collection of its own beyond whatever clearMemory is already doing.
        /// </summary>
        private void DestroyTestFight3()
        {
            LogHeap("Befor ");
            mode?.Destroy(false);
            this.mode = null;
            Timer.In(6f, () =>
            {
                LogHeap("After destroy and GC");
            });
        }
        
        /// <summary>
        /// Ten collections spaced 0.2 s apart, about 2 s in total.
        /// </summary>
        private IEnumerator CG()
        {
            for (int i = 0; i < 10; i++)
            {                                
                GC.Collect();
                yield return new WaitForSeconds(.2f);
            }
        }
        
        private IEnumerator CreateFight(Test test)
        {
            var modePlay = false;
            float startTime = 0f;

            while (true)
            {
                // Each pass pauses 5 s before taking the baseline and building the next fight.
                yield return new WaitForSeconds(5f);

                this.usedSize = (uint)UnityEngine.Profiling.Profiler.GetMonoUsedSize();
                this.heapSize = UnityEngine.Profiling.Profiler.GetMonoHeapSize();
                // Multiplying by 0.000001 turns bytes into megabytes.
                Debug.Log("Before Heap" + (float)UnityEngine.Profiling.Profiler.GetMonoHeapSize() * 0.000001f);
                Debug.Log("Before Used" + (float)UnityEngine.Profiling.Profiler.GetMonoUsedSize() * 0.000001f);

                startTime = Time.time;
                // Counted when the fight starts, so Report's divisions use the number of fights
                // begun.
                this.report.countFight++;
                modePlay = true;
                
                Gamemaker.Misc.ObjectCollect.Clear();
                
                /// Building Base
                var settings = this.modeScene.GetComponent<Battleships.Levels.LevelSettings>();
                                
                var generator = new Generator();
                // A new level is generated every pass from gridLevel's size, complexity and colony
                // settings.
                var level = generator.Generate(gridLevel.Column, gridLevel.Row, gridLevel.complexy, gridLevel.colony, true);
                Battleships.Levels.Util.LoadRigLevel(level, settings.startWorldGrid, settings.sizeCell);
                
                // The shared data object is overwritten with this test's ships before each fight.
                data.shipsPlayer1 = test.player1.ToList().ConvertAll(x => x.ToUnit());
                data.shipsPlayer2 = test.player2.ToList().ConvertAll(x => x.ToUnit());

                Time.timeScale = test.speedTime;
                
                this.mode = new BattleShipsMode(gameObject, data, test.spawnData1, test.spawnData2, new CommanderData.CommanderInfo.Statistics() {FightsWin = 10}, 0, true);
                this.mode.player1.CollectorPeople.SetIntevalResource(test.startCollectPeopleP1);
                if (useBalancer)
                {
                    var speedP2 = CircleComplexyManager.My.SpeedCollectResourceUser;
                    // A speed within 0.001 of zero is replaced by 3 so player 2 still gets a
                    // usable interval.
                    if (Math.Abs(speedP2) < 0.001f)
                    {
                        speedP2 = 3;
                    }
                    this.mode.player2.CollectorPeople.SetIntevalResource(speedP2);
                }
                else
                {
                    this.mode.player2.CollectorPeople.SetIntevalResource(test.startCollectPeopleP2);
                }
                
                this.mode.StartBattle();
                // A failed mission counts as a win for player 2; the building difference is taken
                // from player 2's side, so P2 capturing 5 and P1 capturing 3 adds 2 to
                // countAvgWinBuildingP2.
                this.mode.FailMission = () =>
                {
                    report.countAvgWinBuildingP2 += this.mode.player2.StatisticsFight.buildingCaptured - this.mode.player1.StatisticsFight.buildingCaptured;
                    report.speedCollectResourceP1 += this.mode.player1.StatisticsFight.resourceCollect;
                    report.speedCollectResourceP2 += this.mode.player2.StatisticsFight.resourceCollect;
                    report.countWinP2++;
                    Time.timeScale = 1;
                    modePlay = false;
                };
                this.mode.CompleteMission = () =>
                {
                    report.countWinP1++;
                    report.countAvgWinBuildingP1 += this.mode.player1.StatisticsFight.buildingCaptured - this.mode.player2.StatisticsFight.buildingCaptured;
                    report.speedCollectResourceP1 += this.mode.player1.StatisticsFight.resourceCollect;
                    report.speedCollectResourceP2 += this.mode.player2.StatisticsFight.resourceCollect;
                    Time.timeScale = 1;
                    modePlay = false;
                };

                // Polls once per frame until one of the callbacks clears modePlay.
                while (modePlay)
                    yield return null;

                LogHeap("Before destroy");
                this.mode.Destroy(false);
                this.mode = null;
                // Unity destroys objects at the end of the frame, so one frame passes before
                // collecting.
                yield return null;

                GC.Collect();
                // UnloadUnusedAssets runs asynchronously; the loop waits for its isDone.
                var iResources = UnityEngine.Resources.UnloadUnusedAssets();
                while (!iResources.isDone)
                {
                    yield return null;
                }
                
                test.iteration--;
                
                // Time.time is scaled game time and is read after teardown, so the duration
                // includes destruction and asset unloading.
                var usedTime = Time.time - startTime;
                // Zero means unset, so the first fight sets both the minimum and the maximum.
                if (this.report.minTimeFight == 0 || this.report.minTimeFight > usedTime)
                {
                    this.report.minTimeFight = usedTime;
                }

                if (this.report.maxTimeFight == 0 || this.report.maxTimeFight < usedTime)
                {
                    this.report.maxTimeFight = usedTime;
                }

                // Ends after the last fight without collecting again, logging the report first.
                if (test.iteration <= 0)
                {
                    // Report divides by countFight, which is at least 1 by now because a fight has
                    // just finished.
                    Report();
                    yield break;
                }

                GC.Collect();
                yield return new WaitForSeconds(1f);
                
                LogHeap("After destroy and GC");
                Debug.Log("After Heap" + (float)UnityEngine.Profiling.Profiler.GetMonoHeapSize() * 0.000001f);
                Debug.Log("After Used" + (float)UnityEngine.Profiling.Profiler.GetMonoUsedSize() * 0.000001f);
                yield return new WaitForSeconds(5f);
            }
        }

        /// <summary>
        /// Prints heap and used-memory deltas in megabytes against the baseline stored before the
        /// current fight.
        /// </summary>
        public void LogHeap(string where)
        {
            Debug.Log(where + $" : MemHeap Delta :{Convert.ToSingle(UnityEngine.Profiling.Profiler.GetMonoHeapSize() - heapSize) * 0.000001f }, MemUsed Delta : {(Convert.ToSingle(UnityEngine.Profiling.Profiler.GetMonoUsedSize()) - Convert.ToSingle(usedSize)) * 0.000001f}");
        }

        private void Report()
        {
            this.report.averageTimeFight = (Time.time - report.averageTimeFight) / report.countFight;
            report.countAvgWinBuildingP1 = report.countAvgWinBuildingP1 / report.countFight;
            report.countAvgWinBuildingP2 = report.countAvgWinBuildingP2 / report.countFight;
            Debug.Log(this.report.ToString());
        }

        private void Update()
        {
            if (clearMemory)
            {
                // With clearMemory on, a full collection runs every 30th frame, for example at
                // frames 30, 60 and 90.
                if (Time.frameCount % 30 == 0)
                {
                    System.GC.Collect();
                }
            }
            
            // Every 150th frame the heap delta is logged, whether or not clearMemory is set.
            if (Time.frameCount % 150 == 0)
            {
                 LogHeap("Heap delta ");               
            }
        }
    }
}
