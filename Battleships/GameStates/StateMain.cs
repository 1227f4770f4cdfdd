/*
 * A game state that starts a TaskManager task over LoadData on entry, while its other overrides
 * only pass through to the base state.
 */
using CommanderData;
using Gamemaker;
using Helpers;
using MainPlayerData;
using NavyData;
using Platforms;
using SteamBattleLevelGenerator;
using System.Collections.Generic;
using System.Collections;
using GameStates;

namespace GameStates
{
    public class StateMain : StateGameBase
    {


        TaskManager.Task loading;


        public StateMain(Game Game) : base(Game)
        {


        }

        public override void OnEnter()
        {
            base.OnEnter();
			loading = new TaskManager.Task(LoadData(), true);


		}

        public override void OnLeave()
        {
            base.OnLeave();

        }

        /// <summary>
        /// The coroutine ends on its first step, so the task started in OnEnter has no steps to
        /// run.
        /// </summary>
        IEnumerator LoadData()
        {
            yield break;
        }


        public override void Update()
        {
            base.Update();

        }

    
    }
}
