/*
 * A manual test harness. Start fills playerData from inspector fields and builds one PeopleCounter
 * per side from the same counterData. OnGUI buttons then create a ship builder tied to the first
 * counter, activate both counters, raise or lower the first counter, queue ships, or create and
 * activate a BattlePlayer. The add-ship buttons use shipBuilder, which exists only after "Test
 * Builder" has been pressed.
 */
using System.Linq;
using UnityEngine;
using Helpers;

using Battleships.People;
using Battleships.Ships;
using Battleships.Players;
using Battleships.Modes;
using static Battleships.Ships.SourceShips;

namespace Battleships.Players
{
	public class TestPlayer : MonoBehaviour
	{
		public GameObject peopleCounterModel1;
		public GameObject peopleCounterModel2;
		public GameObject builderShipModel;
		public GameObject playerModel;

		[CopyDeep]
		public PriceShip[] priceShips;
		[CopyDeep]
		public SourceShipsData ships;
		[CopyDeep]
		public PeopleCounter.PeopleCounterData counterData;
		[CopyDeep]
		public ShipsBuider.ShipsBuiderData builderData;
		[CopyDeep]
		public string[] kindShipsAviable = new string[] { "shun" };
		[CopyDeep]
		public BattlePlayer.BattlePlayerData playerData;

		PeopleCounter counter;
		PeopleCounter counter2;
		ShipsBuider shipBuilder;
		BattlePlayer player1User;

		private void Start()
		{
			playerData.side = Side.First;
			playerData.kindShips = kindShipsAviable;
			playerData.builderData.sourceData = ships;
			playerData.priceShips = priceShips;

			// Both counters share one counterData object, and each constructor writes its side
			// into it, so after the second call its hoowerData.side is Second.
			counter = new PeopleCounter(peopleCounterModel1, counterData, Side.First);

			counter2 = new PeopleCounter(peopleCounterModel2, counterData, Side.Second);
		}

		private void OnGUI()
		{
			if (GUILayout.Button("Test Builder"))
			{
				// Each press builds a new ShipsBuider and overwrites the field, leaving the
				// earlier one alive.
				shipBuilder = new ShipsBuider(builderShipModel, builderData, counter, Side.First);
				shipBuilder.Activate();
			}

			if (GUILayout.Button("Avctivate Counter"))
			{
				counter.Activate();
				counter2.Activate();
			}


			if (GUILayout.Button("Counter Side1 up 5"))
			{
				counter.Counter.Increase(5);
			}


			if (GUILayout.Button("Counter Side1 down 15"))
			{
				counter.Counter.Decrease(15);
			}


			if (GUILayout.Button("Add Shun"))
			{
				// Each add button queues a kind by name, then activates the builder again.
				shipBuilder.AddShip("shun", 100);
				shipBuilder.Activate();
			}
			if (GUILayout.Button("Add Kamikaze"))
			{
				shipBuilder.AddShip("kamikaze", 200);
				shipBuilder.Activate();
			}

			if (GUILayout.Button("Add Frig"))
			{
				shipBuilder.AddShip("frig", 200);
				shipBuilder.Activate();
			}

			if (GUILayout.Button("Test Player "))
			{
				// Each press replaces player1User with a new, activated player built from the same
				// playerData.
				player1User = new BattlePlayer(playerModel, playerData, 1);
				player1User.Activate();
			}


		}
	}
}
