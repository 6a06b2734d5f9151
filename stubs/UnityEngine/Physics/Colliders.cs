// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider): the shapes the
// physics stand-in simulates and ray casts hit. A collider belongs to the Rigidbody on its own object or the nearest
// parent; with none it is static.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] PhysicMaterial m_Material;
		[NonSerialized] bool ownsMaterial;

		internal Collider()
		{
			PhysicsWorld.Register(this);
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public PhysicMaterial sharedMaterial
		{
			get { return m_Material; }
			set
			{
				m_Material = value;
				ownsMaterial = false;
			}
		}

		/// <summary>This collider's own copy of the shared material, made on first use.</summary>
		public PhysicMaterial material
		{
			get
			{
				if (!ownsMaterial || m_Material == null)
				{
					m_Material = m_Material != null ? m_Material.Copy() : new PhysicMaterial("Default (Instance)");
					ownsMaterial = true;
				}
				return m_Material;
			}
		}

		internal Vec WorldCenter(Vector3 localCenter)
		{
			return Vec.From(transform.TransformPoint(localCenter));
		}

		internal Vec AbsScale()
		{
			Vector3 s = transform.lossyScale;
			return new Vec(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}

		/// <summary>The distance along the ray to the collider's surface, or a negative value for a miss.</summary>
		internal abstract float IntersectRay(Vector3 origin, Vector3 direction);

		internal static double RaySphere(Vec origin, Vec direction, Vec centre, double radius)
		{
			Vec m = origin - centre;
			double c = m.LengthSq - radius * radius;
			if (c <= 0)
				return 0;
			double b = Vec.Dot(m, direction);
			double disc = b * b - c;
			if (b > 0 || disc < 0)
				return -1;
			return -b - Math.Sqrt(disc);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal Vec WorldHalfSize()
		{
			return Vec.Scale(Vec.From(size), AbsScale()) * 0.5;
		}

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

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal double WorldRadius()
		{
			Vec s = AbsScale();
			return radius * Math.Max(s.x, Math.Max(s.y, s.z));
		}

		internal override float IntersectRay(Vector3 origin, Vector3 direction)
		{
			return (float)RaySphere(Vec.From(origin), Vec.From(direction).Normalized(), WorldCenter(center), WorldRadius());
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The axis the capsule runs along: 0 = x, 1 = y, 2 = z.</summary>
		public int direction = 1;

		internal int Axis
		{
			get { return direction < 0 || direction > 2 ? 1 : direction; }
		}

		internal double WorldRadius()
		{
			Vec s = AbsScale();
			return radius * Math.Max(s[(Axis + 1) % 3], s[(Axis + 2) % 3]);
		}

		/// <summary>Half the length of the segment between the centres of the two end spheres.</summary>
		internal double WorldHalfSegment()
		{
			return Math.Max(0, height * AbsScale()[Axis] * 0.5 - WorldRadius());
		}

		internal void WorldSegment(out Vec p0, out Vec p1)
		{
			Vec centre = WorldCenter(center);
			Vec axis = Rot.From(transform.rotation).Rotate(Vec.Axis(Axis)) * WorldHalfSegment();
			p0 = centre - axis;
			p1 = centre + axis;
		}

		/// <summary>The nearest hit of the two end spheres and the side of the cylinder between them.</summary>
		internal override float IntersectRay(Vector3 origin, Vector3 direction)
		{
			Vec o = Vec.From(origin), d = Vec.From(direction).Normalized();
			WorldSegment(out Vec p0, out Vec p1);
			double r = WorldRadius();
			double best = -1;
			foreach (double t in new[] { RaySphere(o, d, p0, r), RaySphere(o, d, p1, r), RayCylinder(o, d, p0, p1, r) })
			{
				if (t >= 0 && (best < 0 || t < best))
					best = t;
			}
			return (float)best;
		}

		static double RayCylinder(Vec o, Vec d, Vec p0, Vec p1, double r)
		{
			Vec axis = p1 - p0;
			double length = axis.Length;
			if (length < 1e-9)
				return -1;
			axis = axis / length;
			Vec m = o - p0;
			Vec a = d - axis * Vec.Dot(d, axis);
			Vec b = m - axis * Vec.Dot(m, axis);
			double qa = a.LengthSq, qb = 2 * Vec.Dot(a, b), qc = b.LengthSq - r * r;
			if (qa < 1e-12)
				return -1;
			double disc = qb * qb - 4 * qa * qc;
			if (disc < 0)
				return -1;
			double sq = Math.Sqrt(disc);
			foreach (double t in new[] { (-qb - sq) / (2 * qa), (-qb + sq) / (2 * qa) })
			{
				if (t < 0)
					continue;
				double s = Vec.Dot(m + d * t, axis);
				if (s >= 0 && s <= length)
					return qc <= 0 ? 0 : t;
			}
			return -1;
		}
	}
}
