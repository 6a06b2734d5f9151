// Stand-in for the Unity engine (UnityEngine.Matrix4x4): plain math, no engine.
using System;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	// Field mRC is row R, column C. Vectors are columns: world = M * local.
	// The single-index indexer is column-major, as in Unity.
	[Serializable]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public Vector4 GetColumn(int index)
		{
			return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			float rx = m00 * p.x + m01 * p.y + m02 * p.z + m03;
			float ry = m10 * p.x + m11 * p.y + m12 * p.z + m13;
			float rz = m20 * p.x + m21 * p.y + m22 * p.z + m23;
			float rw = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			// A w of zero leaves the point undivided here. Unity always divides by w, so a w of
			// zero gives infinite components there.
			if (rw != 0f && rw != 1f)
			{
				float inv = 1f / rw;
				rx *= inv;
				ry *= inv;
				rz *= inv;
			}
			return new Vector3(rx, ry, rz);
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					float sum = 0f;
					for (int k = 0; k < 4; k++)
						sum += a[row, k] * b[k, col];
					r[row, col] = sum;
				}
			}
			return r;
		}

		public static Vector4 operator *(Matrix4x4 m, Vector4 v)
		{
			return new Vector4(
				m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w,
				m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
				m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w,
				m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);
		}

		public static Matrix4x4 Scale(Vector3 v)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = v.x;
			m.m11 = v.y;
			m.m22 = v.z;
			m.m33 = 1f;
			return m;
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
			float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;

			Matrix4x4 m = new Matrix4x4();
			m.m00 = (1f - 2f * (yy + zz)) * s.x;
			m.m10 = 2f * (xy + wz) * s.x;
			m.m20 = 2f * (xz - wy) * s.x;

			m.m01 = 2f * (xy - wz) * s.y;
			m.m11 = (1f - 2f * (xx + zz)) * s.y;
			m.m21 = 2f * (yz + wx) * s.y;

			m.m02 = 2f * (xz + wy) * s.z;
			m.m12 = 2f * (yz - wx) * s.z;
			m.m22 = (1f - 2f * (xx + yy)) * s.z;

			m.m03 = pos.x;
			m.m13 = pos.y;
			m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		// OpenGL-style projection: camera space looks along -Z, clip depth -1..1.
		public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
		{
			float f = 1f / (float)Math.Tan(fov * Mathf.Deg2Rad * 0.5f);
			float depth = zNear - zFar;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = f / aspect;
			m.m11 = f;
			m.m22 = (zFar + zNear) / depth;
			m.m23 = 2f * zFar * zNear / depth;
			m.m32 = -1f;
			return m;
		}

		public Matrix4x4 inverse { get { return Inverse(this); } }

		// Adjugate over determinant; a singular matrix gives the zero matrix.
		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			double[] cof = Cofactors(m, out double det);
			if (det == 0.0 || double.IsNaN(det))
				return zero;
			double inv = 1.0 / det;
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
				for (int col = 0; col < 4; col++)
					r[row, col] = (float)(cof[col * 4 + row] * inv);
			return r;
		}

		// Cofactor matrix, row-major (cof[row * 4 + col]), and the determinant by the first row.
		static double[] Cofactors(Matrix4x4 m, out double det)
		{
			double[] a = new double[16];
			for (int row = 0; row < 4; row++)
				for (int col = 0; col < 4; col++)
					a[row * 4 + col] = m[row, col];

			double[] cof = new double[16];
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					double minor = Minor3(a, row, col);
					cof[row * 4 + col] = ((row + col) & 1) == 0 ? minor : -minor;
				}
			}
			det = a[0] * cof[0] + a[1] * cof[1] + a[2] * cof[2] + a[3] * cof[3];
			return cof;
		}

		static double Minor3(double[] a, int skipRow, int skipCol)
		{
			double[] s = new double[9];
			int k = 0;
			for (int row = 0; row < 4; row++)
			{
				if (row == skipRow)
					continue;
				for (int col = 0; col < 4; col++)
				{
					if (col == skipCol)
						continue;
					s[k++] = a[row * 4 + col];
				}
			}
			return s[0] * (s[4] * s[8] - s[5] * s[7])
				- s[1] * (s[3] * s[8] - s[5] * s[6])
				+ s[2] * (s[3] * s[7] - s[4] * s[6]);
		}

		public static bool operator ==(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			return lhs.GetColumn(0) == rhs.GetColumn(0)
				&& lhs.GetColumn(1) == rhs.GetColumn(1)
				&& lhs.GetColumn(2) == rhs.GetColumn(2)
				&& lhs.GetColumn(3) == rhs.GetColumn(3);
		}

		public static bool operator !=(Matrix4x4 lhs, Matrix4x4 rhs) { return !(lhs == rhs); }

		public bool Equals(Matrix4x4 other)
		{
			for (int i = 0; i < 16; i++)
				if (!this[i].Equals(other[i]))
					return false;
			return true;
		}

		public override bool Equals(object other) { return other is Matrix4x4 m && Equals(m); }

		public override int GetHashCode()
		{
			return HashCode.Combine(GetColumn(0), GetColumn(1), GetColumn(2), GetColumn(3));
		}

		public override string ToString() { return ToString("F5"); }

		public string ToString(string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			StringBuilder sb = new StringBuilder();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					if (col > 0)
						sb.Append('\t');
					sb.Append(this[row, col].ToString(format, c));
				}
				sb.Append('\n');
			}
			return sb.ToString();
		}
	}
}
