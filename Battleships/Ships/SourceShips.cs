/*
 * Spawns ships for one base and emits resource markers on screen. The constructor reads a
 * BoxCollider, render settings and transform from the model. It starts a PeopleHoower on that
 * transform and registers one CacherObjects per ship kind, each with a factory that calls Create.
 * Spawn takes a ship of the requested kind, places it on the base's line, hands its transform to
 * the hoower and activates it. Destroy must run before Dispose, because Dispose only nulls the
 * references that Destroy walks.
 */
using EntityRenderSystem;
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using GameStates;
using Helpers;
using MainPlayerData;
using System;
using System.Collections.Generic;
using System.Linq;
using UISystem;
using UnityEngine;
using Battleships.Modes;
using Battleships.People;

namespace Battleships.Ships
{
	/// <summary>
	/// Source ship for spawn bases in game
	/// </summary>
	public class SourceShips : IDisposable
	{
		/// <summary>
		/// World-space bounds of the model's BoxCollider, so the model must carry one and the
		/// constructor must have run with a non-null model.
		/// </summary>
		public Bounds Area { get { return area.bounds; } }

		/// <summary>
		/// One ship source per kind, keyed by the lowercase names the constructor adds; Spawn
		/// lowercases its argument to match these keys.
		/// </summary>
		private Dictionary<string, CacherObjects<IShip>> poolsShip = new Dictionary<string, CacherObjects<IShip>>();
		/// <summary>
		/// Resource renderers from the latest SpawnResource call; Destroy destroys only those still
		/// listed here.
		/// </summary>
		private List<PeopleResourceRender.SubPeopleResourceRender> subPeoples = new List<PeopleResourceRender.SubPeopleResourceRender>();
		/// <summary>
		/// Settings source ships
		/// </summary>
		[Serializable]
		public class SourceShipsData
		{
			/// <summary>
			/// hoowerData builds the PeopleHoower in the constructor, and its kindSubPeople sets
			/// the kind of every resource renderer.
			/// </summary>
			[CopyDeep]
			public PeopleHoower.PeopleHoowerData hoowerData;
			/// <summary>
			/// Create pairs each of these prefabs with the data field of the same kind below; the
			/// "occupier" key uses occupationPrefab and occupation.
			/// </summary>
			public GameObject shunPrefab, kamikazePrefab, frigPrefab, remtoksmallPrefab, linkorPrefab, pyroPrefab, occupationPrefab;
			[CopyDeep]
			public Ship.ShipData shun;
			[CopyDeep]
			public ShipKamikaze.ShipKamikazeData kamikaze;
			[CopyDeep]
			public Ship.ShipData frig;
			[CopyDeep]
			public ShipRemtokSmall.ShipRemtokSmallData remtoksmall;
			[CopyDeep]
			public ShipLinkor.ShipLinkorData linkor;
			[CopyDeep]
			public ShipOccupation.ShipOccupationData occupation;
			[CopyDeep]
			public ShipPyro.ShipPyroData pyro;
        }

		private BoxCollider area;
		private SourceShipsRenderSettings renderSettings;
		private SourceShipsData data;
		/// <summary>
		/// hi spawn transform
		/// </summary>
		private Transform tr;
		private PeopleHoower hoowerPeople;
		private bool collectStats;

