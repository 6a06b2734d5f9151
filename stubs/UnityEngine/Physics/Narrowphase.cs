// Stand-in for the Unity engine (physics internals): contact points between spheres, capsules and boxes. Each point
// has a normal pointing into the first shape (the way to push it out of the second) and a depth (negative: a gap no
// wider than the margin, which counts as touching for the collision messages but takes no impulse).
//
// A capsule's end that rests on a box acts as a flat disc: besides its end spheres, each end carries a ring of eight
// points of radius 0.6 r on the plane that touches the tip. Standing on its end the capsule rests on the ring and
// pivots about the ring's edge, so it rights itself from small tilts (a pin, centre of mass 0.147 above its base, tips
// only past about 14 degrees; a real pin's base is about 0.43 r and tips near 10); lying down the ring is lifted clear
// and the capsule rolls on its round sides. Rings only meet boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	internal struct ContactData
	{
		public Vec point;
		public Vec normal;
		public double depth;
	}

	internal static class Narrowphase
	{
		const int RingPoints = 8;
		const double RingFraction = 0.6;

		internal static void Collide(Shape a, Shape b, double margin, List<ContactData> output)
		{
			if (a.kind > b.kind)
			{
				int start = output.Count;
				Collide(b, a, margin, output);
				for (int i = start; i < output.Count; i++)
				{
					ContactData c = output[i];
					c.normal = -c.normal;
					output[i] = c;
				}
				return;
			}
			switch (a.kind * 3 + b.kind)
			{
				case ShapeKind.Sphere * 3 + ShapeKind.Sphere:
					SphereSphere(a.pos, a.radius, b.pos, b.radius, margin, output);
					break;
				case ShapeKind.Sphere * 3 + ShapeKind.Capsule:
					SphereSphere(a.pos, a.radius, ClosestOnSegment(a.pos, b.p0, b.p1), b.radius, margin, output);
					break;
				case ShapeKind.Sphere * 3 + ShapeKind.Box:
					SphereBox(a.pos, a.radius, b, margin, output);
					break;
				case ShapeKind.Capsule * 3 + ShapeKind.Capsule:
					CapsuleCapsule(a, b, margin, output);
					break;
				case ShapeKind.Capsule * 3 + ShapeKind.Box:
					CapsuleBox(a, b, margin, output);
					break;
			}
			// Box against box is not simulated: the lane has no moving boxes.
		}

		static void SphereSphere(Vec c1, double r1, Vec c2, double r2, double margin, List<ContactData> output)
		{
			Vec d = c1 - c2;
			double dist = d.Length;
			double depth = r1 + r2 - dist;
			if (depth < -margin)
				return;
			Vec n = dist > 1e-9 ? d / dist : Vec.Up;
			output.Add(new ContactData { point = (c1 - n * r1 + c2 + n * r2) * 0.5, normal = n, depth = depth });
		}

		static void SphereBox(Vec c, double r, Shape box, double margin, List<ContactData> output)
		{
			Vec local = box.rot.InverseRotate(c - box.pos);
			if (PointBox(local, box.half, r, margin, out ContactData hit))
				output.Add(ToWorld(hit, box));
		}

		static void CapsuleCapsule(Shape a, Shape b, double margin, List<ContactData> output)
		{
			Vec d1 = a.p1 - a.p0, d2 = b.p1 - b.p0;
			double la = d1.LengthSq, lb = d2.LengthSq;
			if (la > 1e-12 && lb > 1e-12 && Vec.Cross(d1, d2).LengthSq < 0.0025 * la * lb)
			{
				// Nearly parallel: a contact at each end of the overlap, so the two can lie side by side.
				double ta = Vec.Dot(b.p0 - a.p0, d1) / la, tb = Vec.Dot(b.p1 - a.p0, d1) / la;
				double lo = Clamp01(Math.Min(ta, tb)), hi = Clamp01(Math.Max(ta, tb));
				if (hi - lo > 1e-3)
				{
					foreach (double t in new[] { lo, hi })
					{
						Vec pa = a.p0 + d1 * t;
						SphereSphere(pa, a.radius, ClosestOnSegment(pa, b.p0, b.p1), b.radius, margin, output);
					}
					return;
				}
			}
			ClosestSegmentSegment(a.p0, a.p1, b.p0, b.p1, out double s, out double u);
			SphereSphere(a.p0 + d1 * s, a.radius, b.p0 + d2 * u, b.radius, margin, output);
		}

		static void CapsuleBox(Shape capsule, Shape box, double margin, List<ContactData> output)
		{
			Vec l0 = box.rot.InverseRotate(capsule.p0 - box.pos);
			Vec l1 = box.rot.InverseRotate(capsule.p1 - box.pos);
			Vec axis = box.rot.InverseRotate(capsule.axis);
			Vec h = box.half;
			double r = capsule.radius;

			double deepestEnd = double.NegativeInfinity;
			foreach (Vec end in new[] { l0, l1 })
			{
				if (PointBox(end, h, r, margin, out ContactData hit))
				{
					output.Add(ToWorld(hit, box));
					deepestEnd = Math.Max(deepestEnd, hit.depth);
				}
			}

			// The middle of the segment, where it crosses an edge of the box (the distance along it is convex).
			double lo = 0, hi = 1;
			const double golden = 0.6180339887498949;
			double x1 = hi - golden * (hi - lo), x2 = lo + golden * (hi - lo);
			double f1 = SignedDistance(l0 + (l1 - l0) * x1, h), f2 = SignedDistance(l0 + (l1 - l0) * x2, h);
			for (int i = 0; i < 24; i++)
			{
				if (f1 < f2)
				{
					hi = x2;
					x2 = x1;
					f2 = f1;
					x1 = hi - golden * (hi - lo);
					f1 = SignedDistance(l0 + (l1 - l0) * x1, h);
				}
				else
				{
					lo = x1;
					x1 = x2;
					f1 = f2;
					x2 = lo + golden * (hi - lo);
					f2 = SignedDistance(l0 + (l1 - l0) * x2, h);
				}
			}
			double tm = (lo + hi) * 0.5;
			if (tm > 0.02 && tm < 0.98 && PointBox(l0 + (l1 - l0) * tm, h, r, margin, out ContactData middle)
				&& middle.depth > deepestEnd + 0.0005)
				output.Add(ToWorld(middle, box));

			// The flat discs at the two ends.
			Vec.Basis(axis, out Vec u, out Vec v);
			double ring = RingFraction * r;
			for (int e = 0; e < 2; e++)
			{
				Vec end = e == 0 ? l0 : l1;
				Vec outward = e == 0 ? -axis : axis;
				if (SignedDistance(end, h) > 1.3 * r + margin)
					continue;
				Vec tip = end + outward * r;
				for (int k = 0; k < RingPoints; k++)
				{
					double angle = 2 * Math.PI * k / RingPoints;
					Vec p = tip + (u * Math.Cos(angle) + v * Math.Sin(angle)) * ring;
					if (PointBox(p, h, 0, margin, out ContactData hit))
						output.Add(ToWorld(hit, box));
				}
			}
		}

		static ContactData ToWorld(ContactData local, Shape box)
		{
			return new ContactData
			{
				point = box.pos + box.rot.Rotate(local.point),
				normal = box.rot.Rotate(local.normal),
				depth = local.depth
			};
		}

		/// <summary>A sphere (radius 0 for a point) against an axis-aligned box centred at the origin: normal out of the box.</summary>
		static bool PointBox(Vec p, Vec h, double r, double margin, out ContactData hit)
		{
			hit = default(ContactData);
			Vec q = new Vec(Math.Clamp(p.x, -h.x, h.x), Math.Clamp(p.y, -h.y, h.y), Math.Clamp(p.z, -h.z, h.z));
			Vec diff = p - q;
			double dist = diff.Length;
			Vec n;
			Vec surface;
			if (dist > 1e-12)
			{
				hit.depth = r - dist;
				if (hit.depth < -margin)
					return false;
				n = diff / dist;
				surface = q;
			}
			else
			{
				int axis = 0;
				double pen = double.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					double d = h[i] - Math.Abs(p[i]);
					if (d < pen)
					{
						pen = d;
						axis = i;
					}
				}
				double sign = p[axis] >= 0 ? 1 : -1;
				n = Vec.Axis(axis) * sign;
				surface = p;
				surface[axis] = sign * h[axis];
				hit.depth = r + pen;
			}
			hit.normal = n;
			hit.point = (surface + p - n * r) * 0.5;
			return true;
		}

		static double SignedDistance(Vec p, Vec h)
		{
			Vec q = new Vec(Math.Clamp(p.x, -h.x, h.x), Math.Clamp(p.y, -h.y, h.y), Math.Clamp(p.z, -h.z, h.z));
			double dist = (p - q).Length;
			if (dist > 0)
				return dist;
			return -Math.Min(h.x - Math.Abs(p.x), Math.Min(h.y - Math.Abs(p.y), h.z - Math.Abs(p.z)));
		}

		static double Clamp01(double t)
		{
			return t < 0 ? 0 : t > 1 ? 1 : t;
		}

		internal static Vec ClosestOnSegment(Vec p, Vec a, Vec b)
		{
			Vec d = b - a;
			double len = d.LengthSq;
			if (len < 1e-12)
				return a;
			return a + d * Clamp01(Vec.Dot(p - a, d) / len);
		}

		/// <summary>Parameters of the closest points of two segments (Ericson, Real-Time Collision Detection 5.1.9).</summary>
		static void ClosestSegmentSegment(Vec p1, Vec q1, Vec p2, Vec q2, out double s, out double t)
		{
			Vec d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			double a = d1.LengthSq, e = d2.LengthSq, f = Vec.Dot(d2, r);
			const double eps = 1e-12;
			if (a <= eps && e <= eps)
			{
				s = t = 0;
				return;
			}
			if (a <= eps)
			{
				s = 0;
				t = Clamp01(f / e);
				return;
			}
			double c = Vec.Dot(d1, r);
			if (e <= eps)
			{
				t = 0;
				s = Clamp01(-c / a);
				return;
			}
			double b = Vec.Dot(d1, d2);
			double denom = a * e - b * b;
			s = denom > eps ? Clamp01((b * f - c * e) / denom) : 0;
			t = (b * s + f) / e;
			if (t < 0)
			{
				t = 0;
				s = Clamp01(-c / a);
			}
			else if (t > 1)
			{
				t = 1;
				s = Clamp01((b - c) / a);
			}
		}
	}
}
