// Stand-in for the Unity engine: Instantiate. A GameObject tree is copied whole, serialized field values are copied
// (public and [SerializeField] fields of the game's types, all fields of the engine's own types), and references to
// objects inside the tree are re-pointed at their copies; then the copy is awakened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)CreateInstance(original.GetType());
				var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				// A cloned ScriptableObject is only registered here: neither Awake nor OnEnable is
				// sent to the copy, while Unity calls both when it instantiates one.
				if (copy is ScriptableObject so)
					Engine.Register(so);
				return copy;
			}

			Engine.BeginDeferred();
			try
			{
				var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				GameObject clone = CloneTree(source, map);
				clone.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray())
				{
					if (pair.Key is Component c)
						CopyFields(c, pair.Value, map);
				}
				Transform t = clone.transform;
				if (parent != null)
				{
					t.SetParent(parent, worldPositionStays);
				}
				if (position.HasValue)
				{
					t.position = position.Value;
					t.rotation = rotation.Value;
				}
				else if (parent == null)
				{
					t.localPosition = source.transform.position;
					t.localRotation = source.transform.rotation;
				}
				return original is GameObject ? (Object)clone : (Object)map[original];
			}
			finally
			{
				Engine.EndDeferred();
			}
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = GameObject.NewClone(source.name, false);
			map[source] = copy;
			copy.layer = source.layer;
			copy.tag = source.tag;
			if (source.transform is RectTransform)
				Transform.MakeRect(copy);
			map[source.transform] = copy.transform;
			for (int i = 1; i < source.components.Count; i++)
			{
				Component c = source.components[i];
				Component cc = (Component)CreateInstance(c.GetType());
				copy.components.Add(cc);
				cc.Attach(copy);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			if (!source.activeSelf)
				copy.SetActive(false);
			if (source.components.OfType<Behaviour>().Any(b => !b.enabled))
			{
				foreach (Behaviour b in source.components.OfType<Behaviour>())
					((Behaviour)map[b]).enabled = b.enabled;
			}
			return copy;
		}

		static object CreateInstance(Type type)
		{
			return Activator.CreateInstance(type, true);
		}

		static FieldInfo[] FieldsOf(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
						continue;
					bool engineType = t.Assembly == engineAssembly;
					if (!engineType && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					if (!engineType && !Serializable(f.FieldType))
						continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool Serializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(type.GetGenericArguments()[0]);
			if (type.IsInterface || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type) || type.Assembly == typeof(object).Assembly)
				return false;
			return type.IsDefined(typeof(SerializableAttribute), false) || (type.IsValueType && type.Assembly == engineAssembly);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in FieldsOf(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
				return value;
			if (value is Object obj)
				return map.TryGetValue(obj, out object mapped) ? mapped : obj;
			// A reference-type value that was already copied comes back as that same copy, so an
			// array, list or [Serializable] object shared by two fields stays shared in the clone;
			// Unity's serializer stores such values inline, so after its Instantiate each field
			// has its own copy.
			if (map.TryGetValue(value, out object done))
				return done;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value is Delegate)
				return null;
			// Dictionary entries are copied here, but Unity's serializer does not serialize
			// dictionaries, so its Instantiate does not carry the original's entries over.
			if (value is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (DictionaryEntry entry in dict)
					copy[CopyValue(entry.Key, map)] = CopyValue(entry.Value, map);
				return copy;
			}
			if (type.IsValueType && type.Assembly == engineAssembly)
				return value;
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is IDictionary))
			{
				object copy = type.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(type);
				if (!type.IsValueType)
				{
					try
					{
						copy = Activator.CreateInstance(type, true);
					}
					catch (MissingMethodException)
					{
					}
					map[value] = copy;
				}
				foreach (FieldInfo f in FieldsOf(type))
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}
