/*
 * Test harness for an AI-driven second-side player. Start enables Watch, fills playerData for
 * Side.Second, builds a BattlePlayer and wraps it in a BattlePlayerAI with an empty list of pairs.
 * The "Start ai" button then calls ai.Start. The player itself is never activated here.
 */
using System.Collections.Generic;
using UnityEngine;
using Helpers;

using Battleships.People;
using Battleships.Ships;
using Battleships.Players;
using Battleships.Modes;
using static Battleships.Ships.SourceShips;
using Helpers.Watcher;

namespace Battleships.Players
{
	public class TestPlayerWithAI : MonoBehaviour
	{
		[CopyDeep]
		public SourceShipsData ships;
		public GameObject playerModel;
		[CopyDeep]
		public PriceShip[] priceShips;
		[CopyDeep]
		public string[] kindShipsAviable = new string[] { "shun" };
		[CopyDeep]
		public BattlePlayer.BattlePlayerData playerData;

		[CopyDeep]
		public BattlePlayerAI.BattlePlayerAIData aiData;


		BattlePlayer player2User;
		BattlePlayerAI ai;

		public void Start()
		{

			Watch.enable = true;

			playerData.side = Side.Second;
			playerData.kindShips = kindShipsAviable;
			playerData.builderData.sourceData = ships;
			playerData.priceShips = priceShips;


			player2User = new BattlePlayer(playerModel, playerData, 1);
			ai = new BattlePlayerAI(aiData, player2User, new List<KeyValuePair<string, int>>());
		}



		private void OnGUI()
		{


			if (GUILayout.Button("Start ai"))
			{
				// Each press calls Start again on the same ai instance.
				ai.Start();

			}



		}
	}
}
