// Stand-in for the Unity engine (UnityEngine.Rect): plain math, no engine.
using System;
using System.Globalization;

namespace UnityEngine
{
	// x, y is the minimum corner (bottom-left in screen and UI space).
	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		float m_XMin;
		float m_YMin;
		float m_Width;
		float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
		{
			return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		public Vector2 size
		{
			get { return new Vector2(m_Width, m_Height); }
		}

		public Vector2 min
		{
			get { return new Vector2(xMin, yMin); }
		}

		public Vector2 max
		{
			get { return new Vector2(xMax, yMax); }
		}

		/// <summary>
		/// With a negative width this is the smaller edge, unlike Unity, whose xMin returns x and
		/// xMax x + width; y works likewise.
		/// </summary>
		public float xMin
		{
			get { return Math.Min(m_XMin, m_XMin + m_Width); }
		}

		public float yMin
		{
			get { return Math.Min(m_YMin, m_YMin + m_Height); }
		}

		public float xMax
		{
			get { return Math.Max(m_XMin, m_XMin + m_Width); }
		}

		public float yMax
		{
			get { return Math.Max(m_YMin, m_YMin + m_Height); }
		}

		/// <summary>
		/// So a rect of negative size contains points here, while Unity's Contains(Vector2) returns
		/// false for them.
		/// </summary>
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return Contains(new Vector2(point.x, point.y));
		}

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.m_XMin == rhs.m_XMin && lhs.m_YMin == rhs.m_YMin && lhs.m_Width == rhs.m_Width && lhs.m_Height == rhs.m_Height;
		}

		public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

		public bool Equals(Rect other)
		{
			return m_XMin.Equals(other.m_XMin) && m_YMin.Equals(other.m_YMin) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
		}

		public override bool Equals(object other) { return other is Rect r && Equals(r); }
		public override int GetHashCode() { return HashCode.Combine(m_XMin, m_YMin, m_Width, m_Height); }

		public override string ToString() { return ToString("F2"); }

		public string ToString(string format)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(x:" + x.ToString(format, c) + ", y:" + y.ToString(format, c) + ", width:" + width.ToString(format, c) + ", height:" + height.ToString(format, c) + ")";
		}
	}
}
