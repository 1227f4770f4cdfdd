/*
 * Loads battle maps and navy data either from the server or, in offline mode, from a locally
 * generated level. Each public method returns a TaskManager.Task and sends its result through an
 * optional callback. The map-loading methods check the offlineMode flag set at construction. The
 * navy methods always post to the server.
 */
using Helpers;
using NavyData;
using SoundSystem;
using SteamBattleData;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Battleships.Modes
{
    public class SteamBattleDataStream
    {
        /// <summary>
        /// Set once in the constructor and never changed. Only the three map-loading methods read
        /// it.
        /// </summary>
        private bool offlineMode;
        public SteamBattleDataStream(bool offlineMode)
        {
            this.offlineMode = offlineMode;
        }

        /// <summary>
        /// Builds the level at once from a TestSteamBattle in the scene, so the callback runs
        /// before the caller gets its Task back. If no such object exists, FindObjectOfType returns
        /// null and reading test.Column throws.
        /// </summary>
        private void LoadMapTest(Action<SteamBattleSessionData> callback)
        {
            var generator = new SteamBattleLevelGenerator.Generator();

            var test = UnityEngine.Object.FindObjectOfType<TestSteamBattle>();

            var levelData = generator.Generate(test.Column, test.Row, test.complexy, test.colony, test.towers, test.mine, true);
            if (callback != null)
            {
                // Only levelData is filled; every other field of the session data keeps its
                // default value.
                callback(new SteamBattleSessionData
                {
                    levelData = levelData
                });
            }
        }

        public TaskManager.Task LoadMap(string userID, Action<SteamBattleSessionData> callback)
        {
            if (offlineMode)
            {
                LoadMapTest(callback);
                // The work is already done, so the Task wraps no pending request.
                return new TaskManager.Task(null, true);
            }
            else
            {
                var route = "StrategyMap";
                // The route name picks the base address from Gamemaker.GameInfo.server and is also
                // passed on to the wrapper.
                HTTPWrapper http = new HTTPWrapper(Gamemaker.GameInfo.server[route], route, "SteamBattleMap", true);
                http.AddBody("userID", userID);
                // The null check lets callers pass no callback and still start the request.
                return new TaskManager.Task(http.POST<SteamBattleSessionData>((data) => {
                    if (callback != null)
                    {
                        callback(data);
                    }
                }, null), true);
            }
        }

        /// <summary>
        /// Same as the overload above, but it also posts the territory id as a string and uses the
        /// BattleMapTerritory action.
        /// </summary>
        public TaskManager.Task LoadMap(string userID, int idTerritory, Action<SteamBattleSessionData> callback)
        {
            if (offlineMode)
            {
                LoadMapTest(callback);
                return new TaskManager.Task(null, true);
            }
            else
            {
                var route = "StrategyMap";
                HTTPWrapper http = new HTTPWrapper(Gamemaker.GameInfo.server[route], route, "BattleMapTerritory", true);
                http.AddBody("userID", userID);
                http.AddBody("idTerritory", idTerritory.ToString());
                return new TaskManager.Task(http.POST<SteamBattleSessionData>((data) => {
                    if (callback != null)
                    {
                        callback(data);
                    }
                }, null), true);
            }
        }

        /// <summary>
        /// There is no offline branch, so this posts to the Navy route even when offlineMode is
        /// true.
        /// </summary>
        public TaskManager.Task LoadSourceNavy(string idNavy, Action<NavyDataMessage> callback)
        {
            var route = "Navy";
            HTTPWrapper http = new HTTPWrapper(Gamemaker.GameInfo.server[route], route, "Info", true);
            http.AddBody("idNavy", idNavy);
            return new TaskManager.Task(http.POST<NavyDataMessage>((data) => {
                if (callback != null)
                {
                    callback(data);
                }
            }, null), true);
        }

        /// <summary>
        /// The request body matches the territory LoadMap overload, but it is posted to the
        /// SteamBattleMap action.
        /// </summary>
        public TaskManager.Task BattleMapTerritory(string userID, int idTerritory, Action<SteamBattleSessionData> callback)
        {
            if (offlineMode)
            {
                LoadMapTest(callback);
                return new TaskManager.Task(null, true);
            }
            else
            {
                var route = "StrategyMap";
                HTTPWrapper http = new HTTPWrapper(Gamemaker.GameInfo.server[route],route, "SteamBattleMap", true);
                http.AddBody("userID", userID);
                http.AddBody("idTerritory", idTerritory.ToString());
                return new TaskManager.Task(http.POST<SteamBattleSessionData>((data) => {
                    if (callback != null)
                    {
                        callback(data);
                    }
                }, null), true);
            }
        }

        /// <summary>
        /// The userID argument is posted under the key idNavy, and this runs in both modes.
        /// </summary>
        public TaskManager.Task MakeAttack(string userID, Action<NavyDataMessage> callback)
        {
            var route = "Navy";
            HTTPWrapper http = new HTTPWrapper(Gamemaker.GameInfo.server[route], route, "MakeAttack", true);
            http.AddBody("idNavy", userID);
            return new TaskManager.Task(http.POST<NavyDataMessage>((data) => {
                if (callback != null)
                {
                    callback(data);
                }
            }, null), true);
        }
    }
}
