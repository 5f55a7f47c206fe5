// Stand-in for the Unity engine: colliders, Rigidbody, CharacterController and queries, without simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class Collider : Component
	{
		private bool m_enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		/// <summary>The world-space box around the collider.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>A Rigidbody on the collider's object or a parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform t = transform; (object)t != null; t = t.m_parent)
				{
					Rigidbody body = t.m_gameObject.GetComponent<Rigidbody>();
					if(body != null)
						return body;
				}
				return null;
			}
		}

		/// <summary>The world box of a local box through the transform.</summary>
		internal static Bounds worldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for(int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}

		/// <summary>The distance along the ray to the collider, or -1. A box is tested in its own space.</summary>
		internal virtual float raycast(Ray ray)
		{
			return slab(ray.origin, ray.direction, bounds.min, bounds.max);
		}

		internal static float slab(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x, direction.y, direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for(int i = 0; i < 3; i++)
			{
				if(Math.Abs(d[i]) < 1e-9f)
				{
					if(o[i] < lo[i] || o[i] > hi[i])
						return -1f;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if(near > far || far < 0f)
				return -1f;
			return Math.Max(near, 0f);
		}
	}

	/// <summary>Added at run time to an object with a Renderer, it fits the renderer's local box; else a unit box.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return worldBounds(transform, center, size); } }

		internal override void onAdded()
		{
			Renderer r = GetComponent<Renderer>();
			if(r != null)
			{
				center = r.boundsCenter;
				size = r.boundsSize;
			}
		}

		internal override float raycast(Ray ray)
		{
			Transform t = transform;
			Vector3 origin = t.InverseTransformPoint(ray.origin);
			Vector3 direction = t.InverseTransformPoint(ray.origin + ray.direction) - origin;
			float local = slab(origin, direction, center - size * 0.5f, center + size * 0.5f);
			if(local < 0f)
				return -1f;
			return Vector3.Distance(ray.origin, t.TransformPoint(origin + direction * local));
		}
	}

	/// <summary>The box of its object's renderer.</summary>
	public class MeshCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Renderer r = GetComponent<Renderer>();
				return r != null ? r.bounds : worldBounds(transform, Vector3.zero, Vector3.one);
			}
		}
	}

	public class ControllerColliderHit
	{
		internal CharacterController m_controller;
		internal Collider m_collider;
		internal Vector3 m_point;

		public CharacterController controller { get { return m_controller; } }
		public Collider collider { get { return m_collider; } }
		public GameObject gameObject { get { return m_collider.gameObject; } }
		public Transform transform { get { return m_collider.transform; } }
		public Rigidbody rigidbody { get { return m_collider.attachedRigidbody; } }
		public Vector3 point { get { return m_point; } }
	}

	/// <summary>An upright capsule. Move goes where it is told; touching colliders are reported, not pushed against.</summary>
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center;
		[NonSerialized] private List<Collider> m_triggers = new List<Collider>();

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
				float h = Mathf.Max(height * Mathf.Abs(s.y), r * 2f);
				return new Bounds(transform.TransformPoint(center), new Vector3(r * 2f, h, r * 2f));
			}
		}

		/// <summary>
		/// Moves the transform, then sends OnControllerColliderHit to its own object for each solid collider it
		/// overlaps, and OnTriggerEnter to both sides for each trigger it newly entered.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			if(!enabled)
				return CollisionFlags.None;
			Bounds mine = bounds;
			CollisionFlags flags = CollisionFlags.None;
			List<Collider> inside = new List<Collider>();
			foreach(Collider other in Physics.overlapping(mine, -1))
			{
				if(ReferenceEquals(other.m_gameObject, m_gameObject))
					continue;
				if(other.isTrigger)
				{
					inside.Add(other);
					if(m_triggers.Contains(other))
						continue;
					gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
					if(other != null)
						other.gameObject.SendMessage("OnTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
					continue;
				}
				flags |= CollisionFlags.Sides;
				ControllerColliderHit hit = new ControllerColliderHit();
				hit.m_controller = this;
				hit.m_collider = other;
				hit.m_point = other.bounds.closestPoint(mine.center);
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			m_triggers = inside;
			return flags;
		}
	}

	/// <summary>Keeps its velocities; forces change the velocity once, as on a mass of 1. No gravity or integration.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		private void apply(Vector3 force, ForceMode mode)
		{
			switch(mode)
			{
				case ForceMode.Force:
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse:
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			apply(force, mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
		}

		/// <summary>Pushes away from the explosion (moved down by upwardsModifier), falling off to nothing at its radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = position - (explosionPosition - Vector3.up * upwardsModifier);
			float distance = Vector3.Distance(position, explosionPosition);
			if(explosionRadius > 0f && distance > explosionRadius)
				return;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			apply(away.normalized * explosionForce * falloff, mode);
		}

		/// <summary>The point of its colliders' box closest to the position.</summary>
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Collider[] colliders = GetComponentsInChildren<Collider>();
			if(colliders.Length == 0)
				return transform.position;
			Bounds b = colliders[0].bounds;
			for(int i = 1; i < colliders.Length; i++)
			{
				b.Encapsulate(colliders[i].bounds.min);
				b.Encapsulate(colliders[i].bounds.max);
			}
			return b.closestPoint(position);
		}
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal Vector3 m_point;
		internal float m_distance;

		public Collider collider { get { return m_collider; } }
		public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
		public Vector3 point { get { return m_point; } }
		public float distance { get { return m_distance; } }
	}

	public static class Physics
	{
		public static int solverIterationCount { get; set; }
		public static float sleepVelocity { get; set; }
		public static float sleepAngularVelocity { get; set; }

		/// <summary>Enabled colliders of active objects on a layer in the mask whose box meets the given box.</summary>
		internal static List<Collider> overlapping(Bounds box, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach(Collider c in Scene.active<Collider>())
			{
				if(c.enabled && (layerMask & (1 << c.m_gameObject.layer)) != 0 && c.bounds.Intersects(box))
					found.Add(c);
			}
			return found;
		}

		/// <summary>The colliders whose box meets the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = overlapping(new Bounds(position, Vector3.one * radius * 2f), layerMask);
			found.RemoveAll(delegate(Collider c) { return (c.bounds.closestPoint(position) - position).sqrMagnitude > radius * radius; });
			return found.ToArray();
		}

		/// <summary>The nearest collider along the ray within the distance (boxes tested exactly, others by their box).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool hit = false;
			foreach(Collider c in Scene.active<Collider>())
			{
				if(!c.enabled || (layerMask & (1 << c.m_gameObject.layer)) == 0)
					continue;
				float d = c.raycast(ray);
				if(d < 0f || d > best)
					continue;
				best = d;
				hit = true;
				hitInfo.m_collider = c;
				hitInfo.m_distance = d;
				hitInfo.m_point = ray.GetPoint(d);
			}
			return hit;
		}
	}
}
