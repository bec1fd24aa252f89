// Unity engine stand-in: colliders, rigidbody and Physics queries (against sphere and box colliders, no simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		// Distance along the ray to the first hit, or -1.
		internal virtual float Hit(Ray ray) => -1;
		internal virtual bool Overlaps(Vector3 p, float radius) => false;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		Vector3 WorldCenter => transform.TransformPoint(center);
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
		public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius));
		internal override bool Overlaps(Vector3 p, float r) => (WorldCenter - p).magnitude <= WorldRadius + r;
		internal override float Hit(Ray ray)
		{
			Vector3 oc = ray.origin - WorldCenter;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius, d = b * b - c;
			if (d < 0) return -1;
			float t = -b - MathF.Sqrt(d);
			if (t < 0) t = -b + MathF.Sqrt(d);
			return t < 0 ? -1 : c <= 0 ? 0 : t;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
		internal override bool Overlaps(Vector3 p, float r)
		{
			Bounds b = bounds;
			Vector3 q = Vector3.Max(b.min, Vector3.Min(p, b.max));
			return (q - p).magnitude <= r;
		}
		internal override float Hit(Ray ray)
		{
			Bounds b = bounds;
			float tmin = 0, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (MathF.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = MathF.Max(tmin, MathF.Min(t1, t2)); tmax = MathF.Min(tmax, MathF.Max(t1, t2));
				if (tmin > tmax) return -1;
			}
			return tmin;
		}
	}

	public enum ForceMode { Force, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true;
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(Vector3 f, ForceMode mode) { velocity += mode == ForceMode.VelocityChange ? f : mode == ForceMode.Impulse ? f / mass : f / mass * Time.fixedDeltaTime; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string name) => name == "Default" ? 0 : name == "UI" ? 5 : -1;
		public static string LayerToName(int layer) => layer == 0 ? "Default" : layer == 5 ? "UI" : "";
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4, AllLayers = -1, IgnoreRaycastLayer = 4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static IEnumerable<Collider> Colliders(int mask) => Engine.Objects.Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
			.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
			Colliders(layerMask).Where(c => c.Overlaps(position, radius)).ToArray();

		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				float t = c.Hit(ray);
				if (t < 0 || t > distance) continue;
				Vector3 p = ray.GetPoint(t);
				hits.Add(new RaycastHit { collider = c, distance = t, point = p, normal = (p - c.bounds.center).normalized });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			RaycastAll(new Ray(origin, direction), distance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(new Ray(origin, direction), out _, distance, layerMask);
	}
}