		/// <summary>
		/// init variable
		/// </summary>
		/// <param name="model"></param>
		/// <param name="data"></param>
		/// <param name="collectStats">true colleckt stats game damage</param>
		public SourceShips(GameObject model, SourceShipsData data, bool collectStats = false)
		{
			this.collectStats = collectStats;
			this.data = data;
			// On a null model the constructor returns here, leaving tr and hoowerPeople null and
			// poolsShip empty, so Spawn later logs an error and returns false.
			if (model == null) { Debug.LogError("Null spawn object for ship"); return; }
			area = model.GetComponent<BoxCollider>();
			renderSettings = model.GetComponent<SourceShipsRenderSettings>();
			tr = model.GetComponent<Transform>();

			// The hoower is tied to the spawn transform and activated before any ship exists;
			// Spawn later sets its Side and passes each ship's transform to SetupMagnit.
			hoowerPeople = new PeopleHoower(this.data.hoowerData, tr);
			hoowerPeople.Activate();

			// Each factory reads hoowerPeople.Side when it runs, not when it is registered, so a
			// ship built during Spawn gets the side Spawn has just set; ships are built at the
			// origin and moved by Spawn.
			poolsShip.Add("shun", new CacherObjects<IShip>(() => Create(hoowerPeople.Side,Vector3.zero,"shun")));
			poolsShip.Add("kamikaze", new CacherObjects<IShip>(() => Create(hoowerPeople.Side, Vector3.zero, "kamikaze")));
			poolsShip.Add("frig", new CacherObjects<IShip>(() => Create(hoowerPeople.Side, Vector3.zero, "frig")));
			poolsShip.Add("remtoksmall", new CacherObjects<IShip>(() => Create(hoowerPeople.Side, Vector3.zero, "remtoksmall")));
			poolsShip.Add("pyro", new CacherObjects<IShip>(() => Create(hoowerPeople.Side, Vector3.zero, "pyro")));
			poolsShip.Add("occupier", new CacherObjects<IShip>(() => Create(hoowerPeople.Side, Vector3.zero, "occupier")));
			poolsShip.Add("linkor", new CacherObjects<IShip>(() => Create(hoowerPeople.Side, Vector3.zero, "linkor")));
		}

		/// <summary>
		/// Clear memory
		/// </summary>
		public void Dispose()
		{
			// Only references are dropped here and nothing is destroyed, so Destroy has to be
			// called first while these fields are still set.
			subPeoples = null;
			hoowerPeople = null;
			data = null;
			area = null;
			renderSettings = null;
			tr = null;
			poolsShip = null;
		}

		/// <summary>
		/// Destroy all models and systems
		/// </summary>
		public void Destroy()
		{
			hoowerPeople.Destroy();
			subPeoples.ForEach(x => x.Destroy());
			subPeoples.Clear();
			foreach (var item in poolsShip)
			{
				// Entries passed to the callback may be null and are skipped; the rest destroy
				// their own models.
				item.Value.Clear(x => { if (x == null) return; x.Destroy(); });
			}
			// With the dictionary emptied, a later Spawn throws KeyNotFoundException from the
			// indexer.
			poolsShip.Clear();
		}

		public bool Spawn(Vector3 pos, string kindShip, Side side)
		{
			if (tr == null) { Game.SendLog("Error", "Transform Null", "Spawn Transform is null").Run(); return false; }
			if (hoowerPeople == null) { Game.SendLog("Error", "HoowerPeople Null", "Spawn HoowerPeople is null").Run(); return false; }
			// Only x comes from the caller, while y and z come from the spawn transform; e.g. pos
			// (2.5, 1, 0.7) with tr at (0, 4, -3) gives (2.5, 4, -3).
			Vector3 _pos = new Vector3(pos.x, tr.position.y, tr.position.z);
			// Set before GetObject so that a ship built by the factory lambda takes this side.
			hoowerPeople.Side = side;
			kindShip = kindShip.ToLower();
			// An unknown kind such as "Cruiser" throws KeyNotFoundException instead of returning
			// false.
			var ship = poolsShip[kindShip].GetObject();
			if (ship == null) { Game.SendLog("Error", "Ship Null", "Spawn Ship is null").Run(); return false; }
			//spawn in area
			(ship as ITransform).Transform.rotation = tr.rotation;
			(ship as ITransform).Transform.position = _pos;
			// The ship must implement ITransform and IBaseControl, or these casts yield null; it
			// is rotated and placed before the hoower and activation use it.
			hoowerPeople.SetupMagnit((ship as ITransform).Transform);
			(ship as IBaseControl).Activate();
			return true;
		}

		/// <summary>
		/// Get all ships
		/// </summary>
		/// <returns></returns>
		public List<IShip> GetShips()
		{
			// A fresh list on each call, filled from each source's All() in dictionary order.
			List<IShip> _result = new List<IShip>();
			foreach (var item in poolsShip)
			{
				_result.AddRange(item.Value.All());
			}
			return _result;
		}

