// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer, MeshFilter): data holders, no rendering.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_SharedMaterial;

		// The copy made by the first read of material; later reads return it.
		[NonSerialized] Material m_Instance;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; }
		}

		/// <summary>This renderer's own material: the first read replaces the shared material with a copy of it, so
		/// changes (and Destroy) touch this object only.</summary>
		public Material material
		{
			get
			{
				if (m_SharedMaterial == null)
					return null;
				if (m_Instance == null || m_Instance != m_SharedMaterial)
				{
					m_Instance = new Material(m_SharedMaterial);
					m_Instance.name = m_SharedMaterial.name + " (Instance)";
					m_SharedMaterial = m_Instance;
				}
				return m_Instance;
			}
			set
			{
				m_SharedMaterial = value;
				m_Instance = null;
			}
		}

		/// <summary>World-space box of the mesh. There is no mesh data here: the mesh is taken as a unit cube
		/// (like Unity's default cube) placed, turned and scaled by the transform.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 min = Vector3.positiveInfinity;
				Vector3 max = Vector3.negativeInfinity;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					Vector3 p = t.TransformPoint(corner);
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
	}
}
