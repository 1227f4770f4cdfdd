// Stand-in for Unity's physics: Collider, BoxCollider, Rigidbody (integrated each fixed step, no contacts), RaycastHit and
// Physics queries answered from the shapes of the enabled colliders of active GameObjects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The collider's box in its own space; a plain Collider is a point at the object's position.
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox, world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return world;
			}
		}

		public Vector3 ClosestPoint(Vector3 position)
		{
			Bounds local = LocalBox;
			return transform.TransformPoint(local.ClosestPoint(transform.InverseTransformPoint(position)));
		}

		// Casts a ray (grown by radius) against the box in local space; a ray starting inside does not hit.
		internal bool Cast(Ray ray, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Bounds box = LocalBox;
			Vector3 scale = transform.lossyScale;
			box.extents += new Vector3(Div(radius, scale.x), Div(radius, scale.y), Div(radius, scale.z));
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformVector(ray.direction);
			if (box.Contains(o) || !box.IntersectRay(new Ray(o, d), out float t)) return false;
			Vector3 local = o + d.normalized * t;
			float distance = (transform.TransformPoint(local) - ray.origin).magnitude;
			if (distance > maxDistance) return false;
			Vector3 n = Vector3.zero, rel = local - box.center;
			int axis = 0;
			for (int i = 1; i < 3; i++) if (Mathf.Abs(Div(rel[i], box.extents[i])) > Mathf.Abs(Div(rel[axis], box.extents[axis]))) axis = i;
			n[axis] = Mathf.Sign(rel[axis]);
			n = transform.TransformDirection(new Vector3(Div(n.x, scale.x), Div(n.y, scale.y), Div(n.z, scale.z))).normalized;
			hit = new RaycastHit { collider = this, distance = distance, normal = n, point = ray.GetPoint(distance) - n * radius };
			return true;
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		/// <summary>
		/// Setting this moves the transform at once here. Unity moves the transform only after the
		/// next physics step.
		/// </summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				// Velocity changes at once in this stub. Unity applies added forces during the
				// next physics step, so velocity read straight after the call differs.
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		// Pushes away from the centre, weaker towards radius (full strength for radius 0), the centre lowered by upwardsModifier.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 centre = explosionPosition - Vector3.up * upwardsModifier, away = position - centre;
			float distance = away.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce((distance > 0f ? away / distance : Vector3.up) * explosionForce * falloff, mode);
		}

		void FixedUpdate()
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
		}
	}

	/// <summary>
	/// Joint and CharacterJoint have no settings and constrain nothing in this stub. Unity's joints
	/// link one rigidbody to another.
	/// </summary>
	public class Joint : Component { }
	public class CharacterJoint : Joint { }

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;

		static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
		{
			bool triggers = q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
			return GameObject.all.Where(g => !g.destroyed && g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
				.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && (triggers || !c.isTrigger)).ToList();
		}

		static RaycastHit[] Cast(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders(layerMask, q)) if (c.Cast(ray, radius, maxDistance, out RaycastHit h)) hits.Add(h);
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool First(RaycastHit[] hits, out RaycastHit hit) { hit = hits.FirstOrDefault(); return hits.Length > 0; }

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) { return Cast(ray, 0f, maxDistance, layerMask, q).Length > 0; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) { return First(Cast(ray, 0f, maxDistance, layerMask, q), out hitInfo); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) { return Cast(ray, 0f, maxDistance, layerMask, q); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) { return First(Cast(ray, radius, maxDistance, layerMask, q), out hitInfo); }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) { return Cast(ray, radius, maxDistance, layerMask, q); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Colliders(layerMask, q).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}
	}
}
