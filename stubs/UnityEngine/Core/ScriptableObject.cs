// Stand-in for the Unity engine (UnityEngine.ScriptableObject): a data asset; Awake and OnEnable run on creation.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Register(so);
			Messages.Send(so, "Awake", null);
			Messages.Send(so, "OnEnable", null);
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}
