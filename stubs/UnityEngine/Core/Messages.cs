// Stand-in for the Unity engine: message dispatch by name (Awake, Update, SendMessage, Invoke...), by reflection
// on public and private methods, as Unity does. An exception in game code is logged and the loop goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			cache[(type, name)] = found;
			return found;
		}

		/// <summary>Calls the method if the object has it; true when it had one.</summary>
		internal static bool Send(object target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null)
				return false;
			Invoke(target, m, value);
			return true;
		}

		internal static object Call(object target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			return m == null ? null : Invoke(target, m, value);
		}

		static object Invoke(object target, MethodInfo m, object value)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			try
			{
				object result = m.Invoke(target, args);
				if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb && m.Name == "Start")
					mb.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
