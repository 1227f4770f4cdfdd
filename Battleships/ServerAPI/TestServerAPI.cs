/*
 * Debug screen for the server API. Start hooks connection events to show or hide a no-connection
 * form and creates the ServerAPI from url, after which OnGUI draws one button per server call and
 * logs replies. Many calls use a builder pattern, attaching OnOk and OnError callbacks before Run;
 * others take a callback directly. fightInfo links the buttons: Start Fight and the stress loop
 * store it, and the Finish Fight buttons read its ID. The stress test overwrites testPlayer1 and
 * testPlayer2, so button labels change while it runs.
 */
using CommanderData;
using Gamemaker;
using Gamemaker.Misc;
using Helpers;
using Helpers.Logger;
using System.Collections;
using UnityEngine;

namespace Battleships.ServerAPI
{
    public class TestServerAPI : MonoBehaviour
    {
        public string url;
        public string testPlayer1;
        public string testPlayer2;
        public string nameUpgrade;
        public int placeUpgrade;
        public GameObject prefabNoInternet;
        /// <summary>
        /// Raised by each successful finish in the stress test.
        /// </summary>
        private int countFinishFight;
        private ServerAPI server;
        private CommanderData.FightInfo fightInfo;
        private Battleships.Modes.SimpleFormRender form;

        public void Start()
        {
            // The form is built on the first lost connection and reused afterwards; okConnect
            // closes it only if it was ever built.
            HTTPWrapper.noConnect += s =>
            {
                if (form == null)
                    form = new Battleships.Modes.SimpleFormRender(prefabNoInternet);
                form.Open();
            };
            HTTPWrapper.okConnect += s =>
            {
                form?.Close(null);
            };
            Log.Verbose = true;
            server = new ServerAPI(url);
        }

        /// <summary>
        /// Two passes of 220 steps: first one profile load per frame, then per step a position
        /// load, idle frames and a fight that is finished as soon as it starts. Ids run from
        /// "300"/"600" at i=0 to "519"/"819" at i=219.
        /// </summary>
        IEnumerator CallerThausand()
        {
            for (int i = 0; i < 220; i++)
            {
                testPlayer1 = (300 + i).ToString();
                testPlayer2 = (600 + i).ToString();
                server.LoadPlayerProfile2(testPlayer1).OnOk(x => Debug.Log(x)).Run();
                yield return null;
            }

            for (int i = 0; i < 220; i++)
            {
                testPlayer1 = (300 + i).ToString();
                testPlayer2 = (600 + i).ToString();
                string playerName = "Pirate_" + testPlayer1;
                yield return null;

                server.LoadPosition("betaflags", testPlayer1, 0).OnOk(x => Debug.Log(x)).Run();;
                yield return null;
                yield return null;
                yield return null;

                // Finishes with the Player1ID from the returned fight, so each fight is closed for
                // its first player.
                server.StartFight(testPlayer1, testPlayer2, x =>
                {
                    fightInfo = x;
                    Debug.Log(x.RewardPartsWinJson);
                    Debug.Log(x.RewardExp);
                    server.FinishFight(fightInfo.ID, x.Player1ID).OnOk(t => { Debug.Log(t); countFinishFight++; }).OnError(s => Debug.Log(s)).Run();
                });
            }
        }

        public void OnGUI()
        {
            if (GUILayout.Button("Get Config", GUILayout.Height(100)))
            {
                server.LoadGameConfig("Config").OnOk(x =>
                {
                    var dictonary = new System.Collections.Generic.Dictionary<string, string>();
                    // Keeps only two-element rows; for a repeated key the first value stays.
                    if (x != null)
                        foreach (var item in x)
                        {
                            Debug.Log(item[0] + item[1]);
                            if (item.Length == 2 && !dictonary.ContainsKey(item[0]))
                                dictonary.Add(item[0], item[1]);
                        }
                }).Run();
            }
            if (GUILayout.Button("Echo", GUILayout.Height(100)))
            {
                server.Echo(Debug.Log);
            }
            if (GUILayout.Button("Save Log"))
            {
                // Builds a one-off request with fixed body fields and sends it through wr.GET
                // wrapped in a Request so the reply is logged.
                var url = "https://script.google.com/macros/s/SCRIPT_ID_PLACEHOLDER/exec";
                var wr = new HTTPWrapper(url, true);
                wr.AddBody("ssid", "SPREADSHEET_ID_PLACEHOLDER");
                wr.AddBody("sheet", "Log");
                wr.AddBody("action", "SetData");
                wr.AddBody("val1", "type");
                wr.AddBody("val2", "condition");
                wr.AddBody("val3", "trace");

                new Request<string>((c, e) => wr.GET(c, e)).OnOk(x => Debug.Log(x)).Run();
            }
            if (GUILayout.Button("Run Stres test"))
            {
                // Hands the stress coroutine to a TaskManager Task, as CollectorPeople does for
                // its loop.
                new TaskManager.Task(CallerThausand());
            }
            if (GUILayout.Button("Load Plyaer " + testPlayer1))
            {
                server.LoadPlayerProfile(testPlayer1, x => Debug.Log(x));
            }
            if (GUILayout.Button("Load Plyaer " + testPlayer2))
            {
                server.LoadPlayerProfile(testPlayer2, x => Debug.Log(x));
            }

            if (GUILayout.Button("Start Fight", GUILayout.Height(150)))
            {
                server.StartFight(testPlayer1, testPlayer2, x =>
                 {
                     Debug.Log(x);
                     fightInfo = x;
                 });
            }
            if (GUILayout.Button("Finih Fake Fight P2", GUILayout.Height(150)))
            {
                // Uses a fixed fight id rather than fightInfo.
                server.FinishFight(150, testPlayer2).OnOk(x => Debug.Log(x)).OnError(x => Debug.Log(x)).Run();
            }
            if (GUILayout.Button("Finih Fight " + testPlayer1, GUILayout.Height(150)))
            {
                // Needs fightInfo from an earlier Start Fight or stress run.
                server.FinishFight(fightInfo.ID, testPlayer1).OnOk(x => Debug.Log(x)).OnError(x => Debug.Log(x)).Run();
            }
            if (GUILayout.Button("Finih Fight " + testPlayer2, GUILayout.Height(150)))
            {
                server.FinishFight(fightInfo.ID, testPlayer2).OnOk(x => Debug.Log(x)).Run();
            }
            if (GUILayout.Button("Buy Upgrade For Baza"))
            {
                server.BuyUpgradeForBaza(testPlayer1, nameUpgrade, placeUpgrade, x => Debug.Log(x));
            }
            if (GUILayout.Button("Boost Upgrade"))
            {
                server.BoostUpgrade(testPlayer1, placeUpgrade, x => Debug.Log(x));
            }
            if (GUILayout.Button("Status Upgrades"))
            {
                server.StatusUpgrades(testPlayer1, x => Debug.Log(x));
            }
            if (GUILayout.Button("Load Score " + testPlayer1))
            {
                server.LoadScore("betaflags", testPlayer1, "TestPlayer", 100, x => Debug.Log(x));
            }
            if (GUILayout.Button("Load Position " + testPlayer1))
            {
                server.LoadPosition("betaflags", testPlayer1, x => Debug.Log(x));
            }
            if (GUILayout.Button("Load Scores"))
            {
                server.LoadScores("betaflags", 0, 100, x => Debug.Log(x));
            }
        }
    }
}
