// Unity engine stand-in: colliders and Physics queries against sphere colliders (no simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		// Distance along the ray to the first hit, or -1.
		internal virtual float Hit(Ray ray) => -1;
		/// <summary>
		/// Colliders that do not override Hit and Overlaps are never found by these queries, while
		/// in Unity every collider shape is.
		/// </summary>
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
			// A ray starting inside the sphere hits it at distance 0, whereas Unity's raycasts
			// skip colliders that contain the origin.
			return t < 0 ? -1 : c <= 0 ? 0 : t;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4, AllLayers = -1;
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
				hits.Add(new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(new Ray(origin, direction), distance, layerMask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
	}
}
