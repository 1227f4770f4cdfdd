/*
 * Debug harness that builds a ship render, an occupation ship logic and a ship spawner in Start,
 * then drives them from OnGUI buttons. Start must run before any button is pressed, since each
 * button uses an object that Start creates. The three objects start on Side.First, and only the
 * recolor button moves the render to Side.Second. Each click calls one method, except the spawn
 * button, which spawns a ship and then a resource.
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
	/// Тестирование работы корабля-камикадзе
	/// </summary>
	public class TestOccupationShip : MonoBehaviour
	{
		public GameObject ship;

		public GameObject engineModel;

		public GameObject target;

		public GameObject sourceShip;

		[CopyDeep]
		public ShipOccupation.ShipOccupationData shipData;

		#region Source Ship
		[CopyDeep]
		public SourceShips.SourceShipsData sourceShipData;
		#endregion

		/// <summary>Рендер корабля</summary>
		private ShipRender shipRender;

		/// <summary>Логика корабля</summary>
		private ShipOccupation shipLogic;

		private SourceShips sourceShips;

		public void Start ()
		{
			shipRender = new ShipRender (ship, Side.First);
			// The logic receives the inspector data object, which is marked CopyDeep like the
			// other data fields here.
			shipLogic = new ShipOccupation (ship, shipData, Side.First);
			sourceShips = new SourceShips (sourceShip, sourceShipData
				, collectStats: false
			);
		}
	
		public void OnGUI ()
		{
			#region Renders
			if (GUILayout.Button ("Health 1")) {
				shipRender.Health (1);
			}
			if (GUILayout.Button ("Health 0.5")) {
				shipRender.Health (0.5f);
			}
			if (GUILayout.Button ("Health 0.1")) {
				shipRender.Health (0.1f);
			}
			if (GUILayout.Button ("Spawn")) {
				shipRender.Spawn (() => Debug.Log ("Finish spawn"));
			}
			if (GUILayout.Button ("Dead")) {
				shipRender.Dead ();
			}
			if (GUILayout.Button ("Recolor Side2")) {
				shipRender.SetSide (Side.Second);
			}
			#endregion

			#region Ship Kamikaze
			if (GUILayout.Button ("Full Ship Kamikaze Side1")) {
				shipLogic.Activate ();
			}
			if (GUILayout.Button ("Start Source Ship Kamikaze Side1")) {
				// Each coordinate of the spawn position is drawn between 0 and 3, so repeated
				// clicks place ships at different points in a 3-unit cube; the resource then goes
				// to the target's position.
				sourceShips.Spawn (new Vector3 (UnityEngine.Random.Range (0, 3f), UnityEngine.Random.Range (0, 3f), UnityEngine.Random.Range (0, 3f))
				, "kamikaze", Side.First);
				sourceShips.SpawnResource (target.GetComponent<Transform> ().position);
			}

			if (GUILayout.Button ("Dead All spawn ships")) {
				// Finds every collected object that is a Ship, not only ships this harness
				// spawned, and kills each.
				Gamemaker.Misc.ObjectCollect.Gets (x => x is Ship)
					.ConvertAll (x => x as Ship).ForEach (x => x.Die ());
			}
			#endregion
		}
	}
}
