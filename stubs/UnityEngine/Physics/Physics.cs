// Stand-in for the Unity engine (UnityEngine.Physics, RaycastHit): gravity for the simulation, and ray casts against
// the box, sphere and capsule colliders of active objects, nearest first.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			RaycastHit[] hits = RaycastAll(ray);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (!collider.enabled || !collider.gameObject.activeInHierarchy)
					continue;
				float distance = collider.IntersectRay(ray.origin, ray.direction);
				if (distance >= 0f)
					hits.Add(new RaycastHit { collider = collider, point = ray.origin + ray.direction * distance, distance = distance });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
