// Stand-in for Unity's physics, plain: a collider's bounds is its box placed by its transform,
// axis-aligned; each fixed step raises trigger and collision messages for overlapping colliders;
// Raycast tests rays against those boxes; a Rigidbody's velocity moves it, gravity pulls it, and a
// falling body rests on top of a non-trigger collider (no bounce), its sideways speed running down.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		/// <summary>
		/// Unlike Unity, which builds the mask from the named layers, this stub always throws.
		/// </summary>
		public static int GetMask(params string[] layerNames) { throw new NotSupportedException("layer names are not kept by the stand-in"); }
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center = Vector3.zero;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalSize { get { return new Vector3(1f, 1f, 1f); } }

		public Bounds bounds
		{
			get
			{
				Vector3 half = LocalSize * 0.5f;
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				Vector3 position = transform.position, scale = transform.lossyScale;
				Quaternion rotation = transform.rotation;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					Vector3 p = position + rotation * new Vector3(corner.x * scale.x, corner.y * scale.y, corner.z * scale.z);
					min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
					max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal bool Live { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// A sphere is handled as a cube with sides of twice the radius for overlaps, landing and
		/// raycasts, unlike Unity, which tests the round shape.
		/// </summary>
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, radius * 2f, radius * 2f); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public Vector3 centerOfMass = Vector3.zero;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		/// <summary>
		/// Every mode changes velocity at once, with Force and Acceleration scaled by one fixed
		/// step. Unity gathers forces and applies them in the next physics step, so a velocity read
		/// right after this call is unchanged there.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }

		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic)
				return;
			Vector3 world = transform.rotation * torque;
			// Torque is divided by mass rather than by an inertia tensor as in Unity, so a body's
			// shape and size do not affect how fast it spins.
			angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? world / (mode == ForceMode.Impulse ? mass : 1f) : world * (Time.fixedDeltaTime / (mode == ForceMode.Force ? mass : 1f));
		}

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force, ForceMode.Force); }
		public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z), ForceMode.Force); }

		// Pushes the body away from the explosion, falling off with distance to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius)
				return;
			// upwardsModifier is added as a vertical part of the direction, scaled by the radius.
			// Unity instead shifts the apparent explosion position by that amount.
			Vector3 direction = (distance > 0f ? away / distance : Vector3.zero) + new Vector3(0f, upwardsModifier / Mathf.Max(explosionRadius, 0.01f), 0f);
			AddForce(direction.normalized * (explosionForce * (1f - distance / Mathf.Max(explosionRadius, 0.01f))), mode);
		}

		/// <summary>
		/// The transform moves at once, unlike Unity, where MovePosition takes effect in the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	/// <summary>
	/// Neither joint here holds its bodies together or breaks. connectedBody and breakForce are
	/// only stored, unlike in Unity's joints.
	/// </summary>
	public class CharacterJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public class FixedJoint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
		private static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		private const float Friction = 6f;                      // sideways speed lost a second while resting

		internal static void Reset() { s_Touching.Clear(); }

		private static List<Collider> LiveColliders()
		{
			Runtime.Colliders.RemoveAll(c => c.m_Destroyed);
			return Runtime.Colliders.FindAll(c => c.Live);
		}

		internal static void Step(float dt)
		{
			// The solid colliders as they stand before the bodies move: what a falling body lands on.
			List<Collider> solid = LiveColliders().FindAll(c => !c.isTrigger);
			Bounds[] solidBounds = solid.ConvertAll(c => c.bounds).ToArray();
			Rigidbody[] solidBodies = solid.ConvertAll(c => c.attachedRigidbody).ToArray();
			foreach (GameObject go in Runtime.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is Rigidbody body && !body.isKinematic)
						{
							if (body.useGravity)
								body.velocity += gravity * dt;
							Vector3 move = body.velocity * dt;
							body.transform.position += move;
							// Rotation has no angular drag here, while Unity's bodies default to
							// an angular drag of 0.05.
							if (body.angularVelocity.sqrMagnitude > 0f)
								body.transform.rotation = Quaternion.Euler(body.angularVelocity.x * dt * Mathf.Rad2Deg, body.angularVelocity.y * dt * Mathf.Rad2Deg, body.angularVelocity.z * dt * Mathf.Rad2Deg) * body.transform.rotation;
							// Only a downward move onto the top face of a solid collider is
							// stopped. Bodies moving sideways or upward pass through other
							// colliders, and moving bodies never push one another, unlike in
							// Unity's solver.
							Land(body, move, dt, solidBounds, solidBodies);
						}

			// Sorted along x, each collider is paired only with those whose x ranges overlap its own.
			List<Collider> colliders = LiveColliders();
			Bounds[] bounds = new Bounds[colliders.Count];
			Rigidbody[] bodies = new Rigidbody[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
				bounds[i] = colliders[i].bounds;
			int[] order = new int[colliders.Count];
			for (int i = 0; i < order.Length; i++)
				order[i] = i;
			System.Array.Sort(order, (p, q) => bounds[p].min.x.CompareTo(bounds[q].min.x));
			colliders = new List<Collider>(System.Array.ConvertAll(order, i => colliders[i]));
			bounds = System.Array.ConvertAll(order, i => bounds[i]);
			for (int i = 0; i < colliders.Count; i++)
				bodies[i] = colliders[i].attachedRigidbody;
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, bool)> entered = new List<(Collider, Collider, bool)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count && bounds[j].min.x <= bounds[i].max.x; j++)
				{
					Rigidbody a = bodies[i], b = bodies[j];
					// No layer collision matrix is consulted, so colliders on any two layers meet,
					// unlike in Unity, where Physics.IgnoreLayerCollision can keep layers apart.
					if ((a == null && b == null) || (a != null && a == b) || !bounds[i].Intersects(bounds[j]))
						continue;
					bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
					if (!trigger && !((a != null && !a.isKinematic) || (b != null && !b.isKinematic)))
						continue;
					(Collider, Collider) pair = colliders[i].m_Id < colliders[j].m_Id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]);
					touching.Add(pair);
					entered.Add((pair.Item1, pair.Item2, trigger));
				}
			HashSet<(Collider, Collider)> before = s_Touching;
			s_Touching = touching;
			foreach ((Collider a, Collider b, bool trigger) in entered)
			{
				bool stay = before.Contains((a, b));
				if (trigger)
				{
					string message = stay ? "OnTriggerStay" : "OnTriggerEnter";
					Deliver(a, message, b);
					Deliver(b, message, a);
				}
				else if (!stay)
				{
					// Solid contacts raise only OnCollisionEnter. The OnCollisionStay and
					// OnCollisionExit messages that Unity sends are never raised here.
					Deliver(a, "OnCollisionEnter", Hit(b, a));
					Deliver(b, "OnCollisionEnter", Hit(a, b));
				}
			}
			foreach ((Collider a, Collider b) in before)
				if (!touching.Contains((a, b)) && a.Live && b.Live && (a.isTrigger || b.isTrigger))
				{
					Deliver(a, "OnTriggerExit", b);
					Deliver(b, "OnTriggerExit", a);
				}
		}

		// A body whose solid collider came down through the top of another's this step is set on
		// that top with no downward speed; resting there, its sideways speed runs down.
		private static void Land(Rigidbody body, Vector3 move, float dt, Bounds[] bounds, Rigidbody[] bodies)
		{
			if (move.y > 0f)
				return;
			float lift = float.NegativeInfinity;
			for (int i = 0; i < bounds.Length; i++)
			{
				if (bodies[i] != body)
					continue;
				Bounds mine = new Bounds(bounds[i].center + move, bounds[i].size);
				for (int j = 0; j < bounds.Length; j++)
				{
					Bounds b = bounds[j];
					if (bodies[j] != body && mine.min.y <= b.max.y && bounds[i].min.y >= b.max.y - 0.01f && mine.min.x < b.max.x && mine.max.x > b.min.x && mine.min.z < b.max.z && mine.max.z > b.min.z)
						lift = Mathf.Max(lift, b.max.y - mine.min.y);
				}
			}
			if (float.IsNegativeInfinity(lift))
				return;
			body.transform.position += new Vector3(0f, lift, 0f);
			Vector3 sideways = new Vector3(body.velocity.x, 0f, body.velocity.z);
			float speed = sideways.magnitude;
			body.velocity = speed > Friction * dt ? sideways * (1f - Friction * dt / speed) : Vector3.zero;
		}

		private static Collision Hit(Collider other, Collider self)
		{
			Bounds mine = self.bounds, theirs = other.bounds;
			Vector3 point = new Vector3(Mathf.Clamp(theirs.center.x, mine.min.x, mine.max.x), Mathf.Clamp(theirs.center.y, mine.min.y, mine.max.y), Mathf.Clamp(theirs.center.z, mine.min.z, mine.max.z));
			Vector3 normal = (self.bounds.center - other.bounds.center).normalized;
			Rigidbody a = self.attachedRigidbody, b = other.attachedRigidbody;
			Vector3 relative = (b != null ? b.velocity : Vector3.zero) - (a != null ? a.velocity : Vector3.zero);
			return new Collision { collider = other, relativeVelocity = relative, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
		}

		// Unity sends the message to the collider's object and to its rigidbody's object.
		private static void Deliver(Collider target, string message, object argument)
		{
			if (!target.Live)
				return;
			target.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = target.attachedRigidbody;
			if (body != null && body.gameObject != target.gameObject)
				body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, query); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

		/// <summary>
		/// Rays are tested against each collider's axis-aligned world box. A rotated box or a
		/// sphere is hit where its box is, not at its own surface as in Unity.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
		{
			hitInfo = new RaycastHit();
			Ray ray = new Ray(origin, direction);
			bool found = false;
			float nearest = maxDistance;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && query == QueryTriggerInteraction.Ignore))
					continue;
				Bounds b = c.bounds;
				if (b.IntersectRay(ray, out float distance) && distance >= 0f && distance <= nearest)
				{
					nearest = distance;
					found = true;
					Vector3 point = ray.GetPoint(distance);
					hitInfo = new RaycastHit { point = point, distance = distance, collider = c, normal = Normal(b, point) };
				}
			}
			return found;
		}

		private static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		private static Vector3 Normal(Bounds b, Vector3 point)
		{
			Vector3 d = point - b.center, e = b.extents;
			float x = e.x > 0f ? Mathf.Abs(d.x / e.x) : 0f, y = e.y > 0f ? Mathf.Abs(d.y / e.y) : 0f, z = e.z > 0f ? Mathf.Abs(d.z / e.z) : 0f;
			if (x >= y && x >= z)
				return new Vector3(Sign(d.x), 0f, 0f);
			return y >= z ? new Vector3(0f, Sign(d.y), 0f) : new Vector3(0f, 0f, Sign(d.z));
		}
	}
}
