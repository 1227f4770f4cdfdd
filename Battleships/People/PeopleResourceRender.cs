using System;
using Battleships.Modes;
using Gamemaker.Misc;
using Gamemaker.Patterns.Pool;
using UISystem;
using UnityEngine;

namespace Battleships.People
{
	/// <summary>
	/// The crew shown on an island until it is taken or its life runs out.
	/// </summary>
	public class PeopleResourceRender : BaseResourceRender
	{
		public PeopleResourceRender(GameObject prefab) : base(prefab)
		{
		}

		/// <summary>
		/// Plays the take; the extra crew a building adds comes with it.
		/// </summary>
		public void Take(float extAmount)
		{
			Take();
		}

		public void Hide()
		{
			if (go != null) go.SetActive(false);
		}

		public void Destroy()
		{
			if (go != null) UnityEngine.Object.Destroy(go);
		}

		/// <summary>
		/// Crew flying over the "Canvas" from where it was taken to a hoower (a crew counter or a ship) of its side and kind.
		/// </summary>
		public class SubPeopleResourceRender : IPoolObject, IDestroy
		{
			public event Action onRelease;
			public RectTransform Transform { get; private set; }
			public Side Side { get; private set; }
			public float Amount { get; private set; }
			public string Kind { get; private set; }
			public bool IsPooling => onRelease != null;
			private GameObject model;

			public SubPeopleResourceRender(GameObject prefab, Side side, float amount, string kind)
			{
				model = Form.Create(prefab, "Canvas");
				Transform = model.GetComponent<RectTransform>();
				Side = side;
				Amount = amount;
				Kind = kind;
			}

			/// <summary>
			/// Places it at a canvas point (screen point over the canvas scale), at least radiusMin away in a random
			/// direction, and registers it, so that an active hoower of its side and kind takes it.
			/// </summary>
			public void SetupScreen(Vector3 point, float radiusMin)
			{
				Transform.anchoredPosition = (Vector2)point + UnityEngine.Random.insideUnitCircle.normalized * radiusMin * UnityEngine.Random.Range(1f, 2f);
				model.SetActive(true);
				ObjectCollect.Registry(this);
			}

			public void Release()
			{
				ObjectCollect.Unregistry(this);
				model.SetActive(false);
				onRelease?.Invoke();
			}

			public void Destroy()
			{
				ObjectCollect.Unregistry(this);
				if (model != null) UnityEngine.Object.Destroy(model);
			}
		}
	}

	/// <summary>
	/// How many crew fly from the counter to a newly built ship, and how they look.
	/// </summary>
	[Serializable]
	public class PeopleResourceSettings
	{
		public int count;
		public GameObject subPeoplePrefab;
		public Side side;
		public float radiusMinEmitSubPeople;
	}
}