		/// <summary>
		/// Create model
		/// </summary>
		/// <param name="side"></param>
		/// <param name="startPos"></param>
		/// <param name="kindShip"></param>
		/// <returns></returns>
		private IShip Create(Side side, Vector3 startPos, string kindShip)
		{
			IShip _result = null;
			GameObject _go = null;
			// Any string not matched below, "shun" included, falls to the default branch and
			// builds a shun; startPos is the origin when this is called from the factories.
			switch (kindShip)
			{
				case "kamikaze":
					_go = GameObject.Instantiate(data.kamikazePrefab, startPos, tr.rotation);
					_result = new ShipKamikaze(_go, this.data.kamikaze, side, collectStats);
					break;
				case "frig":
					_go = GameObject.Instantiate(data.frigPrefab, startPos, tr.rotation);
					_result = new Ship("frig", _go, this.data.frig, side, collectStats);
					break;
				case "remtoksmall":
					_go = GameObject.Instantiate(data.remtoksmallPrefab, startPos, tr.rotation);
					_result = new ShipRemtokSmall(_go, this.data.remtoksmall, side, collectStats);
                    break;
				case "pyro":
					_go = GameObject.Instantiate(data.pyroPrefab, startPos, tr.rotation);
					_result = new ShipPyro("pyro", _go, this.data.pyro, side, collectStats);
					break;
				case "linkor":
					_go = GameObject.Instantiate(data.linkorPrefab, startPos, tr.rotation);
					// Linkor gets no collectStats argument, and occupier gets a literal false, so
					// neither receives the value passed to this class.
					_result = new ShipLinkor("linkor", _go, this.data.linkor, side);
					break;
				case "occupier":
					_go = GameObject.Instantiate(data.occupationPrefab, startPos, tr.rotation);
					_result = new ShipOccupation(_go, this.data.occupation, side, false);
					break;
				default:
					var _go1 = GameObject.Instantiate(data.shunPrefab, startPos, tr.rotation);
					_result = new Ship("shun", _go1, this.data.shun, side, collectStats);
					break;
			}
			return _result;
		}

		public void SpawnResource(RectTransform source)
		{
			// The RectTransform's position is used directly as a screen point, with no camera
			// conversion.
			SpawnResourceScreen(source.position);
		}
        
        public void SpawnResource(Vector3 source)
        {
			// Clearing drops earlier renderers from the list without destroying them, so Destroy
			// reaches only this batch.
			subPeoples.Clear();
			// The world point is converted to a screen point and then divided by the canvas scale
			// factor; e.g. screen (800, 450, 10) with scaleFactor 2 gives (400, 225, 5).
			var _startResource = UnityEngine.Camera.main.WorldToScreenPoint(source) / CanvasUtility.Get("Canvas").scaleFactor;
			// A count of zero creates nothing; every renderer starts from the same point and
			// spreads by radiusMinEmitSubPeople.
			for (int i = 0; i < renderSettings.peopleResourceSettings.count; i++)
			{
				var _subPeopleResource = new PeopleResourceRender.SubPeopleResourceRender(renderSettings.peopleResourceSettings.subPeoplePrefab, renderSettings.peopleResourceSettings.side, 0, data.hoowerData.kindSubPeople);
				subPeoples.Add(_subPeopleResource);
				_subPeopleResource.SetupScreen(_startResource, renderSettings.peopleResourceSettings.radiusMinEmitSubPeople);
			}
		}
        
        /// <summary>
        /// Works like the Vector3 overload, except the point is already in screen space and is only
        /// divided by the canvas scale factor.
        /// </summary>
        public void SpawnResourceScreen(Vector3 screenpoint){
			subPeoples.Clear();
			var _startResource = screenpoint / CanvasUtility.Get("Canvas").scaleFactor;
			for (int i = 0; i < renderSettings.peopleResourceSettings.count; i++)
			{
				var _subPeopleResource = new PeopleResourceRender.SubPeopleResourceRender(renderSettings.peopleResourceSettings.subPeoplePrefab, renderSettings.peopleResourceSettings.side, 0, data.hoowerData.kindSubPeople);
				subPeoples.Add(_subPeopleResource);
				_subPeopleResource.SetupScreen(_startResource, renderSettings.peopleResourceSettings.radiusMinEmitSubPeople);
			}
		}
	}
}
