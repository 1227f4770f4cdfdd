/*
 * A test scene component that, one frame after it starts, generates and loads a grid level, fills
 * both players' fleets and launches a BattleShipsMode battle. Fleets come from one of three
 * sources: random picks, a preset set chosen by index, or a fixed tutorial roster. For random and
 * preset fleets, each ship kind name is matched to an UpgradeData entry, which is turned into a
 * unit carrying slot ranks. Tutorial stages take a separate path that also overwrites the spawn
 * data of the first spawn entry flagged use and starts a TutorialBattleShips overlay. OnGUI offers
 * buttons that move and shake the camera of the mode created by Start.
 */
using System.Linq;
using Battleships.Baza;
using Battleships.Levels;
using Helpers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SteamBattleLevelGenerator;
using UISystem;
using Helpers.Watcher;
using SteamBattleData;
using System.Collections;
using CommanderData;
using UISystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SteamBattleData;

namespace Battleships.Modes.Tests
{
    public class BattleShipsModeTest : MonoBehaviour
    {
        /// <summary>
        /// When true, both fleets come from FleetData.RandomShips over listForRandomShips;
        /// otherwise they come from listTestShips at index numberTestShips.
        /// </summary>
        public bool randomShips;
        /// <summary>
        /// Zero or less runs a normal battle; 1 selects the stage one tutorial setup, and any other
        /// positive value selects the stage two setup.
        /// </summary>
        public int tutorialStage;
        public GameObject modeScene;
        public GameObject rootModeScene;

        public bool watchDebug = false;
        /// <summary>
        /// Index into listTestShips, read only when randomShips is false.
        /// </summary>
        public int numberTestShips;

        /// <summary>
        /// These shake settings are read only by the Shake Camera button in OnGUI.
        /// </summary>
        public int vibratoCam = 10;
        public float timeDuration = 1;
        public float randomes = 90;
        public float powerShake = 1;
        public float complexy = 1;

        public List<string> listForRandomShips = new List<string>();
        [CopyDeep()] public List<TestShipSet> listTestShips = new List<TestShipSet>();

        [CopyDeep()] public BattleShipsMode.BattleShipsModeData data;
        [CopyDeep()] public GridLevel gridLevel;
        [CopyDeep()] public List<TestComplexyBattle> spawnData;

        /// <summary>
        /// Per-kind slot ranks; the first entry whose kindShip matches a fleet name supplies that
        /// ship's unit. Tutorials take both fleets from upgrades, so upgradesPlayer2 only feeds
        /// player two in normal battles.
        /// </summary>
        [CopyDeep()] public List<UpgradeData> upgrades = new List<UpgradeData>();
        [CopyDeep()] public List<UpgradeData> upgradesPlayer2 = new List<UpgradeData>();
        private List<GroupUnitInfo.Unit> shipsUpgrades = new List<GroupUnitInfo.Unit>();

        private BattleShipsMode mode;
        private FightAdvisor advisor;

        private IEnumerator Start()
        {
            // Resumes on the next frame, so the setup below runs after the first frame rather than
            // at scene start.
            yield return null;
            PlayerPrefs.SetFloat("LastPrecentEnemyComplexy", complexy);
            Watch.enable = watchDebug;
            Gamemaker.Misc.ObjectCollect.Clear();
            var levelSettigs = modeScene.GetComponent<LevelSettings>();
            var generator = new Generator();
            // The generated level uses gridLevel's column, row, complexy and colony, and is loaded
            // at the LevelSettings start grid with its cell size.
            var levelData = generator.Generate(gridLevel.Column, gridLevel.Row, gridLevel.complexy, gridLevel.colony, true);
            Util.LoadRigLevel(levelData, levelSettigs.startWorldGrid, levelSettigs.sizeCell);
            // The tutorial path returns here, so its fleets, win flag and mode come from
            // StartTutorialMode instead of the code below.
            if (tutorialStage > 0)
            {
                StartTutorialMode();

                yield break;
            }
            if (randomShips)
            {
                var shipsp1 = FleetData.RandomShips(listForRandomShips);
                shipsp1.ForEach(x => Debug.Log(x));
                // Each random kind name maps to the first matching upgrade entry; if RandomShips
                // returns two "shun" names, both units get the ranks of the first "shun" entry.
                data.shipsPlayer1 = shipsp1.ConvertAll(x => upgrades.FirstOrDefault(u => u.kindShip == x).ToUnit());
                data.shipsPlayer2 = FleetData.RandomShips(listForRandomShips).ConvertAll(x => upgradesPlayer2.FirstOrDefault(u => u.kindShip == x).ToUnit());
            }
            else
            {
                data.shipsPlayer1 = listTestShips[numberTestShips].kindShipsAviablePlayer1.ToList().ConvertAll(x => upgrades.FirstOrDefault(u => u.kindShip == x).ToUnit());
                data.shipsPlayer2 = listTestShips[numberTestShips].kindShipsAviablePlayer2.ToList().ConvertAll(x => upgradesPlayer2.FirstOrDefault(u => u.kindShip == x).ToUnit());
            }
            // Normal test battles store 1 under "Win"; the tutorial path stores 0.
            PlayerPrefs.SetInt("Win", 1);

            // The same spawn data, from the first spawnData entry with use set, is passed for both
            // spawn arguments, with statistics of 10 fights won.
            mode = new BattleShipsMode(rootModeScene, data, spawnData.FirstOrDefault(x => x.use).spawnData, spawnData.FirstOrDefault(x => x.use).spawnData, new CommanderInfo.Statistics() { FightsWin = 10 }, tutorialStage, false);
            mode.StartBattle();
            mode.FailMission = () => mode.Destroy(true);
        }

