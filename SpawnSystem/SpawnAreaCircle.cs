using System;
using System.Collections.Generic;
using UnityEngine;

namespace SpawnSystem
{
	public class SpawnAreaCircle
	{
		[Serializable]
		public class SpawnAreaCircleData
		{
			public float radius;
		}

		private readonly SpawnAreaCircleData data;
		private readonly Transform transform;

		/// <summary>
		/// The id names the area for its owner; nothing here reads it.
		/// </summary>
		public SpawnAreaCircle(int id, SpawnAreaCircleData data, Transform transform)
		{
			this.data = data;
			this.transform = transform;
		}

		/// <summary>
		/// A random point of the circle, in world space.
		/// </summary>
		public Vector3 GetPoint()
		{
			return transform.TransformPoint(LocalPoint());
		}

		/// <summary>
		/// count random points of the circle, relative to the transform (z = 0).
		/// </summary>
		public List<Vector3> GetLocalPoints(int count)
		{
			var points = new List<Vector3>();
			for (int i = 0; i < count; i++)
			{
				points.Add(LocalPoint());
			}
			return points;
		}

		/// <summary>
		/// Even over the circle's area: the square root keeps points from crowding at the centre.
		/// </summary>
		private Vector3 LocalPoint()
		{
			float angle = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
			float distance = data.radius * Mathf.Sqrt(UnityEngine.Random.Range(0f, 1f));
			return new Vector3(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance, 0);
		}
	}
}
