/*
 * Debug harness for the Pyro ship. Start builds the ShipPyro logic from the inspector kind, ship
 * object, data and side. The OnGUI buttons activate that logic, spawn a ship by source with the
 * kind name "Shun" plus a resource at the target, or kill every collected Ship.
 */
using Battleships.Levels;
using Battleships.Ships;
using System;
using Battleships.Modes;
using Helpers;
using UnityEngine;

#pragma warning disable 0649
#pragma warning disable 0168

namespace Battleships.Ships
{
	/// <summary>
	/// Тестирование работы корабля Pyro
	/// </summary>
	public class TestShipPyro : MonoBehaviour
	{
		public Side side;

		/// <summary>
		/// Passed to the ShipPyro constructor as its kind.
		/// </summary>
		public string kind;

		public GameObject ship;

		public GameObject engineModel;

		public GameObject target;

		public GameObject sourceShip;

		#region Ship
		[CopyDeep]
		public ShipPyro.ShipPyroData shipData;
		#endregion

		/// <summary>Логика корабля</summary>
		private ShipPyro shipLogic;

		private SourceShips sourceShips;

		public void Start()
		{
			shipLogic = new ShipPyro (kind, ship, shipData, side);
		}
	
		public void OnGUI ()
		{
			#region Ship Shun
			if (GUILayout.Button ("Full Ship Shun Side1")) {
				shipLogic.Activate ();
			}
			if (GUILayout.Button ("Start Source Ships Side1")) {
				// Each axis of the spawn position is a random value between 0 and 3.
				sourceShips.Spawn (new Vector3 (UnityEngine.Random.Range (0, 3f), UnityEngine.Random.Range (0, 3f), UnityEngine.Random.Range (0, 3f))
				, "Shun", Side.First);
				sourceShips.SpawnResource (target.GetComponent<Transform> ().position);
			}

			if (GUILayout.Button ("Dead All spawn ships")) {
				// The filter matches any object that is a Ship, so it is not limited to ships this
				// harness created.
				Gamemaker.Misc.ObjectCollect.Gets (x => x is Ship)
					.ConvertAll (x => x as Ship).ForEach (x => x.Die ());
			}
			#endregion
		}
	}
}
