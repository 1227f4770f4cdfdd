/*
 * Bootstrap that runs the battle mode directly. Start enables the watcher, waits two seconds,
 * keeps this object and the RtsManagerData object alive across scene loads, initializes DOTween,
 * then runs Loading. Loading fetches session data for the inspector's userID, passing offlineMode
 * to the data stream. On success it copies the inspector's identity, mode, player keys and players
 * onto the loaded data before creating the StateBaseController that Update ticks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Battleships.Camera;
using SoundSystem;
using DG.Tweening;
using MainPlayerData;
using RTS;
using NavyData;
using Battleships.Modes;
using Battleships.Resources;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using EntityRenderSystem;
using UnityEngine.UI;
using Gamemaker;
using Helpers;
using EffectSystem;
using SteamBattleLevelGenerator;
using EntityRenderSystem.Input;
using StorageSystem;
using StatisticHoover;
using CommanderData;
using SteamBattleData;
using Gamemaker.Patterns.FSM;

namespace Battleships.Modes
{
    public class TestSteamBattle : MonoBehaviour
    {
        public bool testLevelMode;
        public bool offlineMode;
        [SerializeField]
        public SteamBattleSessionData sessionData;
        public int Column, Row, complexy, colony, towers, mine;
        public GameObject loadForm;

        private StateBaseController controller;

        public IEnumerator Start()
        {
            Helpers.Watcher.Watch.enable = true;
            yield return new WaitForSeconds(2f);

            DontDestroyOnLoad(this);

            var rts = FindObjectOfType<RtsManagerData>();
            // FindObjectOfType must find an RtsManagerData in the scene, or reading its gameObject
            // throws.
            DontDestroyOnLoad(rts.gameObject);

            DOTween.Init();

            yield return StartCoroutine(Loading());
        }

        IEnumerator Loading()
        {
            SteamBattleDataStream dataStreamSteamMap = new SteamBattleDataStream(offlineMode);
            SteamBattleSessionData data = null;
            // The callback stores the result in data, and WaitFinished holds the coroutine until
            // loading ends.
            yield return dataStreamSteamMap.LoadMap(sessionData.userID, (x) => data = x).WaitFinished();

            // On failure the controller is never created, so Update stays a no-op.
            if (data == null)
            {
                Debug.LogError("Session data dont obtained");
                yield break;
            }

            // The loaded map replaces sessionData, but these fields keep the values set in the
            // inspector.
            data.userID = sessionData.userID;
            data.modePlay = sessionData.modePlay;
            data.keyPlayer1Data = sessionData.keyPlayer1Data;
            data.keyPlayer2Data = sessionData.keyPlayer2Data;

            data.player1 = sessionData.player1;
            data.player2 = sessionData.player2;
            sessionData = data;

            controller = new StateBaseController();
        }

        public void Update()
        {
            if (controller != null)
                controller.Update();
        }
    }
}
