// Stand-in for the Unity engine (UnityEngine.Physics, Collider, BoxCollider, RaycastHit): ray casts against the box
// colliders of active objects, nearest first.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public abstract class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>The distance along the ray to the collider's surface, or a negative value for a miss.</summary>
		internal abstract float IntersectRay(Vector3 origin, Vector3 direction);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The slab test in the box's own space, where the box is axis aligned.</summary>
		internal override float IntersectRay(Vector3 origin, Vector3 direction)
		{
			Vector3 localOrigin = transform.InverseTransformPoint(origin) - center;
			Vector3 localDirection = transform.InverseTransformPoint(origin + direction) - center - localOrigin;
			float[] o = { localOrigin.x, localOrigin.y, localOrigin.z };
			float[] d = { localDirection.x, localDirection.y, localDirection.z };
			float[] half = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Mathf.Abs(d[axis]) < 1e-8f)
				{
					if (Mathf.Abs(o[axis]) > half[axis])
						return -1f;
					continue;
				}
				float t1 = (-half[axis] - o[axis]) / d[axis], t2 = (half[axis] - o[axis]) / d[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0f)
				return -1f;
			return Math.Max(near, 0f);
		}
	}

	public static class Physics
	{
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
