using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Gamemaker.Effects.Attack;
using Battleships.Data;
using Battleships.Camera;
using SoundSystem;
using DG.Tweening;
using Battleships.Images;
using Battleships.Weapon;
using B3;
using EntityRenderSystem.Render;
using EntityRenderSystem.Components;
using Battleships.Confirm;
using Battleships.Colliders;
using MainPlayerData;
using Battleships.Networks;
using B3.Blackboard;
using RTS;
using NavyData;
using Battleships.Modes;
using Battleships.Resources;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Battleships.Components;
using Battleships.GameLogic.Target.Cool;
using Gamemaker.Utils;
using EntityRenderSystem;
using Gamemaker.Task;
using Battleships.Display;
using Gamemaker.One;
using UnityEngine.UI;
using Gamemaker;
using Gamemaker.Charge.Ψ;
using Gamemaker.LogicCore.Run;
using Battleships.B3;
using Helpers;
using EffectSystem;
using Battleships.Effect;
using MainPlayerData.Level;
using SteamBattleLevelGenerator.DB;
using Battleships.Colliders.NotСonvex;
using EntityRenderSystem.Effect;
using EntityRenderSystem.Effect.Addons;
using SteamBattleLevelGenerator;
using EntityRenderSystem.Input;
using StorageSystem;
using Battleships.AI.Behaviour;
using StatisticHouver;
using CommanderData;
using Battleships.AI.Brain;
using static Battleships.CloneField.CloneFieldMain;
using SteamBattleData;
using Gamemaker.Patterns.FSM;
using Battleships.Rts.States;
using Battleships.Rts;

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
            // Waits two seconds, then keeps this object and the RTS data alive across scene loads
            // so loading survives them.
            Helpers.Watcher.Watch.enable = true;
            yield return new WaitForSeconds(2f);

            DontDestroyOnLoad(this);

            var rts = FindObjectOfType<RtsManagerData>();
            DontDestroyOnLoad(rts.gameObject);

            DOTween.Init();

            yield return StartCoroutine(Loading());
        }

        IEnumerator Loading()
        {
            SteamBattleDataStream dataStreamSteamMap = new SteamBattleDataStream(offlineMode);
            SteamBattleSessionData data = null;
            // Loads the map for the configured user, offline or online, and waits until the stream
            // finishes.
            yield return dataStreamSteamMap.LoadMap(sessionData.userID, (x) => data = x).WaitFinished();

            // Without session data nothing is set up and the controller stays null, so Update does
            // nothing.
            if (data == null)
            {
                Debug.LogError("Session data dont obtained");
                yield break;
            }

            // Player identity, play mode and player keys from the inspector override the loaded
            // values.
            data.userID = sessionData.userID;
            data.modePlay = sessionData.modePlay;
            data.keyPlayer1Data = sessionData.keyPlayer1Data;
            data.keyPlayer2Data = sessionData.keyPlayer2Data;

            data.player1 = sessionData.player1;
            data.player2 = sessionData.player2;

            // Update drives the controller only once loading has succeeded.
            controller = new StateBaseController();
        }

        public void Update()
        {
            if (controller != null)
                controller.Update();
        }
    }
}
