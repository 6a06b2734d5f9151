// Stand-in for the Unity engine (physics internals): double-precision vectors and rotations the simulation works in;
// poses and velocities go back to Vector3 / Quaternion once per fixed step.
using System;

namespace UnityEngine.StandIn
{
	/// <summary>
	/// Stores doubles, unlike Unity's Vector3, which holds floats; ToVector3 rounds each component
	/// back to float, so a pose handed back once per fixed step loses the extra precision only at
	/// that point.
	/// </summary>
	internal struct Vec
	{
		public double x;
		public double y;
		public double z;

		public Vec(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static readonly Vec Zero = new Vec(0, 0, 0);
		public static readonly Vec Up = new Vec(0, 1, 0);

		public static Vec From(Vector3 v)
		{
			return new Vec(v.x, v.y, v.z);
		}

		public Vector3 ToVector3()
		{
			return new Vector3((float)x, (float)y, (float)z);
		}

		public static Vec Axis(int i)
		{
			return i == 0 ? new Vec(1, 0, 0) : i == 1 ? new Vec(0, 1, 0) : new Vec(0, 0, 1);
		}

		public double this[int i]
		{
			get { return i == 0 ? x : i == 1 ? y : z; }
			set
			{
				if (i == 0)
					x = value;
				else if (i == 1)
					y = value;
				else
					z = value;
			}
		}

		public double LengthSq { get { return x * x + y * y + z * z; } }
		public double Length { get { return Math.Sqrt(x * x + y * y + z * z); } }

		public Vec Normalized()
		{
			double len = Length;
			return len > 1e-12 ? this / len : Zero;
		}

		public static Vec operator +(Vec a, Vec b) { return new Vec(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vec operator -(Vec a, Vec b) { return new Vec(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vec operator -(Vec a) { return new Vec(-a.x, -a.y, -a.z); }
		public static Vec operator *(Vec a, double d) { return new Vec(a.x * d, a.y * d, a.z * d); }
		public static Vec operator *(double d, Vec a) { return new Vec(a.x * d, a.y * d, a.z * d); }
		public static Vec operator /(Vec a, double d) { return new Vec(a.x / d, a.y / d, a.z / d); }

		public static double Dot(Vec a, Vec b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vec Cross(Vec a, Vec b)
		{
			return new Vec(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vec Scale(Vec a, Vec b) { return new Vec(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vec Min(Vec a, Vec b) { return new Vec(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
		public static Vec Max(Vec a, Vec b) { return new Vec(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

		/// <summary>Two unit vectors that with n make an orthonormal basis.</summary>
		public static void Basis(Vec n, out Vec t1, out Vec t2)
		{
			t1 = Math.Abs(n.x) > 0.57 ? new Vec(n.y, -n.x, 0) : new Vec(0, n.z, -n.y);
			t1 = t1.Normalized();
			t2 = Cross(n, t1);
		}
	}

	internal struct Rot
	{
		public double x;
		public double y;
		public double z;
		public double w;

		public Rot(double x, double y, double z, double w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static readonly Rot Identity = new Rot(0, 0, 0, 1);

		public static Rot From(Quaternion q)
		{
			return new Rot(q.x, q.y, q.z, q.w).Normalized();
		}

		public Quaternion ToQuaternion()
		{
			return new Quaternion((float)x, (float)y, (float)z, (float)w);
		}

		public Rot Normalized()
		{
			double len = Math.Sqrt(x * x + y * y + z * z + w * w);
			return len > 1e-12 ? new Rot(x / len, y / len, z / len, w / len) : Identity;
		}

		public static double Dot(Rot a, Rot b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public Rot Inverse()
		{
			return new Rot(-x, -y, -z, w);
		}

		public static Rot operator *(Rot a, Rot b)
		{
			return new Rot(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public Vec Rotate(Vec v)
		{
			double tx = 2 * (y * v.z - z * v.y);
			double ty = 2 * (z * v.x - x * v.z);
			double tz = 2 * (x * v.y - y * v.x);
			return new Vec(v.x + w * tx + (y * tz - z * ty), v.y + w * ty + (z * tx - x * tz), v.z + w * tz + (x * ty - y * tx));
		}

		public Vec InverseRotate(Vec v)
		{
			return Inverse().Rotate(v);
		}

		/// <summary>The rotation after turning at angular velocity omega (world, rad/s) for h seconds.</summary>
		public Rot Integrate(Vec omega, double h)
		{
			Rot spin = new Rot(omega.x, omega.y, omega.z, 0) * this;
			double k = 0.5 * h;
			return new Rot(x + spin.x * k, y + spin.y * k, z + spin.z * k, w + spin.w * k).Normalized();
		}
	}
}
