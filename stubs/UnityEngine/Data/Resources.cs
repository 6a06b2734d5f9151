// Stand-in for the Unity engine (UnityEngine.Resources): data assets read from Resources/ beside the build, blank placeholders for art,
// and prefabs made by the builders that the host registers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly object gate = new object();
		static readonly Dictionary<string, List<Object>> cache = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
		static readonly ConcurrentDictionary<string, Type> namedTypes = new ConcurrentDictionary<string, Type>(StringComparer.Ordinal);
		static string root;
		static readonly List<KeyValuePair<string, Action<GameObject, string>>> prefabBuilders = new List<KeyValuePair<string, Action<GameObject, string>>>();

		/// <summary>Stand-in only: the prefabs under a path are made by this builder (it fills a blank prefab asset and
		/// is given the prefab's path), as the project's prefab files would hold them.</summary>
		public static void RegisterPrefab(string pathPrefix, Action<GameObject, string> build)
		{
			lock (gate)
			{
				string prefix = Normalize(pathPrefix) + "/";
				prefabBuilders.RemoveAll(b => b.Key == prefix);
				prefabBuilders.Add(new KeyValuePair<string, Action<GameObject, string>>(prefix, build));
				cache.Clear();
			}
		}

		/// <summary>The folder that stands for every Resources folder of the project.</summary>
		internal static string Root
		{
			get { return root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set
			{
				lock (gate)
				{
					root = value;
					cache.Clear();
				}
			}
		}

		/// <summary>Forgets loaded assets, so the next Load reads the files again.</summary>
		internal static void ClearCache()
		{
			lock (gate)
			{
				cache.Clear();
			}
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			if (!typeof(Object).IsAssignableFrom(type))
				return null;
			string key = Normalize(path);
			if (key.Length == 0)
				return null;

			lock (gate)
			{
				if (!cache.TryGetValue(key, out List<Object> assets))
				{
					assets = new List<Object>();
					cache[key] = assets;
				}
				assets.RemoveAll(a => a == null);
				foreach (Object a in assets)
				{
					if (type.IsInstanceOfType(a))
						return a;
				}

				Object asset = Create(key, type, assets);
				if (asset != null && !assets.Contains(asset))
					assets.Add(asset);
				return asset;
			}
		}

		static string Normalize(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
				return string.Empty;
			return path.Trim().Replace('\\', '/').Trim('/');
		}

		static Object Create(string key, Type type, List<Object> assets)
		{
			List<string> files = FindFiles(key);
			string json = files.FirstOrDefault(f => HasExtension(f, ".json"));
			string name = files.Count > 0 ? Path.GetFileNameWithoutExtension(files[0]) : key.Substring(key.LastIndexOf('/') + 1);

			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (json == null)
					return null;
				string text = File.ReadAllText(json);
				Type concrete = ScriptableType(text, type, json);
				return concrete == null ? null : LoadScriptable(text, concrete, name, json, assets);
			}

			if (type == typeof(TextAsset))
				return files.Count == 0 ? null : LoadText(PreferredTextFile(files), name);

			if (type == typeof(Object))
			{
				if (json != null)
				{
					string text = File.ReadAllText(json);
					Type concrete = ScriptableType(text, typeof(ScriptableObject), json);
					if (concrete != null)
						return LoadScriptable(text, concrete, name, json, assets);
				}
				if (files.Count > 0)
					return LoadText(PreferredTextFile(files), name);
				// Untyped loads of files that are not there are prefabs in this game.
				return Prefab(key, name);
			}

			// A GameObject load gives a prefab asset even when no prefab is there. The prefab
			// stays empty unless a registered builder's prefix matches the path. Unity returns
			// null for a path that holds no prefab.
			if (type == typeof(GameObject))
				return Prefab(key, name);

			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract)
					return null;
				// A component asset is the component on the root of the prefab of that path.
				GameObject prefab = Load(key, typeof(GameObject)) as GameObject;
				// The component is added to the prefab root, so a concrete component type is found
				// even on an empty prefab. Unity returns null when the prefab root does not hold
				// that component.
				return prefab == null ? null : prefab.AddComponent(type);
			}

			// Other Object types, such as textures or sprites, get a blank instance named after
			// the path whether or not a file is there. Unity reads the asset's content and returns
			// null when the path holds nothing.
			return Placeholder(type, name, 0);
		}

		static GameObject Prefab(string key, string name)
		{
			GameObject asset = GameObject.NewAsset(name);
			foreach (KeyValuePair<string, Action<GameObject, string>> builder in prefabBuilders)
			{
				if (key.StartsWith(builder.Key, StringComparison.OrdinalIgnoreCase))
				{
					builder.Value(asset, key);
					break;
				}
			}
			return asset;
		}

		static Object LoadScriptable(string text, Type concrete, string name, string file, List<Object> assets)
		{
			ScriptableObject asset = ScriptableObject.CreateInstance(concrete);
			if (asset == null)
				return null;
			asset.name = name;
			// Cached before it is filled, so assets that name each other load once and do not recurse.
			assets.Add(asset);
			try
			{
				JsonUtility.FromJsonOverwrite(text, asset);
			}
			catch (ArgumentException e)
			{
				assets.Remove(asset);
				throw new InvalidDataException("Resources: " + file + " is not a valid " + concrete.Name + " asset: " + e.Message, e);
			}
			return asset;
		}

		static Object LoadText(string file, string name)
		{
			return new TextAsset(File.ReadAllBytes(file), name);
		}

		/// <summary>The ScriptableObject type to create: the requested one, or the "$type" the file names if it is a subtype.</summary>
		static Type ScriptableType(string text, Type requested, string file)
		{
			Type named = null;
			string typeName = null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					if (document.RootElement.ValueKind == JsonValueKind.Object
						&& document.RootElement.TryGetProperty("$type", out JsonElement t)
						&& t.ValueKind == JsonValueKind.String)
						typeName = t.GetString();
				}
			}
			catch (JsonException)
			{
				// FromJsonOverwrite reports the broken file.
			}

			if (!string.IsNullOrEmpty(typeName))
			{
				named = FindType(typeName);
				if (named == null)
					Debug.LogWarning("Resources: " + file + " names unknown type '" + typeName + "'.");
				else if (!requested.IsAssignableFrom(named) || !typeof(ScriptableObject).IsAssignableFrom(named))
				{
					Debug.LogWarning("Resources: " + file + " holds a " + named.FullName + ", not a " + requested.FullName + ".");
					named = null;
				}
			}

			Type chosen = named ?? requested;
			if (chosen.IsAbstract || chosen == typeof(ScriptableObject))
				return null;
			return chosen;
		}

		static Type FindType(string fullName)
		{
			if (namedTypes.TryGetValue(fullName, out Type known))
				return known;
			Type found = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = assembly.GetType(fullName, false, false);
				if (found != null)
					break;
			}
			if (found != null)
				namedTypes[fullName] = found;
			return found;
		}

		static string PreferredTextFile(List<string> files)
		{
			return files.FirstOrDefault(f => HasExtension(f, ".txt")) ?? files[0];
		}

		static bool HasExtension(string file, string extension)
		{
			return string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The files at a Resources path (any extension), matched without regard to case, exact case first.</summary>
		static List<string> FindFiles(string key)
		{
			List<string> result = new List<string>();
			string[] segments = key.Split('/', StringSplitOptions.RemoveEmptyEntries);
			string dir = Root;
			for (int i = 0; i < segments.Length - 1; i++)
			{
				dir = FindEntry(Directory.Exists(dir) ? Directory.GetDirectories(dir) : Array.Empty<string>(), segments[i]);
				if (dir == null)
					return result;
			}
			if (!Directory.Exists(dir))
				return result;

			string last = segments[segments.Length - 1];
			foreach (string file in Directory.GetFiles(dir))
			{
				if (HasExtension(file, ".meta"))
					continue;
				string stem = Path.GetFileNameWithoutExtension(file);
				if (string.Equals(stem, last, StringComparison.OrdinalIgnoreCase))
					result.Add(file);
			}
			result.Sort((a, b) =>
			{
				bool ea = Path.GetFileNameWithoutExtension(a) == last, eb = Path.GetFileNameWithoutExtension(b) == last;
				if (ea != eb)
					return ea ? -1 : 1;
				return string.CompareOrdinal(a, b);
			});
			return result;
		}

		static string FindEntry(string[] entries, string name)
		{
			string loose = null;
			foreach (string entry in entries)
			{
				string entryName = Path.GetFileName(entry);
				if (entryName == name)
					return entry;
				if (loose == null && string.Equals(entryName, name, StringComparison.OrdinalIgnoreCase))
					loose = entry;
			}
			return loose;
		}

		/// <summary>A blank art asset (Sprite, Texture2D, Material, Shader, AudioClip, ...): never an exception.</summary>
		static Object Placeholder(Type type, string name, int depth)
		{
			if (type.IsAbstract || type.IsInterface || depth > 2)
			{
				if (depth == 0)
					Debug.LogWarning("Resources: no placeholder for abstract type " + type.FullName + " at '" + name + "'.");
				return null;
			}

			Object asset = null;
			ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.OrderBy(c => c.GetParameters().Length)
				.ToArray();
			foreach (ConstructorInfo ctor in ctors)
			{
				ParameterInfo[] parameters = ctor.GetParameters();
				object[] args = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++)
				{
					Type p = parameters[i].ParameterType;
					if (p == typeof(string))
						args[i] = name;
					else if (p.IsValueType)
						args[i] = Activator.CreateInstance(p);
					else if (typeof(Object).IsAssignableFrom(p) && p != type)
						args[i] = Placeholder(p, name, depth + 1);
				}
				try
				{
					asset = (Object)ctor.Invoke(args);
					break;
				}
				catch (TargetInvocationException)
				{
				}
				catch (ArgumentException)
				{
				}
			}

			if (asset == null)
			{
				Debug.LogWarning("Resources: could not make a placeholder " + type.FullName + " for '" + name + "'.");
				return null;
			}
			asset.name = name;
			return asset;
		}
	}
}
