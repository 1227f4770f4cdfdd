using System;
using UnityEngine;

namespace Gamemaker.Misc
{
	public class ReceiveImpact : MonoBehaviour
	{
		public class ImpactData
		{
			public int idEntityDamager;
			public Vector3 direction;
			public float mass;
			/// <summary>
			/// The surface of what hit (e.g. "flame"); the struck surface is its MaterialObject.
			/// </summary>
			public string materialObject1;
			public Vector3 normalWorldCollision;
			public Vector3 pointWorldCollision;
			public float speed;
		}

		public Action<ImpactData> onImpact = data => { };
	}
}
