// Stand-in for the Unity engine's physics (Collider, BoxCollider, SphereCollider, CharacterController, Rigidbody, Physics.Raycast, trigger messages): plain shapes, no physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// A collider's world shape. Rotation is ignored: a box stays axis-aligned, a controller is an
	/// upright cylinder. The core is a box of half extents h (a vertical segment for a cylinder)
	/// grown by r across x and z, or by r in every direction for a ball.
	internal struct Shape
	{
		internal Vector3 c, h;
		internal float r;
		internal bool ball;
		const float Skin = 1e-3f; // a touch deeper than this counts as overlapping

		internal Shape Moved(Vector3 d) { Shape s = this; s.c += d; return s; }
		internal float Size => Math.Max(ball ? r : r > 0 ? Math.Min(r, h.y) : Math.Min(h.x, Math.Min(h.y, h.z)), 0.05f);

		internal Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - c;
			if (ball) return d.magnitude <= r ? p : c + d.normalized * r;
			Vector3 q = c + new Vector3(Math.Clamp(d.x, -h.x, h.x), Math.Clamp(d.y, -h.y, h.y), Math.Clamp(d.z, -h.z, h.z));
			Vector3 side = new Vector3(p.x - q.x, 0, p.z - q.z);
			return q + (side.magnitude > r ? side.normalized * r : side);
		}

		internal bool Overlaps(Shape o)
		{
			if (ball) return (o.Closest(c) - c).magnitude < r - Skin;
			if (o.ball) return o.Overlaps(this);
			// Signed distance between the two cores, grown by both roundings (a rounded box).
			Vector3 H = h + o.h, d = o.c - c;
			float qx = Math.Abs(d.x) - H.x, qz = Math.Abs(d.z) - H.z, qy = Math.Abs(d.y) - H.y;
			float flat = new Vector2(Math.Max(qx, 0), Math.Max(qz, 0)).magnitude + Math.Min(Math.Max(qx, qz), 0) - r - o.r;
			return Math.Min(Math.Max(flat, qy), 0) + new Vector2(Math.Max(flat, 0), Math.Max(qy, 0)).magnitude < -Skin;
		}

		/// Distance along the ray to where it enters the shape; a ray starting inside misses.
		internal bool Raycast(Ray ray, out float t, out Vector3 normal)
		{
			Vector3 o = ray.origin - c, d = ray.direction;
			float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
			normal = Vector3.zero;
			t = 0;
			for (int i = 0; i < 3 && !ball; i++)
			{
				if (i != 1 && r > 0) continue; // a cylinder is an interval only along y
				Vector3 axis = i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;
				float oi = Vector3.Dot(o, axis), di = Vector3.Dot(d, axis), hi = Vector3.Dot(h, axis);
				if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > hi) return false; continue; }
				float t1 = (-Math.Sign(di) * hi - oi) / di, t2 = (Math.Sign(di) * hi - oi) / di;
				if (t1 > tin) { tin = t1; normal = -Math.Sign(di) * axis; }
				tout = Math.Min(tout, t2);
			}
			if (r > 0)
			{
				Vector3 m = ball ? Vector3.one : new Vector3(1, 0, 1), om = Vector3.Scale(o, m), dm = Vector3.Scale(d, m);
				float a = Vector3.Dot(dm, dm), b = Vector3.Dot(om, dm), k = Vector3.Dot(om, om) - r * r;
				if (a < 1e-12f) { if (k > 0) return false; }
				else
				{
					float disc = b * b - a * k;
					if (disc < 0) return false;
					float t1 = (-b - MathF.Sqrt(disc)) / a;
					if (t1 > tin) { tin = t1; normal = (om + dm * t1).normalized; }
					tout = Math.Min(tout, (-b + MathF.Sqrt(disc)) / a);
				}
			}
			t = tin;
			return tin >= 0 && tin <= tout;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody b = t.GetComponent<Rigidbody>(); if (b != null) return b; }
				return null;
			}
		}

		internal virtual Shape World() { return new Shape { c = transform.position }; }
		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Shape World() { return new Shape { c = transform.TransformPoint(center), h = Abs(Vector3.Scale(size, transform.lossyScale)) / 2 }; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Shape World()
		{
			Vector3 s = Abs(transform.lossyScale);
			return new Shape { c = transform.TransformPoint(center), r = radius * Math.Max(s.x, Math.Max(s.y, s.z)), ball = true };
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
	}

	/// Upright cylinder: the capsule's height and radius, scaled by the transform.
	public class CharacterController : Collider
	{
		public float height = 2f;
		public float radius = 0.5f;
		public Vector3 center;
		[NonSerialized] CollisionFlags flags;

		public CollisionFlags collisionFlags => flags;

		internal override Shape World()
		{
			Vector3 s = Abs(transform.lossyScale);
			float r = radius * Math.Max(s.x, s.z);
			return new Shape { c = transform.TransformPoint(center), h = new Vector3(0, Math.Max(height * s.y, 2 * r) / 2, 0), r = r };
		}

		/// Moves by motion, stopping at non-trigger colliders and sliding along them; sends
		/// OnControllerColliderHit once for each collider touched.
		public CollisionFlags Move(Vector3 motion)
		{
			List<Collider> touched = new List<Collider>();
			List<Vector3> normals = new List<Vector3>();
			Physics.Sweep(this, motion, touched, normals, out flags);
			for (int i = 0; i < touched.Count; i++)
			{
				ControllerColliderHit hit = new ControllerColliderHit { controller = this, collider = touched[i], normal = normals[i], moveDirection = motion.normalized, point = touched[i].World().Closest(World().c) };
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}
	}

	/// Holds a velocity and moves by it each frame, gravity added (a kinematic body stays put); a
	/// body with a solid collider stops against other colliders like a controller, losing that speed.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
	}

	public class Collision { }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider == null ? null : collider.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// The nearest solid (non-trigger) collider on the ray within distance, on a layer in layerMask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			foreach (Collider c in Host.All<Collider>())
				if (c.Live && !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0 && c.World().Raycast(ray, out float t, out Vector3 n)
					&& t <= distance && (hitInfo.collider == null || t < hitInfo.distance))
					hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c };
			return hitInfo.collider != null;
		}

		static bool Under(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		/// Moves self's transform by motion in small steps, each axis on its own (x, z, then y): an
		/// axis stops at the first solid collider in the way (colliders it already overlaps, its own
		/// and its children's are let through). Returns the distance moved.
		internal static Vector3 Sweep(Collider self, Vector3 motion, List<Collider> touched, List<Vector3> normals, out CollisionFlags flags)
		{
			flags = CollisionFlags.None;
			Shape s = self.World();
			Vector3 start = s.c;
			List<Collider> solid = new List<Collider>();
			foreach (Collider c in Host.All<Collider>())
				if (c.Live && !c.isTrigger && !Under(c.transform, self.transform) && !s.Overlaps(c.World())) solid.Add(c);
			int steps = Math.Clamp((int)MathF.Ceiling(motion.magnitude / s.Size), 1, 200);
			Vector3 step = motion / steps;
			for (int k = 0; k < steps; k++)
				for (int i = 0; i < 3; i++)
				{
					Vector3 axis = i == 0 ? Vector3.right : i == 1 ? Vector3.forward : Vector3.up;
					float di = Vector3.Dot(step, axis);
					if (di == 0) continue;
					Vector3 d = axis * di;
					Collider blocker = Blocker(solid, s.Moved(d));
					if (blocker == null) { s.c += d; continue; }
					float lo = 0, hi = 1;
					for (int n = 0; n < 14; n++)
					{
						float mid = (lo + hi) / 2;
						Collider b = Blocker(solid, s.Moved(d * mid));
						if (b == null) lo = mid; else { hi = mid; blocker = b; }
					}
					s.c += d * lo;
					step -= d; // this axis is done for the rest of the move
					float sign = Math.Sign(di);
					flags |= i < 2 ? CollisionFlags.Sides : sign < 0 ? CollisionFlags.Below : CollisionFlags.Above;
					if (!touched.Contains(blocker)) { touched.Add(blocker); normals.Add(-sign * axis); }
				}
			self.transform.position += s.c - start;
			return s.c - start;
		}

		static Collider Blocker(List<Collider> solid, Shape s)
		{
			foreach (Collider c in solid) if (s.Overlaps(c.World())) return c;
			return null;
		}
	}

	public static partial class Host
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<Collider, (Vector3, Vector3)> lastPlace = new Dictionary<Collider, (Vector3, Vector3)>();

		/// Rigidbodies move by their velocity; then a trigger pair that starts overlapping sends
		/// OnTriggerEnter(other) to both objects. Pairs of two still colliders (no Rigidbody, not new,
		/// not moved or scaled since last frame) are skipped.
		static partial void StepPhysics()
		{
			foreach (Rigidbody b in All<Rigidbody>())
			{
				if (b.isKinematic || !b.gameObject.activeInHierarchy) continue;
				if (b.useGravity) b.velocity += Physics.gravity * Time.deltaTime;
				Collider own = b.GetComponent<Collider>();
				if (own == null || !own.Live || own.isTrigger) { b.transform.position += b.velocity * Time.deltaTime; continue; }
				List<Vector3> normals = new List<Vector3>();
				Physics.Sweep(own, b.velocity * Time.deltaTime, new List<Collider>(), normals, out CollisionFlags _);
				foreach (Vector3 n in normals) b.velocity -= n * Vector3.Dot(b.velocity, n);
			}
			List<Collider> all = All<Collider>().FindAll(c => c.Live);
			List<bool> moving = all.ConvertAll(c => c.attachedRigidbody != null || !lastPlace.TryGetValue(c, out (Vector3, Vector3) p) || p != (c.transform.position, c.transform.lossyScale));
			List<Shape> shapes = all.ConvertAll(c => c.World());
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					bool was = touching.Contains((a, b));
					if (!(moving[i] || moving[j] ? shapes[i].Overlaps(shapes[j]) : was)) continue;
					now.Add((a, b));
					if (!was) entered.Add((a, b));
				}
			touching = now;
			lastPlace.Clear();
			foreach (Collider c in all) lastPlace[c] = (c.transform.position, c.transform.lossyScale);
			foreach ((Collider a, Collider b) in entered)
			{
				if (a.Live && b.Live) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (a.Live && b.Live) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
