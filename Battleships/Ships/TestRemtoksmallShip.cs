/*
 * Debug harness for the Remtoksmall ship. Start builds an engine render, an engine, a captain, a
 * ship render, the ship logic and a spawner, and each OnGUI button calls one of them. Start must
 * run first, because every button uses an object it creates. The engine render and the engine are
 * separate: Engine Start and Engine Stop only toggle the render, while Start Move and Stop Move
 * drive the engine toward the target. The captain's two callbacks only log when it starts and
 * stops.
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
	/// Тестирование работы корабля Remtoksmall
	/// </summary>
	public class TestRemtoksmallShip : MonoBehaviour
	{
		public GameObject ship;

		public GameObject engineModel;

		public GameObject target;

		public GameObject sourceShip;

		#region Engine
		[CopyDeep]
		public Engine.EngineData engineData;
		#endregion

		#region Capitan
		[CopyDeep]
		public CapitanRemtoksmall.CapitanRemtoksmallData capitanRemtoksmalleData;
		#endregion

		[CopyDeep]
		public ShipRemtokSmall.ShipRemtokSmallData shipData;

		#region Source Ship
		[CopyDeep]
		public SourceShips.SourceShipsData sourceShipData;
		#endregion

		/// <summary>Рендер Двигателя</summary>
		private EngineSteamRender engineRender;
		/// <summary>Двигатель</summary>
		private Engine engine;

		private MasterCannons groupCannon;

		/// <summary>Капитан</summary>
		private CapitanRemtoksmall capitan;

		/// <summary>Рендер корабля</summary>
		private ShipRender shipRender;

		/// <summary>Логика корабля</summary>
		private ShipRemtokSmall shipLogic;

		private SourceShips sourceShips;

		public void Start ()
		{
			// ДВИГЛО - Конструкторы
			engineRender = new EngineSteamRender (engineModel);
			// The render and the engine are both built on the same engineModel object.
			engine = new Engine (engineModel, engineData);

			// Капитан
			capitan = new CapitanRemtoksmall (ship, capitanRemtoksmalleData, () => {Debug.Log ("Start");}, () => {Debug.Log ("Stop");});

			shipRender = new ShipRender (ship, Side.First);
			shipLogic = new ShipRemtokSmall (ship, shipData, Side.First);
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
				// The target's position is passed as a Vector3 value captured at click time, so if
				// the target moves afterward, another click is needed.
				engine.Enable (target.GetComponent<Transform> ().position);
			}
			if (GUILayout.Button ("Stop Move")) {
				engine.Disable ();
			}
			#endregion

			#region Capitan
			if (GUILayout.Button ("Enable Capitan Shun (Side.First)")) {
				// The captain is always activated for Side.First.
				capitan.Activate (Side.First);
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
			if (GUILayout.Button ("Full Ship Remtoksmall Side1")) {
				shipLogic.Activate ();
			}
			if (GUILayout.Button ("Start Source Ship Remtoksmall Side1")) {
				// Uses the same random 0 to 3 offset per axis as the other harnesses, with the
				// kind name "Remtoksmall".
				sourceShips.Spawn (new Vector3 (UnityEngine.Random.Range (0, 3f), UnityEngine.Random.Range (0, 3f), UnityEngine.Random.Range (0, 3f))
				, "Remtoksmall", Side.First);
				sourceShips.SpawnResource (target.GetComponent<Transform> ().position);
			}

			if (GUILayout.Button ("Dead All spawn ships")) {
				// Kills every collected Ship, including ones this harness did not spawn.
				Gamemaker.Misc.ObjectCollect.Gets (x => x is Ship)
					.ConvertAll (x => x as Ship).ForEach (x => x.Die ());
			}
			#endregion
		}
	}
}
