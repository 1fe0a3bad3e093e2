// Stand-in for the Unity engine's physics (UnityEngine): rigidbodies with gravity that rest on solid colliders, sphere and box
// colliders as axis-aligned shapes, trigger events, overlap and downward sphere-cast queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
		public float mass = 1, maxAngularVelocity = 7;
		/// <summary>
		/// Empty, because this stub has no sleeping bodies to wake.
		/// </summary>
		public void WakeUp() { }
		/// <summary>
		/// Velocity changes at once here; Unity collects forces and applies them at the next
		/// physics step.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) =>
			velocity += mode == ForceMode.Force ? f * (Time.fixedDeltaTime / mass) : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : mode == ForceMode.Impulse ? f / mass : f;
		/// <summary>
		/// Torque is divided by mass here; Unity divides by the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) =>
			angularVelocity += mode == ForceMode.Force ? t * (Time.fixedDeltaTime / mass) : mode == ForceMode.Acceleration ? t * Time.fixedDeltaTime : mode == ForceMode.Impulse ? t / mass : t;
		public void AddExplosionForce(float force, Vector3 at, float radius, float upwards = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - at;
			if (radius > 0 && d.magnitude > radius) return;
			float fall = radius > 0 ? 1 - d.magnitude / radius : 1;
			// The push runs along the line from the explosion to the body's position, with upwards
			// added to that direction; Unity instead lowers the apparent explosion point by it.
			AddForce((d.normalized + Vector3.up * upwards).normalized * force * fall, mode);
		}
	}

	public abstract class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public abstract Bounds bounds { get; }
		public Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		internal virtual bool Touches(Vector3 p, float r) { var c = bounds.ClosestPoint(p); return (c - p).sqrMagnitude <= r * r; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// Rotation does not widen the box here; Unity's bounds enclose the rotated box.
		/// </summary>
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size));
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float worldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * 2 * worldRadius);
		internal override bool Touches(Vector3 p, float r) => (bounds.center - p).magnitude <= worldRadius + r;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		/// <summary>
		/// Always the collider's own transform here; Unity gives the attached rigidbody's transform
		/// when there is one.
		/// </summary>
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();
		internal static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		public const int AllLayers = -1;

		static List<Collider> Live() => Engine.All<Collider>().Where(c => c.enabled && !c.destroyed).ToList();
		static bool Pass(Collider a, Collider b) => !ignored.Contains((a, b)) && !ignored.Contains((b, a)) && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)) && !ignoredLayers.Contains((b.gameObject.layer, a.gameObject.layer));

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { if (ignore) ignored.Add((a, b)); else { ignored.Remove((a, b)); ignored.Remove((b, a)); } }
		public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { if (ignore) ignoredLayers.Add((a, b)); else ignoredLayers.Remove((a, b)); }

		static bool Overlap(Collider a, Collider b) => b is SphereCollider ? a.Touches(b.bounds.center, b.bounds.extents.x)
			: a is SphereCollider ? b.Touches(a.bounds.center, a.bounds.extents.x) : Boxes(a.bounds, b.bounds);
		static bool Boxes(Bounds a, Bounds b) => a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;

		public static Collider[] OverlapSphere(Vector3 p, float radius, int layerMask = AllLayers) =>
			Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Touches(p, radius)).ToArray();

		// The game casts straight down from above a character: the sphere moves along the direction until it first touches a solid
		// collider; colliders it overlaps at its start are left out, as Unity does.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default;
			float best = maxDistance;
			Vector3 d = direction.normalized;
			foreach (var c in Live().Where(c => !c.isTrigger))
			{
				if (c.Touches(origin, radius)) continue;
				Bounds e = c.bounds; e.size += Vector3.one * 2 * radius;
				float s0 = 0, s1 = Math.Min(best, 1000), step = Math.Max(radius * 0.25f, 0.02f);
				for (int k = 0; k < 3; k++)
				{
					float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z, v = k == 0 ? d.x : k == 1 ? d.y : d.z;
					float lo = k == 0 ? e.min.x : k == 1 ? e.min.y : e.min.z, hi = k == 0 ? e.max.x : k == 1 ? e.max.y : e.max.z;
					if (Math.Abs(v) < 1e-6f) { if (o < lo || o > hi) s1 = -1; continue; }
					float a = (lo - o) / v, b = (hi - o) / v;
					s0 = Math.Max(s0, Math.Min(a, b)); s1 = Math.Min(s1, Math.Max(a, b));
				}
				for (float s = s0; s <= s1 + step; s += step)
				{
					if (!c.Touches(origin + d * s, radius)) continue;
					float lo = s - step, hi = s;
					for (int i = 0; i < 12; i++) { float m = (lo + hi) / 2; if (c.Touches(origin + d * m, radius)) hi = m; else lo = m; }
					if (hi < best) { best = hi; hit = new RaycastHit { collider = c, distance = hi, point = c.bounds.ClosestPoint(origin + d * hi) }; }
					break;
				}
			}
			return hit.collider != null;
		}

		internal static void Simulate(float dt)
		{
			var all = Live();
			var solid = all.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
			foreach (var rb in Engine.All<Rigidbody>().Where(r => !r.isKinematic && !r.destroyed))
			{
				var t = rb.transform;
				if (rb.useGravity) rb.velocity += gravity * dt;
				t.position += rb.velocity * dt;
				if (rb.angularVelocity.magnitude > rb.maxAngularVelocity) rb.angularVelocity = rb.angularVelocity.normalized * rb.maxAngularVelocity;
				float w = rb.angularVelocity.magnitude;
				if (w > 1e-4f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity / w) * t.rotation;
				var own = rb.GetComponent<Collider>();
				if (own == null || rb.velocity.y > 0) continue;
				Bounds b = own.bounds;
				foreach (var g in solid.Where(g => Pass(own, g)))
				{
					Bounds gb = g.bounds;
					if (b.max.x < gb.min.x || b.min.x > gb.max.x || b.max.z < gb.min.z || b.min.z > gb.max.z) continue;
					float top = gb.max.y, sink = top - b.min.y;
					if (sink < 0 || sink > 0.5f - rb.velocity.y * dt) continue;
					t.position += Vector3.up * sink;
					rb.velocity = new Vector3(rb.velocity.x * (1 - 4 * dt), 0, rb.velocity.z * (1 - 4 * dt));
					b = own.bounds;
				}
			}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || a.attachedRigidbody == null && b.attachedRigidbody == null || a.gameObject == b.gameObject || !Pass(a, b) || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					// Only OnTriggerEnter is sent; there are no OnTriggerStay, OnTriggerExit or
					// collision messages, unlike in Unity.
					if (!a.destroyed && a.gameObject.activeInHierarchy) Engine.Call(a.gameObject, "OnTriggerEnter", new object[] { b }, false);
					if (!b.destroyed && b.gameObject.activeInHierarchy) Engine.Call(b.gameObject, "OnTriggerEnter", new object[] { a }, false);
				}
			touching = now;
		}
	}
}
