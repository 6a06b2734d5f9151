// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): typed key/values kept in PlayerPrefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";

		static readonly object gate = new object();
		// Values are int or string; a key holds one type at a time, as in Unity.
		static Dictionary<string, object> values;
		static string loadedFrom;

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				return Values().ContainsKey(key ?? string.Empty);
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			lock (gate)
			{
				return Values().TryGetValue(key ?? string.Empty, out object v) && v is int i ? i : defaultValue;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			lock (gate)
			{
				return Values().TryGetValue(key ?? string.Empty, out object v) && v is string s ? s : defaultValue;
			}
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				if (Values().Remove(key ?? string.Empty))
					Write();
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				Values();
				Write();
			}
		}

		/// <summary>Drops the in-memory values; the next call reads the file of the current data folder.</summary>
		internal static void Reload()
		{
			lock (gate)
			{
				values = null;
				loadedFrom = null;
			}
		}

		static void Set(string key, object value)
		{
			lock (gate)
			{
				Values()[key ?? string.Empty] = value;
				// Every change is written to the file at once here, unlike Unity, which keeps
				// changes in memory until Save is called or the application quits.
				Write();
			}
		}

		static string FilePath()
		{
			// Unity keeps prefs in a per-platform store, such as the registry on Windows, not in a
			// file under the persistent data folder as this stub does.
			return Path.Combine(Application.persistentDataPath, FileName);
		}

		static Dictionary<string, object> Values()
		{
			string path = FilePath();
			// A different data folder (a test switching STRIKE_DATA) means other prefs.
			if (values != null && string.Equals(path, loadedFrom, StringComparison.Ordinal))
				return values;
			values = Read(path);
			loadedFrom = path;
			return values;
		}

		static Dictionary<string, object> Read(string path)
		{
			Dictionary<string, object> result = new Dictionary<string, object>(StringComparer.Ordinal);
			if (!File.Exists(path))
				return result;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(File.ReadAllBytes(path)))
				{
					JsonElement root = document.RootElement;
					if (root.ValueKind != JsonValueKind.Object)
						return result;
					if (root.TryGetProperty("int", out JsonElement ints) && ints.ValueKind == JsonValueKind.Object)
					{
						foreach (JsonProperty p in ints.EnumerateObject())
						{
							if (p.Value.TryGetInt32(out int i))
								result[p.Name] = i;
						}
					}
					if (root.TryGetProperty("string", out JsonElement strings) && strings.ValueKind == JsonValueKind.Object)
					{
						foreach (JsonProperty p in strings.EnumerateObject())
						{
							if (p.Value.ValueKind == JsonValueKind.String)
								result[p.Name] = p.Value.GetString();
						}
					}
				}
			}
			catch (Exception e) when (e is JsonException || e is IOException || e is UnauthorizedAccessException)
			{
				Debug.LogWarning("PlayerPrefs: could not read " + path + " (" + e.Message + "); starting empty.");
				result.Clear();
			}
			return result;
		}

		static void Write()
		{
			string path = loadedFrom ?? FilePath();
			try
			{
				byte[] json = Serialize(values);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				string temp = path + ".tmp";
				File.WriteAllBytes(temp, json);
				File.Move(temp, path, true);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Debug.LogWarning("PlayerPrefs: could not write " + path + " (" + e.Message + ").");
			}
		}

		static byte[] Serialize(Dictionary<string, object> source)
		{
			JsonWriterOptions options = new JsonWriterOptions
			{
				Indented = true,
				Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
			};
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					List<KeyValuePair<string, object>> sorted = source.OrderBy(kv => kv.Key, StringComparer.Ordinal).ToList();
					writer.WriteStartObject();

					writer.WriteStartObject("int");
					foreach (KeyValuePair<string, object> kv in sorted)
					{
						if (kv.Value is int i)
							writer.WriteNumber(kv.Key, i);
					}
					writer.WriteEndObject();

					writer.WriteStartObject("string");
					foreach (KeyValuePair<string, object> kv in sorted)
					{
						if (kv.Value is string s)
							writer.WriteString(kv.Key, s);
					}
					writer.WriteEndObject();

					writer.WriteEndObject();
				}
				return stream.ToArray();
			}
		}
	}
}
