// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent): the calls wired in the inspector, by method name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>A call wired in the inspector: a method of the target, found by name when the event is invoked.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public bool hasIntArgument;
		public int intArgument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		/// <summary>Wires a persistent call, as the inspector does: a public or private instance method with no
		/// parameters (or, for an event with an argument, one parameter of that type).</summary>
		public void AddPersistentListener(Object target, string methodName)
		{
			if (m_PersistentCalls == null)
				m_PersistentCalls = new List<PersistentCall>();
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		/// <summary>Wires a persistent call that passes a fixed int, as the inspector's argument field does.</summary>
		public void AddPersistentListener(Object target, string methodName, int argument)
		{
			AddPersistentListener(target, methodName);
			m_PersistentCalls[m_PersistentCalls.Count - 1].hasIntArgument = true;
			m_PersistentCalls[m_PersistentCalls.Count - 1].intArgument = argument;
		}

		protected void InvokePersistent(Type argType, object arg)
		{
			if (m_PersistentCalls == null)
				return;
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				// A destroyed target compares equal to null and is skipped.
				if (call == null || call.target == null || string.IsNullOrEmpty(call.methodName))
					continue;
				MethodInfo method = FindMethod(call.target.GetType(), call.methodName, call.hasIntArgument ? typeof(int) : argType);
				if (method == null)
				{
					Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target.GetType().Name + " (" + call.target.name + ")");
					continue;
				}
				object[] args = method.GetParameters().Length == 0 ? null : new[] { call.hasIntArgument ? call.intArgument : arg };
				try
				{
					method.Invoke(call.target, args);
				}
				catch (TargetInvocationException e) when (e.InnerException != null)
				{
					Debug.LogException(e.InnerException);
				}
			}
		}

		static MethodInfo FindMethod(Type type, string name, Type argType)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			MethodInfo withArg = null;
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] parameters = m.GetParameters();
					if (parameters.Length == 0)
						return m;
					if (withArg == null && argType != null && parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(argType))
						withArg = m;
				}
			}
			return withArg;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> m_Listeners;

		/// <summary>A call added by code at run time; it is not copied by Instantiate, as in Unity.</summary>
		public void AddListener(UnityAction call)
		{
			if (m_Listeners == null)
				m_Listeners = new List<UnityAction>();
			m_Listeners.Add(call);
		}

		public void Invoke()
		{
			InvokePersistent(null, null);
			if (m_Listeners != null)
				foreach (UnityAction call in m_Listeners.ToArray())
					call();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			InvokePersistent(typeof(T0), arg0);
		}
	}
}
