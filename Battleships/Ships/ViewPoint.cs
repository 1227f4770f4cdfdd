/*
 * Stores a transform and a local direction, and builds a new world-space ray from them each time
 * the ray is read.
 */
using UnityEngine;

namespace Battleships.Ships
{
	public class ViewPoint
	{
		public readonly Transform point;

		public readonly Vector3 dir;

		public readonly Vector3 dirNormalize;

		public ViewPoint(Transform point, Vector3 localDir)
		{
			this.point = point;
			this.dir = localDir;
			this.dirNormalize = localDir.normalized;
		}

		public Ray Ray {
			get {
				// TransformVector applies scale as well as rotation, so the result is normalized
				// again.
				return new Ray(point.position, point.TransformVector(dirNormalize).normalized);
			}
		}
	}
}
