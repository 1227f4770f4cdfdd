using System;
using System.Collections.Generic;
using System.Linq;
using Battleships.Modes;
using SpawnSystem;
using UISystem;
using UnityEngine;

namespace Battleships.People
{
	public class SourcePeople
	{
		[Serializable]
		public class SourcePeopleData : SourceSpawnData
		{
			public GameObject peoplePrefab;
			public GameObject subPeoplePrefab;
			public string kindSubPeople = "fromBuilding";
			public float amount = 1f;
			public float intervalSpawn = 1f;
			public double timeLife = 10;
			/// <summary>
			/// Crew appears this far around its building at most (on the ground, x and z).
			/// </summary>
			public float radius = 1f;
		}

		private SourcePeopleData data;
		private Transform root;
		private Dictionary<int, (Transform tr, int extAmount)> sources = new Dictionary<int, (Transform, int)>();
		private List<People> peoples = new List<People>();
		private float time;

		public SourcePeople(GameObject root, SourcePeopleData data)
		{
			this.root = root.GetComponent<Transform>();
			this.data = data;
		}

		public void Destroy()
		{
			peoples.ToList().ForEach(x => x.Destroy());
			peoples.Clear();
			sources.Clear();
		}

		public void AddSource(int id, Transform source, int extAmountPeople)
		{
			sources[id] = (source, extAmountPeople);
		}

		public void RemoveSource(int id)
		{
			sources.Remove(id);
		}

		public int CountSource()
		{
			return sources.Count;
		}

		/// <summary>
		/// Puts one crew for the side by a random source once intervalSpawn seconds have passed since the last one (on
		/// the clock: the caller waits between calls when its base has few buildings), while fewer than
		/// limitCurrentObjectSpawn of its crew are on the island.
		/// </summary>
		public void Spawn(Side side, float deltaTime)
		{
			if (Time.time - time < data.intervalSpawn || sources.Count == 0 || peoples.Count >= data.limitCurrentObjectSpawn)
				return;
			time = Time.time;

			var source = sources.Values.ElementAt(UnityEngine.Random.Range(0, sources.Count));
			var offset = UnityEngine.Random.insideUnitCircle * data.radius;
			var peopleData = new People.PeopleData()
			{
				position = source.tr.position + new Vector3(offset.x, 0, offset.y),
				rotation = Quaternion.identity,
				amount = data.amount,
				timeLife = data.timeLife,
			};
			peopleData.onTakeAmountResource = (amount, s) => EmitSubPeople(peopleData.position, amount, s);

			var render = new PeopleResourceRender(data.peoplePrefab);
			render.SetParent(root);
			var man = new People(render, peopleData, side);
			peoples.Add(man);
			man.onDestroy += () => peoples.Remove(man);
			man.Activate(peopleData.position, source.extAmount);
		}

		/// <summary>
		/// The crew taken flies from its place on the screen; the hoower of its side adds the amount to the counter.
		/// </summary>
		private void EmitSubPeople(Vector3 position, float amount, Side side)
		{
			var point = UnityEngine.Camera.main.WorldToScreenPoint(position) / CanvasUtility.Get("Canvas").scaleFactor;
			new PeopleResourceRender.SubPeopleResourceRender(data.subPeoplePrefab, side, amount, data.kindSubPeople).SetupScreen(point, 0);
		}
	}
}
