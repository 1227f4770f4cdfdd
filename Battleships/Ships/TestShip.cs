/*
 * Debug harness that wires a full ship from its parts. Start creates a steer, an engine render and
 * an engine, a cannon group, a captain, a ship render, the ship logic and a spawner, using the
 * inspector side and kind. The steer's onResult event is the one link between parts: each result
 * either enables the engine along the suggested direction or disables it. OnGUI buttons call
 * single methods on these objects. Update forces a garbage collection every 30 frames while the GC
 * toggle is on.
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
	/// Тестирование работы корабля Капитана Шуна
	/// </summary>
	public class TestShip : MonoBehaviour
	{
		public Side side = Side.First;

		/// <summary>
		/// Passed to the Ship constructor as its kind; the spawner button uses the fixed name
		/// "Shun" instead.
		/// </summary>
		public string kind;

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
		[CopyDeep]
		public ShipCannon.ShipCannonData cannonData;
		#endregion

		#region Capitan
		[CopyDeep]
		public CapitanShun.CapitanShunData capitanData;
		#endregion

		#region Ship
		[CopyDeep]
		public Ship.ShipData shipData;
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

		private MasterCannons masterCannon;

		/// <summary>Капитан Шун</summary>
		private CapitanShun capitan;

		/// <summary>Рендер корабля</summary>
		private ShipRender shipRender;

		/// <summary>Логика корабля</summary>
		private Ship shipLogic;

		private SourceShips sourceShips;

		/// <summary>
		/// Set by the Run GC button, cleared by Stop GC, and read each frame in Update.
		/// </summary>
		private bool gc;

		public void Start()
		{
			steer = new Steer (ship, steerData);

			// ДВИГЛО - Конструкторы
			engineRender = new EngineSteamRender (engineModel);
			engine = new Engine(engineModel, engineData);
			// The handler is subscribed right after the engine is created, so any steer result can
			// reach the engine. When canMove is true the engine moves along nextDirection; when it
			// is false the engine stops. The forwardObstacle argument is not used.
			steer.onResult += (bool canMove, bool forwardObstacle, Vector3 nextDirection) =>
			{
				if (canMove) {
					engine.Enable (nextDirection);
				} else {
					engine.Disable ();
				}
			};

			masterCannon = new MasterCannons (
				Gamemaker.GameInfo.GetUniqueID (),
				ship,
				cannonData
			);

			// Капитан Шун
			capitan = new CapitanShun (ship, capitanData, () => {Debug.Log ("Start");}, () => {Debug.Log ("Stop");});

			shipRender = new ShipRender (ship, side);
			shipLogic = new Ship (kind, ship, shipData, side);
			sourceShips = new SourceShips (sourceShip, sourceShipData
				, collectStats: false
			);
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
				// Passes the forward, left and right unit vectors as the steer's three arguments.
				steer.Activate (Vector3.forward, Vector3.left, Vector3.right);
			}
			#endregion

			#region Cannons
			if (GUILayout.Button ("Enable Fire (Side.First)"))
			{
				masterCannon.Activate (side);
			}
			#endregion

			#region Capitan
			if (GUILayout.Button ("Enable Capitan Shun (Side.First)")) {
				// The captain always activates for Side.First, whatever the side field holds.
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
			// frameCount % 30 == 0 holds once every 30 frames, for example about twice a second at
			// 60 fps. GC.Collect forces a full collection on the main thread, so the frame it runs
			// on can stall.
			if (gc && Time.frameCount % 30 == 0)
				GC.Collect ();
		}
	}
}