        void StartTutorialMode()
        {
            data.modePlay = SteamBattleData.ModePlay.Tutorial;
            PlayerPrefs.SetInt("Win", 0);
            if (tutorialStage == 1)
            {
                // Replaces the spawn data of the first use-flagged entry, which the constructor
                // below then reads; stage one places three buildings at places 20 to 22 on the
                // second side.
                spawnData.FirstOrDefault(x => x.use).spawnData = new BazaSpawnData()
                {
                    baseSide = Side.Second,
                    buildingMode = false,
                    buildingPlaces =
                    new List<BuildingPlace>() {
                    new BuildingPlace() { nameKey = "Building1", numePlace = 20},
                    new BuildingPlace() { nameKey = "Building1", numePlace = 21},
                    new BuildingPlace() { nameKey = "Building1", numePlace = 22}}
                };
                // Every upgrades entry of kind "shun" becomes a unit, so both sides get identical
                // rosters.
                data.shipsPlayer1 = upgrades.FindAll(u => u.kindShip == "shun").ConvertAll(x => x.ToUnit());
                data.shipsPlayer2 = upgrades.FindAll(u => u.kindShip == "shun").ConvertAll(x => x.ToUnit());
            }
            else
            {
                // Stage two sets the player's starting amount to 200 and uses five building
                // places, 20 to 24.
                data.player.counterPeopleData.counterData.startAmount = 200;
                spawnData.FirstOrDefault(x => x.use).spawnData = new BazaSpawnData()
                {
                    baseSide = Side.Second,
                    buildingMode = false,
                    buildingPlaces =
                    new List<BuildingPlace>() {
                    new BuildingPlace() { nameKey = "Building1", numePlace = 20},
                    new BuildingPlace() { nameKey = "Building1", numePlace = 21},
                    new BuildingPlace() { nameKey = "Building1", numePlace = 22},
                    new BuildingPlace() { nameKey = "Building1", numePlace = 23},
                    new BuildingPlace() { nameKey = "Building1", numePlace = 24}}
                };
                // Both fleets take every "shun" and "kamikaze" entry from upgrades.
                data.shipsPlayer1 = upgrades.FindAll(u => u.kindShip == "shun" || u.kindShip == "kamikaze").ConvertAll(x => x.ToUnit());
                data.shipsPlayer2 = upgrades.FindAll(u => u.kindShip == "shun" || u.kindShip == "kamikaze").ConvertAll(x => x.ToUnit());
            }
            // FightsWin is tutorialStage minus one, so it is 0 for stage 1 and 1 for stage 2.
            mode = new BattleShipsMode(rootModeScene, data, spawnData.FirstOrDefault(x => x.use).spawnData, spawnData.FirstOrDefault(x => x.use).spawnData, new CommanderInfo.Statistics() { FightsWin = tutorialStage - 1 }, tutorialStage, false);
            TutorialBattleShips tutorialShips;
            // The tutorial model is taken from the BattleShipsModeRenderSettings on rootModeScene,
            // one per stage.
            if (tutorialStage == 1)
            {
                tutorialShips = new TutorialBattleShips(CanvasUtility.Get("CanvasUnscale").gameObject, rootModeScene.GetComponent<BattleShipsModeRenderSettings>().tutorialModelStage1, mode, tutorialStage);
            }
            else
            {
                tutorialShips = new TutorialBattleShips(CanvasUtility.Get("CanvasUnscale").gameObject, rootModeScene.GetComponent<BattleShipsModeRenderSettings>().tutorialModelStage2, mode, tutorialStage);
            }
            mode.StartBattle();
            mode.FailMission = () => mode.Destroy(true);
            // The tutorial starts only after the battle has started and FailMission is assigned.
            tutorialShips.Start();

        }

        private void Update()
        {

        }
        void OnGUI()
        {
            // Moves the camera to 3 units above its current position, passing 2 as the second
            // argument.
            if (GUILayout.Button("Move Camera"))
                mode.View.godView.MoveTo(mode.View.godView.Camera.GetComponent<Transform>().position + Vector3.up * 3, 2);
            // Shakes along the forward-right diagonal scaled by powerShake, using timeDuration,
            // vibratoCam and randomes.
            if (GUILayout.Button("Shake Camera"))
                mode.View.godView.Shake(timeDuration, (Vector3.forward + Vector3.right) * powerShake, vibratoCam, randomes, false, false);
        }

        [System.Serializable]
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
            /// Builds a unit with id kindShip and one slot per rank field; the attack rank goes to
            /// attackSide and the capture rank goes to capture.
            /// </summary>
            public CommanderData.GroupUnitInfo.Unit ToUnit()
            {
                var result = new CommanderData.GroupUnitInfo.Unit()
                {
                    id = kindShip,
                    attackSide = new CommanderData.GroupUnitInfo.Slot() { currentRank = rankAttackSlot },
                    defence = new CommanderData.GroupUnitInfo.Slot() { currentRank = rankDefenceSlot },
                    rotate = new CommanderData.GroupUnitInfo.Slot() { currentRank = rankRotateSlot },
                    speed = new CommanderData.GroupUnitInfo.Slot() { currentRank = rankSpeedSlot },
                    capture = new CommanderData.GroupUnitInfo.Slot() { currentRank = rankCaptueSlot },
                };
                return result;
            }
        }

        /// <summary>
        /// A preset pair of ship-kind lists, one per player, picked by numberTestShips.
        /// </summary>
        [System.Serializable]
        public class TestShipSet
        {
            [CopyDeep()] public string[] kindShipsAviablePlayer1;
            [CopyDeep()] public string[] kindShipsAviablePlayer2;
        }
    }


}
