// Stand-in for Unity's physics (not Unity's code): box and sphere colliders, rigidbodies moved by their
// velocity each fixed step, contact and trigger messages, and the queries the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return gameObject.rigidbody; } }
		public Bounds bounds
		{
			get
			{
				var b = new Bounds(Centre, Vector3.zero);
				foreach (var corner in Corners()) b.Encapsulate(corner);
				return b;
			}
		}
		internal virtual Vector3 Centre { get { return transform.position; } }
		internal virtual IEnumerable<Vector3> Corners() { yield return Centre; }
		/// <summary>Nearest point of this collider to p (p itself when inside).</summary>
		internal virtual Vector3 Closest(Vector3 p) { return Centre; }
		/// <summary>Distance along the ray to this collider, or -1.</summary>
		internal virtual float Cast(Ray ray) { return -1; }
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal Vector3 Half { get { return Vector3.Scale(size, transform.lossyScale) * 0.5f; } }
		internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
		internal override IEnumerable<Vector3> Corners()
		{
			Vector3 h = Half;
			for (int i = 0; i < 8; i++)
				yield return Centre + transform.rotation * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
		}
		internal override Vector3 Closest(Vector3 p)
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 l = inv * (p - Centre), h = Half;
			l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
			return Centre + transform.rotation * l;
		}
		internal override float Cast(Ray ray)
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (ray.origin - Centre), d = inv * ray.direction, h = Half;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -h[i] || o[i] > h[i]) return -1; continue; }
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0) return -1;
			return Math.Max(near, 0);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Vector3 Centre { get { return transform.position + center; } }
		internal override IEnumerable<Vector3> Corners() { yield return Centre - Vector3.one * Radius; yield return Centre + Vector3.one * Radius; }
		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - Centre;
			return d.magnitude <= Radius ? p : Centre + d.normalized * Radius;
		}
		internal override float Cast(Ray ray)
		{
			Vector3 m = ray.origin - Centre;
			float b = Vector3.Dot(m, ray.direction), c = m.sqrMagnitude - Radius * Radius;
			if (c <= 0) return 0;
			float disc = b * b - c;
			if (b > 0 || disc < 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> All(int mask)
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
				.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
		}
		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider s) return (b.Closest(s.Centre) - s.Centre).magnitude <= s.Radius;
			if (b is SphereCollider) return Overlap(b, a);
			return Separated((BoxCollider)a, (BoxCollider)b) == false;
		}
		static bool Separated(BoxCollider a, BoxCollider b)
		{
			var axes = new List<Vector3> { a.transform.right, a.transform.up, a.transform.forward, b.transform.right, b.transform.up, b.transform.forward };
			foreach (var u in axes.Take(3).ToList()) foreach (var v in axes.Skip(3).ToList()) { Vector3 c = Vector3.Cross(u, v); if (c.sqrMagnitude > 1e-6f) axes.Add(c.normalized); }
			var ca = a.Corners().ToList(); var cb = b.Corners().ToList();
			foreach (var axis in axes)
			{
				float amin = ca.Min(p => Vector3.Dot(p, axis)), amax = ca.Max(p => Vector3.Dot(p, axis));
				float bmin = cb.Min(p => Vector3.Dot(p, axis)), bmax = cb.Max(p => Vector3.Dot(p, axis));
				if (amax < bmin || bmax < amin) return true;
			}
			return false;
		}

		public static void IgnoreCollision(Collider a, Collider b)
		{
			if (a == null || b == null) return;
			ignored.Add((a, b)); ignored.Add((b, a));
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return All(layerMask).Where(c => (c.Closest(position) - position).magnitude <= radius).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit, float.PositiveInfinity, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hit, distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default(RaycastHit);
			float best = float.PositiveInfinity;
			foreach (var c in All(layerMask))
			{
				float t = c.Cast(ray);
				if (t >= 0 && t <= distance && t < best) { best = t; hit = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) }; }
			}
			return hit.collider != null;
		}
		public static bool Linecast(Vector3 start, Vector3 end) { return Linecast(start, end, out RaycastHit hit, -1); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return Linecast(start, end, out RaycastHit hit, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Linecast(start, end, out hit, -1); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
		{
			return Raycast(new Ray(start, end - start), out hit, (end - start).magnitude, layerMask);
		}
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
		{
			foreach (var c in All(layerMask))
			{
				// walk the segment: a point of the capsule's axis within radius of the collider
				int steps = Math.Max(1, (int)((end - start).magnitude / (radius * 0.5f)));
				for (int i = 0; i <= steps; i++)
				{
					Vector3 p = Vector3.Lerp(start, end, i / (float)steps);
					if ((c.Closest(p) - p).magnitude <= radius) return true;
				}
			}
			return false;
		}

		/// <summary>The collider under the mouse, from the main camera.</summary>
		internal static Collider UnderMouse()
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			return Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider : null;
		}

		/// <summary>One physics step: moves rigidbodies and particles, then sends contact messages.</summary>
		internal static void Step(float dt)
		{
			foreach (var rb in Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
				rb.transform.position += rb.velocity * dt;
			ParticleEmitter.StepAll(dt);

			var colliders = All(-1);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.transform.root == b.transform.root || ignored.Contains((a, b))) continue;
					if (!Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
						Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			touching = now;
			ignored.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
		}

		/// <summary>The first collider (not under the given root) that holds the point.</summary>
		internal static Collider At(Vector3 p, Transform exceptRoot)
		{
			return All(-1).FirstOrDefault(c => c.transform.root != exceptRoot && (c.Closest(p) - p).sqrMagnitude < 1e-6f);
		}
	}
}
