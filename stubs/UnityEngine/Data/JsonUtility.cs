// Stand-in for the Unity engine (UnityEngine.JsonUtility): Unity's serialization rules over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

// FieldInfo.IsNotSerialized and TypeAttributes.Serializable are what [NonSerialized] and [Serializable] compile to.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public static class JsonUtility
	{
		// Unity stops following nested serializable classes after this many levels.
		const int MaxDepth = 10;

		enum Kind
		{
			None,
			Bool,
			Integer,
			Float,
			Char,
			String,
			Enum,
			UnityObject,
			Struct,
			Class,
			Array,
			List
		}

		sealed class Member
		{
			public FieldInfo field;
			public Type type;
			public Kind kind;
			public Type elementType;
			public Kind elementKind;
		}

		static readonly ConcurrentDictionary<Type, Member[]> members = new ConcurrentDictionary<Type, Member[]>();
		static readonly ConcurrentDictionary<Type, Kind> kinds = new ConcurrentDictionary<Type, Kind>();

		// Writing

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return string.Empty;
			if (obj is Object uo && uo == null)
				return string.Empty;

			JsonWriterOptions options = new JsonWriterOptions
			{
				Indented = prettyPrint,
				IndentSize = 4,
				Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
				SkipValidation = false
			};
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					WriteObject(writer, obj, obj.GetType(), 0);
				}
				return Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
			}
		}

		static void WriteObject(Utf8JsonWriter writer, object obj, Type type, int depth)
		{
			if (obj is ISerializationCallbackReceiver receiver)
				receiver.OnBeforeSerialize();

			writer.WriteStartObject();
			foreach (Member m in MembersOf(type))
			{
				if (depth >= MaxDepth && (IsComposite(m.kind) || IsComposite(m.elementKind)))
					continue;
				writer.WritePropertyName(m.field.Name);
				WriteValue(writer, m.field.GetValue(obj), m.type, m.kind, m.elementType, m.elementKind, depth);
			}
			writer.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter writer, object value, Type type, Kind kind, Type elementType, Kind elementKind, int depth)
		{
			switch (kind)
			{
				case Kind.Bool:
					writer.WriteBooleanValue((bool)value);
					break;
				case Kind.Integer:
					if (value is ulong ul)
						writer.WriteNumberValue(ul);
					else
						writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
					break;
				case Kind.Float:
					if (value is float f)
						WriteFloat(writer, f.ToString("R", CultureInfo.InvariantCulture), float.IsFinite(f));
					else
					{
						double d = (double)value;
						WriteFloat(writer, d.ToString("R", CultureInfo.InvariantCulture), double.IsFinite(d));
					}
					break;
				case Kind.Char:
					writer.WriteNumberValue((int)(char)value);
					break;
				case Kind.String:
					writer.WriteStringValue((string)value ?? string.Empty);
					break;
				case Kind.Enum:
					if (Enum.GetUnderlyingType(type) == typeof(ulong))
						writer.WriteNumberValue(Convert.ToUInt64(value, CultureInfo.InvariantCulture));
					else
						writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
					break;
				case Kind.UnityObject:
					{
						Object o = value as Object;
						writer.WriteStartObject();
						writer.WriteNumber("instanceID", o == null ? 0 : o.GetInstanceID());
						writer.WriteEndObject();
					}
					break;
				case Kind.Struct:
				case Kind.Class:
					if (value == null)
						value = CreateDefault(type);
					if (value == null)
					{
						writer.WriteStartObject();
						writer.WriteEndObject();
					}
					else
						WriteObject(writer, value, type, depth + 1);
					break;
				case Kind.Array:
				case Kind.List:
					writer.WriteStartArray();
					if (value != null)
					{
						foreach (object item in (IEnumerable)value)
							WriteValue(writer, item, elementType, elementKind, null, Kind.None, depth + 1);
					}
					writer.WriteEndArray();
					break;
			}
		}

		static void WriteFloat(Utf8JsonWriter writer, string text, bool finite)
		{
			// JSON has no NaN or infinities; they go out as strings and are read back from strings.
			if (finite)
				writer.WriteRawValue(text);
			else
				writer.WriteStringValue(text);
		}

		// Reading

		public static T FromJson<T>(string json)
		{
			object result = FromJson(json, typeof(T));
			return result == null ? default(T) : (T)result;
		}

		public static object FromJson(string json, Type type)
		{
			if (type == null)
				throw new ArgumentNullException(nameof(type));
			if (typeof(Object).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			if (type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition)
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			if (string.IsNullOrWhiteSpace(json))
				return type.IsValueType ? Activator.CreateInstance(type) : null;

			object target = CreateDefault(type);
			if (target == null)
				throw new ArgumentException("Cannot create an instance of type '" + type.Name + "'.");
			using (JsonDocument document = Parse(json))
			{
				ReadObject(document.RootElement, target, type, 0);
			}
			return target;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (objectToOverwrite == null)
				throw new ArgumentNullException(nameof(objectToOverwrite));
			if (objectToOverwrite is Object uo && !(uo is MonoBehaviour) && !(uo is ScriptableObject))
				throw new ArgumentException("Engine object types cannot be overwritten from JSON.");
			if (string.IsNullOrWhiteSpace(json))
				return;

			using (JsonDocument document = Parse(json))
			{
				ReadObject(document.RootElement, objectToOverwrite, objectToOverwrite.GetType(), 0);
			}
		}

		static JsonDocument Parse(string json)
		{
			JsonDocument document;
			try
			{
				document = JsonDocument.Parse(json, new JsonDocumentOptions
				{
					AllowTrailingCommas = true,
					CommentHandling = JsonCommentHandling.Skip
				});
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
			if (document.RootElement.ValueKind != JsonValueKind.Object)
			{
				document.Dispose();
				throw new ArgumentException("JSON must represent an object type.");
			}
			return document;
		}

		static void ReadObject(JsonElement element, object target, Type type, int depth)
		{
			if (element.ValueKind != JsonValueKind.Object)
				return;

			Dictionary<string, JsonElement> properties = new Dictionary<string, JsonElement>(StringComparer.Ordinal);
			foreach (JsonProperty p in element.EnumerateObject())
				properties[p.Name] = p.Value;

			foreach (Member m in MembersOf(type))
			{
				if (!properties.TryGetValue(m.field.Name, out JsonElement value))
					continue;
				if (depth >= MaxDepth && (IsComposite(m.kind) || IsComposite(m.elementKind)))
					continue;
				object current = m.field.GetValue(target);
				if (TryRead(value, m.type, m.kind, m.elementType, m.elementKind, current, depth, out object result))
					m.field.SetValue(target, result);
			}

			if (target is ISerializationCallbackReceiver receiver)
				receiver.OnAfterDeserialize();
		}

		static bool TryRead(JsonElement e, Type type, Kind kind, Type elementType, Kind elementKind, object current, int depth, out object result)
		{
			result = null;
			if (e.ValueKind == JsonValueKind.Null)
				return !type.IsValueType;

			switch (kind)
			{
				case Kind.Bool:
					switch (e.ValueKind)
					{
						case JsonValueKind.True:
							result = true;
							return true;
						case JsonValueKind.False:
							result = false;
							return true;
						case JsonValueKind.Number:
							result = e.TryGetDouble(out double n) && n != 0.0;
							return true;
						case JsonValueKind.String:
							if (bool.TryParse(e.GetString(), out bool b))
							{
								result = b;
								return true;
							}
							return false;
					}
					return false;

				case Kind.Integer:
					return TryReadInteger(e, type, out result);

				case Kind.Float:
					{
						double d;
						if (e.ValueKind == JsonValueKind.Number)
						{
							if (!e.TryGetDouble(out d))
								return false;
						}
						else if (e.ValueKind != JsonValueKind.String || !double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
							return false;
						result = type == typeof(float) ? (object)(float)d : d;
						return true;
					}

				case Kind.Char:
					if (e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int c))
					{
						result = (char)c;
						return true;
					}
					if (e.ValueKind == JsonValueKind.String)
					{
						string s = e.GetString();
						if (s.Length == 1)
						{
							result = s[0];
							return true;
						}
					}
					return false;

				case Kind.String:
					switch (e.ValueKind)
					{
						case JsonValueKind.String:
							result = e.GetString();
							return true;
						case JsonValueKind.Number:
						case JsonValueKind.True:
						case JsonValueKind.False:
							result = e.GetRawText();
							return true;
					}
					return false;

				case Kind.Enum:
					if (e.ValueKind == JsonValueKind.Number)
					{
						if (e.TryGetInt64(out long l))
							result = Enum.ToObject(type, l);
						else if (e.TryGetUInt64(out ulong ul))
							result = Enum.ToObject(type, ul);
						else if (e.TryGetDouble(out double d))
							result = Enum.ToObject(type, (long)d);
						else
							return false;
						return true;
					}
					// Numbers are what Unity writes; a name is also accepted for hand-written data.
					if (e.ValueKind == JsonValueKind.String && Enum.TryParse(type, e.GetString(), true, out object named))
					{
						result = named;
						return true;
					}
					return false;

				case Kind.UnityObject:
					// {"instanceID":N} cannot be resolved outside the editor; a path string names a Resources asset.
					if (e.ValueKind == JsonValueKind.String)
					{
						string path = e.GetString();
						// Resources.Load on a path string is specific to this stub: Unity's
						// JsonUtility does not load assets by path for an object field, so data
						// that depends on this will not load the same way in Unity.
						result = string.IsNullOrEmpty(path) ? null : Resources.Load(path, type);
						return true;
					}
					return false;

				case Kind.Struct:
				case Kind.Class:
					{
						if (e.ValueKind != JsonValueKind.Object)
							return false;
						object target = current ?? CreateDefault(type);
						if (target == null)
							return false;
						ReadObject(e, target, type, depth + 1);
						result = target;
						return true;
					}

				case Kind.Array:
				case Kind.List:
					{
						if (e.ValueKind != JsonValueKind.Array)
							return false;
						List<object> items = new List<object>();
						foreach (JsonElement item in e.EnumerateArray())
						{
							object start = elementType.IsValueType ? Activator.CreateInstance(elementType) : null;
							if (TryRead(item, elementType, elementKind, null, Kind.None, start, depth + 1, out object value))
								items.Add(value);
							else
								items.Add(elementType.IsValueType ? Activator.CreateInstance(elementType) : null);
						}
						if (kind == Kind.Array)
						{
							Array array = Array.CreateInstance(elementType, items.Count);
							for (int i = 0; i < items.Count; i++)
								array.SetValue(items[i], i);
							result = array;
						}
						else
						{
							IList list = (IList)Activator.CreateInstance(type);
							foreach (object item in items)
								list.Add(item);
							result = list;
						}
						return true;
					}
			}
			return false;
		}

		static bool TryReadInteger(JsonElement e, Type type, out object result)
		{
			result = null;
			long l = 0;
			ulong ul = 0;
			bool unsignedBig = false;
			if (e.ValueKind == JsonValueKind.Number)
			{
				if (e.TryGetInt64(out l))
				{
				}
				else if (e.TryGetUInt64(out ul))
					unsignedBig = true;
				else if (e.TryGetDouble(out double d))
					l = (long)d;
				else
					return false;
			}
			else if (e.ValueKind == JsonValueKind.String)
			{
				string s = e.GetString();
				if (!long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
				{
					if (ulong.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out ul))
						unsignedBig = true;
					else if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
						l = (long)d;
					else
						return false;
				}
			}
			else
				return false;

			if (unsignedBig)
				l = unchecked((long)ul);
			unchecked
			{
				if (type == typeof(int)) result = (int)l;
				else if (type == typeof(long)) result = l;
				else if (type == typeof(uint)) result = (uint)l;
				else if (type == typeof(ulong)) result = unsignedBig ? ul : (ulong)l;
				else if (type == typeof(short)) result = (short)l;
				else if (type == typeof(ushort)) result = (ushort)l;
				else if (type == typeof(byte)) result = (byte)l;
				else if (type == typeof(sbyte)) result = (sbyte)l;
				else return false;
			}
			return true;
		}

		// Which fields are serialized

		static bool IsComposite(Kind kind)
		{
			return kind == Kind.Struct || kind == Kind.Class;
		}

		static Member[] MembersOf(Type type)
		{
			return members.GetOrAdd(type, BuildMembers);
		}

		static Member[] BuildMembers(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				if (IsFramework(t))
					break;
				// The engine's own object classes carry no serialized data of their own.
				if (typeof(Object).IsAssignableFrom(t) && IsEngineNamespace(t.Namespace))
					break;
				chain.Add(t);
			}
			chain.Reverse();

			bool engineStruct = type.IsValueType && type.Namespace == "UnityEngine";
			List<Member> result = new List<Member>();
			HashSet<string> names = new HashSet<string>(StringComparer.Ordinal);
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized)
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					Member m = MemberFor(f);
					if (m != null && names.Add(f.Name))
						result.Add(m);
				}
			}

			// An engine struct that keeps its data in private fields (m_Mask and the like) still serializes it.
			if (engineStruct && result.Count == 0)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsNotSerialized)
						continue;
					Member m = MemberFor(f);
					if (m != null && names.Add(f.Name))
						result.Add(m);
				}
			}
			return result.ToArray();
		}

		static Member MemberFor(FieldInfo f)
		{
			Type type = f.FieldType;
			Kind kind = KindOf(type);
			if (kind == Kind.None)
				return null;
			Member m = new Member { field = f, type = type, kind = kind };
			if (kind == Kind.Array || kind == Kind.List)
			{
				m.elementType = kind == Kind.Array ? type.GetElementType() : type.GetGenericArguments()[0];
				m.elementKind = KindOf(m.elementType);
			}
			return m;
		}

		static Kind KindOf(Type type)
		{
			return kinds.GetOrAdd(type, ComputeKind);
		}

		static Kind ComputeKind(Type type)
		{
			if (type == typeof(bool))
				return Kind.Bool;
			if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)
				|| type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort) || type == typeof(sbyte))
				return Kind.Integer;
			if (type == typeof(float) || type == typeof(double))
				return Kind.Float;
			if (type == typeof(char))
				return Kind.Char;
			if (type == typeof(string))
				return Kind.String;
			if (type.IsEnum)
				return Kind.Enum;
			if (typeof(Object).IsAssignableFrom(type))
				return Kind.UnityObject;
			if (type.IsArray)
			{
				if (type.GetArrayRank() != 1)
					return Kind.None;
				return IsElementKind(KindOf(type.GetElementType())) ? Kind.Array : Kind.None;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsElementKind(KindOf(type.GetGenericArguments()[0])) ? Kind.List : Kind.None;
			if (type.IsPointer || type.IsByRef || type.IsGenericTypeDefinition || type.ContainsGenericParameters)
				return Kind.None;
			if (IsFramework(type) || typeof(Delegate).IsAssignableFrom(type))
				return Kind.None;
			if (type.IsValueType)
			{
				if (type.Namespace == "UnityEngine" || (type.Attributes & TypeAttributes.Serializable) != 0)
					return Kind.Struct;
				return Kind.None;
			}
			if (type.IsClass && !type.IsAbstract && (type.Attributes & TypeAttributes.Serializable) != 0)
				return Kind.Class;
			return Kind.None;
		}

		static bool IsElementKind(Kind kind)
		{
			return kind != Kind.None && kind != Kind.Array && kind != Kind.List;
		}

		static bool IsEngineNamespace(string ns)
		{
			return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal));
		}

		static bool IsFramework(Type type)
		{
			if (type.Assembly == typeof(object).Assembly)
				return true;
			string ns = type.Namespace;
			return ns != null && (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft.", StringComparison.Ordinal));
		}

		static object CreateDefault(Type type)
		{
			if (type.IsValueType)
				return Activator.CreateInstance(type);
			if (type == typeof(string))
				return string.Empty;
			if (type.IsAbstract || type.IsInterface || typeof(Object).IsAssignableFrom(type))
				return null;
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null)
				return RuntimeHelpers.GetUninitializedObject(type);
			try
			{
				return ctor.Invoke(null);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
