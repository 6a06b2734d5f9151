// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, tags, layers and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal SceneData sceneData;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] bool active = true;
		[NonSerialized] string tagName = "Untagged";
		[NonSerialized] int layerNumber;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			components.Add(new Transform());
			components[0].Attach(this);
			if (!asset)
				Engine.Register(this);
		}

		/// <summary>A prefab asset: in no scene, never awakened; Instantiate makes live copies.</summary>
		internal static GameObject NewAsset(string name)
		{
			return new GameObject(name, true);
		}

		internal static GameObject NewClone(string name, bool asset)
		{
			return new GameObject(name, asset);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Scene scene
		{
			get { return new Scene(transform.root.gameObject.sceneData); }
		}

		public int layer
		{
			get { return layerNumber; }
			// Any int is stored here, whereas Unity rejects a layer outside 0 to 31 with an error
			// and keeps the old one.
			set { layerNumber = value; }
		}

		public string tag
		{
			get { return tagName; }
			// Any string is stored as the tag and null becomes Untagged, whereas Unity throws when
			// the tag is not defined in the Tag Manager.
			set { tagName = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag)
		{
			return tagName == tag;
		}

		// Active state

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || destroyed)
					return false;
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (!t.gameObject.active)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.RefreshHierarchy(this);
		}

		// Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && typeof(Component).IsAssignableFrom(needed) && !needed.IsAbstract && GetComponent(needed) == null)
						AddComponent(needed);
				}
			}
			if (type == typeof(RectTransform))
				return Transform.MakeRect(this);
			if (type == typeof(Transform))
				return transform;
			Component component = (Component)Activator.CreateInstance(type, true);
			components.Add(component);
			component.Attach(this);
			Engine.ComponentAdded(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
					return t;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(type.IsInstanceOfType).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T t in GetComponentsInChildren<T>(includeInactive))
				return t;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset)
				return;
			if (!includeInactive && t.gameObject.isAsset && !t.gameObject.active)
				return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children)
				Collect(child, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		// Messages

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= Messages.Send(mb, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Transform t in transform.children.ToArray())
				t.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			SendMessage(methodName, value, options);
		}

		// Finding

		public static GameObject Find(string name)
		{
			// This compares the whole name only, whereas Unity treats a name that contains '/' as
			// a path down the hierarchy.
			return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.tagName == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tagName == tag).ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
