// Stand-in for the game engine's physics (headless engine stand-in): rigid bodies moved each fixed
// step, axis-aligned box colliders, resting contact on static solids, trigger messages, raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	/// <summary>
	/// Only Force and Acceleration exist here; Unity's ForceMode also has Impulse and
	/// VelocityChange.
	/// </summary>
	public enum ForceMode { Force, Acceleration }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool useGravity = true;
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
		internal Vector3 acceleration = Vector3.zero;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			acceleration += mode == ForceMode.Force ? force / mass : force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// These bounds come from position and scale and ignore rotation, so unlike Unity's
		/// world-space bounds they do not grow to enclose a rotated collider; raycasts and overlaps
		/// here test only these boxes.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		internal Rigidbody Body
		{
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.rigidbody;
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
	}

	/// <summary>A wheel is a probe here: it has bounds, but takes no part in contacts or
	/// triggers.</summary>
	public class WheelCollider : Collider
	{
		public float radius = 0.1f;
		public override Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale * (radius * 2)); } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Component c in Engine.components) {
				Collider col = c as Collider;
				if (col != null && col.Live) list.Add(col);
			}
			return list;
		}

		/// <summary>One fixed step: motion, resting contact, then trigger messages.</summary>
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> colliders = LiveColliders();
			foreach (Component c in Engine.components.ToArray()) {
				Rigidbody body = c as Rigidbody;
				if (body == null || body.destroyed || !body.gameObject.activeInHierarchy) continue;
				if (body.constraints == RigidbodyConstraints.FreezeAll) {
					body.velocity = Vector3.zero;
					body.angularVelocity = Vector3.zero;
				} else {
					body.velocity += ((body.useGravity ? gravity : Vector3.zero) + body.acceleration) * dt;
					body.transform.position += body.velocity * dt;
					float angle = body.angularVelocity.magnitude * dt * 180f / Mathf.PI;
					if (angle > 0) body.transform.rotation = Quaternion.AngleAxis(angle, body.angularVelocity) * body.transform.rotation;
					Rest(body, colliders);
				}
				body.acceleration = Vector3.zero;
			}
			Triggers(colliders);
		}

		static bool Solid(Collider c) { return !c.isTrigger && !(c is WheelCollider); }

		/// <summary>
		/// Unlike Unity, contacts are resolved only against solid colliders with no rigidbody, by
		/// lifting the body straight up to the top of the overlapped box and zeroing its falling
		/// speed; bodies never collide with each other and no OnCollision messages are sent.
		/// </summary>
		static void Rest(Rigidbody body, List<Collider> colliders)
		{
			foreach (Collider mine in colliders) {
				if (!Solid(mine) || mine.Body != body) continue;
				foreach (Collider ground in colliders) {
					if (!Solid(ground) || ground.Body != null) continue;
					Bounds a = mine.bounds, b = ground.bounds;
					if (!Overlap(a, b)) continue;
					body.transform.position += new Vector3(0, b.max.y - a.min.y, 0);
					if (body.velocity.y < 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
				}
			}
		}

		/// <summary>
		/// Only OnTriggerEnter and OnTriggerExit are sent; Unity also sends OnTriggerStay on each
		/// step while a pair overlaps.
		/// </summary>
		static void Triggers(List<Collider> colliders)
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider mine in colliders) {
				Rigidbody body = mine.Body;
				if (body == null || mine is WheelCollider) continue;
				foreach (Collider other in colliders) {
					if (other is WheelCollider || !(mine.isTrigger || other.isTrigger) || other.Body == body) continue;
					if (other.Body != null && now.Contains((other, mine))) continue;
					if (Overlap(mine.bounds, other.bounds)) now.Add((mine, other));
				}
			}
			foreach ((Collider a, Collider b) in now) {
				if (!touching.Contains((a, b))) Message(a, b, "OnTriggerEnter");
			}
			foreach ((Collider a, Collider b) in touching) {
				if (!now.Contains((a, b)) && a.Live && b.Live) Message(a, b, "OnTriggerExit");
			}
			touching = now;
		}

		static void Message(Collider a, Collider b, string message)
		{
			foreach (Component c in a.gameObject.components.ToArray()) {
				if (c is MonoBehaviour) Engine.Send(c, message, b);
			}
			foreach (Component c in b.gameObject.components.ToArray()) {
				if (c is MonoBehaviour) Engine.Send(c, message, a);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in LiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float t = Entry(origin, d, b.min, b.max);
				if (t > 0 && t <= best) {
					best = t;
					hitInfo = new RaycastHit { distance = t, collider = c, point = origin + d * t };
				}
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo);
		}

		/// <summary>Distance along the ray to where it enters the box; -1 for a miss or a box that
		/// holds the origin.</summary>
		static float Entry(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(dd[i]) < 1e-8f) {
					if (oo[i] < lo[i] || oo[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near > 0 ? near : -1;
		}
	}
}
