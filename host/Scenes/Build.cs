// Small helpers for the scene builders: plain objects, labels and buttons wired as the inspector would wire them.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class Build
	{
		public static GameObject Object(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<RectTransform>();
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go;
		}

		public static T Object<T>(string name, Transform parent = null) where T : Component
		{
			return Object(name, parent).AddComponent<T>();
		}

		public static GameObject Canvas(string name)
		{
			GameObject go = Object(name);
			go.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
			return go;
		}

		/// <summary>An alert box's background: the part that AlertBoxAnimator fades; and on the box's root the focus
		/// control that gives the box's default button to controller input while it shows.</summary>
		public static GameObject AlertBoxBackground(GameObject root)
		{
			root.AddComponent<AlertBoxUIControl>();
			GameObject background = Object("Background", root.transform);
			background.AddComponent<CanvasGroup>();
			return background;
		}

		public static EventSystem EventSystem()
		{
			return Object<EventSystem>("EventSystem");
		}

		/// <summary>An event system with the input modules of the scenes that take the TV remote: the standalone and
		/// TV modules, and the selector that keeps the one that fits the device.</summary>
		public static EventSystem InputEventSystem()
		{
			EventSystem eventSystem = EventSystem();
			eventSystem.gameObject.AddComponent<StandaloneInputModule>();
			eventSystem.gameObject.AddComponent<TV_InputModule>();
			eventSystem.gameObject.AddComponent<InputModuleSelector>();
			return eventSystem;
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			Text label = Object<Text>(name, parent);
			label.text = text;
			return label;
		}

		/// <summary>A button whose click calls the named method of the target (a persistent call, with the
		/// argument if one is given), with a label.</summary>
		public static GameObject Button(string name, Transform parent, Object target, string method, string label = null, int? argument = null)
		{
			Button button = Object<Button>(name, parent);
			if (argument != null)
				button.onClick.AddPersistentListener(target, method, argument.Value);
			else
				button.onClick.AddPersistentListener(target, method);
			if (label != null)
				Text(name + "Label", button.transform, label);
			return button.gameObject;
		}
	}
}
