// Stand-in for the Unity engine (UnityEngine.Ray): plain math, no engine.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		/// <summary>
		/// Get only in this stub, unlike Unity, where origin and direction also have setters.
		/// </summary>
		public Vector3 origin
		{
			get { return m_Origin; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
		}

		public override string ToString()
		{
			return "Origin: " + m_Origin.ToString() + ", Dir: " + m_Direction.ToString();
		}
	}
}
