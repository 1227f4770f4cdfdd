// Stand-in for the Dest.Math geometry library: the oriented box, the ray and the ray-box intersection that the game calls.
using UnityEngine;

namespace Dest.Math
{
	/// <summary>
	/// Oriented box: its center, three orthonormal axes and the half-lengths along them.
	/// </summary>
	public struct Box3
	{
		public Vector3 Center, Axis0, Axis1, Axis2, Extents;

		public Box3(Vector3 center, Vector3 axis0, Vector3 axis1, Vector3 axis2, Vector3 extents)
		{
			Center = center; Axis0 = axis0; Axis1 = axis1; Axis2 = axis2; Extents = extents;
		}
	}

	/// <summary>
	/// Ray from Origin along Direction; the points on it are Origin + t * Direction for t >= 0.
	/// </summary>
	public struct Ray3
	{
		public Vector3 Origin, Direction;

		public Ray3(Vector3 origin, Vector3 direction)
		{
			Origin = origin; Direction = direction;
		}
	}

	/// <summary>
	/// The part of a ray inside a box: none (Quantity 0), one touching point, or the segment from Point0 (where the ray
	/// enters, or its origin when it starts inside) to Point1 (where it leaves).
	/// </summary>
	public struct Ray3Box3Intr
	{
		public int Quantity;
		public Vector3 Point0, Point1;
	}

	public static class Intersection
	{
		/// <summary>
		/// The box is solid; returns true when the ray meets it.
		/// </summary>
		public static bool FindRay3Box3(ref Ray3 ray, ref Box3 box, out Ray3Box3Intr info)
		{
			info = new Ray3Box3Intr();
			Vector3 d = ray.Origin - box.Center;
			Vector3[] axes = { box.Axis0, box.Axis1, box.Axis2 };
			float[] extents = { box.Extents.x, box.Extents.y, box.Extents.z };
			float t0 = 0f, t1 = float.PositiveInfinity;
			// Slab test in the box's frame: each axis narrows the ray's interval [t0, t1] to its slab.
			for (int i = 0; i < 3; i++)
			{
				float o = Vector3.Dot(d, axes[i]), v = Vector3.Dot(ray.Direction, axes[i]);
				if (Mathf.Abs(v) < 1e-8f)
				{
					if (Mathf.Abs(o) > extents[i]) return false;
					continue;
				}
				float ta = (-extents[i] - o) / v, tb = (extents[i] - o) / v;
				if (ta > tb) { float t = ta; ta = tb; tb = t; }
				if (ta > t0) t0 = ta;
				if (tb < t1) t1 = tb;
				if (t0 > t1) return false;
			}
			info.Point0 = ray.Origin + ray.Direction * t0;
			info.Point1 = ray.Origin + ray.Direction * t1;
			info.Quantity = t1 > t0 ? 2 : 1;
			return true;
		}
	}
}
