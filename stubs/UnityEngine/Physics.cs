// Engine stand-in (not Unity): box physics. Every collider's world bounds are an axis-aligned box;
// raycasts, overlaps, trigger and collision messages, rigidbodies moved by their velocity, the
// character controller, cameras casting rays, and a NavMeshAgent that goes straight to its goal.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum CollisionFlags { None = 0 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The box in the collider's own space.</summary>
		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox();
				Vector3 min = local.min, max = local.max;
				Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
				return world;
			}
		}
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Bounds LocalBox()
		{
			Vector3 size = Vector3.one * radius * 2;
			size[direction] = Math.Max(height, radius * 2);
			return new Bounds(center, size);
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 velocity { get; private set; }
		internal override Bounds LocalBox() { return new Bounds(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2)); }
		/// <summary>
		/// Move shifts the transform by the whole motion, with no collision or sliding, and always
		/// returns CollisionFlags.None, unlike Unity, which stops at colliders and reports the
		/// touched sides; velocity becomes motion divided by Time.deltaTime.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		/// <summary>
		/// The position argument is ignored, so no torque results, unlike Unity, where a force
		/// applied off the centre of mass also spins the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius) { AddExplosionForce(force, explosionPosition, radius, 0, ForceMode.Force); }
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier) { AddExplosionForce(force, explosionPosition, radius, upwardsModifier, ForceMode.Force); }
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier, ForceMode mode)
		{
			Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = Vector3.Distance(transform.position, explosionPosition);
			if (radius > 0 && dist > radius) return;
			float scale = radius > 0 ? 1f - dist / radius : 1f;
			AddForce(d.normalized * force * scale, mode);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in GameObject.All)
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).Live) list.Add((Collider)c);
			return list;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				float d; Vector3 n;
				if (c.bounds.IntersectRay(ray, out d, out n) && d <= maxDistance)
					hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
			}
			// Hits come back sorted nearest first, unlike Unity, where the order of RaycastAll
			// results is undefined.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Colliders(layerMask).FindAll(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}
		/// <summary>
		/// Nine points along the segment are tested against each collider's bounding box, so a thin
		/// collider lying between two samples can be missed, unlike Unity's exact capsule test.
		/// </summary>
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in Colliders(layerMask))
				for (int i = 0; i <= 8; i++)
					if (c.bounds.SqrDistance(Vector3.Lerp(start, end, i / 8f)) <= radius * radius) return true;
			return false;
		}

		/// <summary>One physics step: bodies move by their velocity, then contacts send their messages.</summary>
		internal static void Simulate(float dt)
		{
			// Bodies only move by their velocity: overlapping non-trigger colliders are never
			// pushed apart, unlike Unity, which resolves the contact.
			foreach (GameObject go in GameObject.All.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
				go.transform.position += rb.velocity * dt;
			}
			List<Collider> all = Colliders(AllLayers);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// A trigger pair fires here even when neither side has a Rigidbody, unlike
					// Unity, which needs a Rigidbody on one side.
					if (!trigger && a.attachedRigidbody == null && b.attachedRigidbody == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					// Only trigger pairs get a Stay message; OnCollisionStay is never sent, unlike
					// Unity.
					if (touching.Contains(pair)) { if (trigger) Notify(a, b, "OnTriggerStay", true); }
					else Notify(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger);
				}
			foreach (KeyValuePair<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && !pair.Key.destroyed && !pair.Value.destroyed)
					Notify(pair.Key, pair.Value, pair.Key.isTrigger || pair.Value.isTrigger ? "OnTriggerExit" : "OnCollisionExit", pair.Key.isTrigger || pair.Value.isTrigger);
			touching = now;
		}
		static void Notify(Collider a, Collider b, string message, bool trigger)
		{
			Send(a, b, message, trigger);
			Send(b, a, message, trigger);
		}
		static void Send(Collider self, Collider other, string message, bool trigger)
		{
			if (!message.EndsWith("Exit") && (!self.Live || !other.Live)) return;
			object arg = other;
			if (!trigger)
			{
				Bounds overlap = self.bounds;
				Vector3 lo = Vector3.Max(overlap.min, other.bounds.min), hi = Vector3.Min(overlap.max, other.bounds.max);
				Vector3 point = (lo + hi) / 2;
				arg = new Collision
				{
					collider = other,
					contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - other.bounds.center).normalized } }
				};
			}
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		internal static void Reset() { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.All)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float x = (pos.x / Screen.width * 2 - 1) * t * aspect, y = (pos.y / Screen.height * 2 - 1) * t;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
		public Ray ViewportPointToRay(Vector3 pos) { return ScreenPointToRay(new Vector3(pos.x * Screen.width, pos.y * Screen.height, 0)); }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = transform.InverseTransformDirection(p - transform.position);
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			if (Math.Abs(v.z) < 1e-6f) return new Vector3(0, 0, v.z);
			float x = v.x / v.z / (t * aspect), y = v.y / v.z / t;
			return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, v.z);
		}
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3 goal;
		bool hasGoal;
		public float speed = 3.5f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;
		public bool isStopped;
		public Vector3 velocity { get; private set; }
		public bool pathPending { get { return false; } }
		public Vector3 destination { get { return hasGoal ? goal : transform.position; } set { goal = value; hasGoal = true; } }
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public float remainingDistance { get { return hasGoal ? Vector3.Distance(transform.position, goal) : 0f; } }
		public Vector3 desiredVelocity
		{
			get { return !hasGoal || isStopped || remainingDistance <= stoppingDistance ? Vector3.zero : (goal - transform.position).normalized * speed; }
		}
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		internal override void EngineUpdate()
		{
			if (!enabled) { velocity = Vector3.zero; return; }
			// Velocity jumps straight to desiredVelocity and the agent heads in a straight line to
			// the goal; acceleration is never read and there is no path or obstacle avoidance,
			// unlike Unity's agent.
			velocity = desiredVelocity;
			if (velocity == Vector3.zero) return;
			Vector3 next = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
			if (updateRotation)
			{
				Vector3 flat = new Vector3(velocity.x, 0, velocity.z);
				if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
			}
			if (updatePosition) transform.position = next;
		}
	}
}
