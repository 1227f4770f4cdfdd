/*
 * Debug harness for the linkor ship. Start creates only the ShipLinkor logic, with the kind
 * "Linkor", on the ship object and for the inspector side, and the Full Ship button activates it.
 * The other OnGUI buttons follow the full ship harness, calling steer, engine, tower group,
 * captain, render and spawner methods. The GC toggle forces a collection every 30 frames in
 * Update.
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
	/// Тестирование работы линкора
	/// </summary>
	public class TestShipLinkor : MonoBehaviour
	{
		public Side side;

		public GameObject ship;

		public GameObject engineModel;

		public GameObject target;

		public GameObject sourceShip;

		#region Steer
		[CopyDeep]
		public Steer.SteerData steerData;
		#endregion

		#region Engine
		[CopyDeep]
		public Engine.EngineData engineData;
		#endregion

		#region Cannon
		/// <summary>
		/// Tower settings for the linkor, typed as LinkorTower data rather than the ship cannon
		/// data that the other harnesses use.
		/// </summary>
		[CopyDeep]
		public LinkorTower.LinkorTowerData cannonData;
		#endregion

		#region Capitan
		[CopyDeep]
		public CapitanShun.CapitanShunData capitanData;
		#endregion

		#region Ship
		[CopyDeep]
		public ShipLinkor.ShipLinkorData shipData;
		#endregion

		#region Source Ship
		[CopyDeep]
		public SourceShips.SourceShipsData sourceShipData;
		#endregion

		/// <summary>Рулевой</summary>
		private Steer steer;

		/// <summary>Рендер Двигателя</summary>
		private EngineSteamRender engineRender;
		/// <summary>Двигатель</summary>
		private Engine engine;

		/// <summary>
		/// Holds a MasterTowers tower group, whose Activate takes a side.
		/// </summary>
		private MasterTowers masterCannon;

		/// <summary>Капитан Шун</summary>
		private CapitanShun capitan;

		/// <summary>Рендер корабля</summary>
		private ShipRender shipRender;

		/// <summary>Логика корабля</summary>
		private ShipLinkor shipLogic;

		private SourceShips sourceShips;

		private bool gc;

		public void Start()
		{
			// The kind string is fixed to "Linkor" here, while the side comes from the inspector
			// field.
			shipLogic = new ShipLinkor ("Linkor", ship, shipData, side);
		}
	
		public void OnGUI ()
		{
			#region ENGINE
			if (GUILayout.Button ("Engine Start")) {
				engineRender.Enable ();
			}
			if (GUILayout.Button ("Engine Stop")) {
				engineRender.Disable ();
			}
			if (GUILayout.Button ("Start Move")) {
				engine.Enable (target.GetComponent<Transform> ().position);
			}
			if (GUILayout.Button ("Stop Move")) {
				engine.Disable ();
			}
			#endregion

			#region Steer
			if (GUILayout.Button ("Steer (Side.First)")) {
				steer.Activate (Vector3.forward, Vector3.left, Vector3.right);
			}
			#endregion

			#region Cannons
			if (GUILayout.Button ("Enable Fire (Side.First)"))
			{
				// Activates the towers for Side.First regardless of the side field.
				masterCannon.Activate (Side.First);
			}
			#endregion

			#region Capitan
			if (GUILayout.Button ("Enable Capitan Shun (Side.First)")) {
				// The captain is activated for Side.First with true as its second argument, as in
				// the full ship harness.
				capitan.Activate (Side.First, true);
			}
			#endregion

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

			#region Ship Shun
			if (GUILayout.Button ("Full Ship Shun Side1")) {
				shipLogic.Activate ();
			}
			if (GUILayout.Button ("Start Source Ships Side1")) {
				// Spawns with the kind name "Shun", not "Linkor", at a random 0 to 3 offset on
				// each axis.
				sourceShips.Spawn (new Vector3 (UnityEngine.Random.Range (0, 3f), UnityEngine.Random.Range (0, 3f), UnityEngine.Random.Range (0, 3f))
				, "Shun", Side.First);
				sourceShips.SpawnResource (target.GetComponent<Transform> ().position);
			}

			if (GUILayout.Button ("Dead All spawn ships")) {
				Gamemaker.Misc.ObjectCollect.Gets (x => x is Ship)
					.ConvertAll (x => x as Ship).ForEach (x => x.Die ());
			}
			#endregion
			if (GUILayout.Button ("Run GC"))
				gc = true;
			if (GUILayout.Button ("Stop GC"))
				gc = false;
		}

		public void Update() {
			// With gc on, frames 0, 30, 60 and so on each run GC.Collect, the same forced
			// collection as in the full ship harness.
			if (gc && Time.frameCount % 30 == 0)
				GC.Collect ();
		}
	}
}
