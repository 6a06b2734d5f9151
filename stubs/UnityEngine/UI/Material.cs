// Stand-in for the Unity engine (UnityEngine.Material, Shader): data holders, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		Shader()
		{
		}
	}

	public class Material : Object
	{
		[NonSerialized] Shader m_Shader;
		/// <summary>
		/// Values set on this material are only stored here and nothing renders with them, unlike
		/// Unity, where the shader draws with them.
		/// </summary>
		[NonSerialized] Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		[NonSerialized] Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		[NonSerialized] Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		[NonSerialized] HashSet<string> m_Keywords = new HashSet<string>();

		Material()
		{
		}

		public Material(Shader shader)
		{
			m_Shader = shader;
		}

		/// <summary>A copy of the source's shader, properties and keywords.</summary>
		public Material(Material source)
		{
			if (source == null)
				throw new ArgumentNullException(nameof(source));
			name = source.name;
			m_Shader = source.m_Shader;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Keywords = new HashSet<string>(source.m_Keywords);
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		public void SetVector(string name, Vector4 value)
		{
			m_Vectors[name] = value;
		}

		public void SetTexture(string name, Texture value)
		{
			m_Textures[name] = value;
		}

		public void DisableKeyword(string keyword)
		{
			m_Keywords.Remove(keyword);
		}
	}
}
