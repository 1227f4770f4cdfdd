using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Battleships.Modes;
using TaskManager;
using UnityEngine;

namespace Battleships.Players
{
	/// <summary>
	/// Collects its side's crew, picks the next ship kind by weight and builds it once the crew pays for it, on its
	/// beach in the lane of an enemy building. The ships sail on their own: they capture the islands they pass and
	/// fight the enemy ships they meet.
	/// </summary>
	public class BattlePlayerAI
	{
		[Serializable]
		public class BattlePlayerAIData
		{
			/// <summary>
			/// Seconds between two decisions.
			/// </summary>
			public float intervalThink = 1f;
		}

		private BattlePlayerAIData data;
		private BattlePlayer player;
		private FrequencyArray<string> kinds = new FrequencyArray<string>();
		private Task task;

		/// <summary>
		/// weights: ship kind and its weight (the sum of its slot ranks); kinds the player lacks are left out. With no
		/// weight left, every kind of the player is equally likely.
		/// </summary>
		public BattlePlayerAI(BattlePlayerAIData data, BattlePlayer player, List<KeyValuePair<string, int>> weights)
		{
			this.data = data;
			this.player = player;
			weights = weights.FindAll(x => player.isHaveShip(x.Key));
			if (weights.Count == 0)
				weights = player.GetKindShips().Select(x => new KeyValuePair<string, int>(x, 0)).ToList();
			// Each kind is as likely as its weight + 1.
			weights.ForEach(x => kinds.Add(x.Key, x.Value + 1));
		}

		public void Start()
		{
			player.CollectorPeople.Activate();
			task?.Stop();
			task = new Task(Think());
		}

		public void Stop()
		{
			task?.Stop();
			task = null;
			player.CollectorPeople.Deactivate();
		}

		public void Destroy()
		{
			Stop();
			player = null;
			kinds = null;
		}

		private IEnumerator Think()
		{
			string kind = null;
			while (true)
			{
				yield return new WaitForSeconds(data.intervalThink);
				// The chosen kind is kept until it is built, so the crew is saved up for dear ships too.
				kind = kind ?? ChooseKind();
				var place = ChoosePlace();
				if (kind != null && player.CanBuyShip(kind) && player.IsCanSpawnShipThePlace(place))
				{
					player.BuyShip(kind, place);
					kind = null;
				}
			}
		}

		/// <summary>
		/// A random kind by weight, or null when the player has no kind.
		/// </summary>
		private string ChooseKind()
		{
			string kind;
			return kinds.GetRandomValue(UnityEngine.Random.value, out kind) ? kind : null;
		}

		/// <summary>
		/// A point of its beach in line with a random enemy building (ships sail straight ahead), or anywhere on the
		/// beach when the enemy has none.
		/// </summary>
		private Vector3 ChoosePlace()
		{
			var beach = player.GetMyBeach().GetComponent<Collider>().bounds;
			var buildings = player.View.Buildings(player.Side == Side.First ? Side.Second : Side.First);
			float x = buildings.Count > 0
				? buildings[UnityEngine.Random.Range(0, buildings.Count)].render.Transform.position.x
				: UnityEngine.Random.Range(beach.min.x, beach.max.x);
			return new Vector3(Mathf.Clamp(x, beach.min.x, beach.max.x), beach.center.y, beach.center.z);
		}
	}
}
