// Stand-in for the Unity engine: the player loop. Runs frames on a simulated clock, calls the lifecycle messages,
// Invoke, destruction and scene loads. The host and the tests drive it through Engine.RunFrames / RunFor.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		/// <summary>Simulated length of one frame, in unscaled seconds.</summary>
		public const float FrameStep = 1f / 60f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static int deferDepth;
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static float fixedAccumulator;
		static readonly List<(Action action, float time)> posted = new List<(Action, float)>();

		internal static SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad");

		/// <summary>Exceptions thrown by game code inside messages, coroutines and callbacks (logged, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Every line written by Debug and Application.OpenURL, in order.</summary>
		public static readonly List<string> Output = new List<string>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Raised once per fixed step after FixedUpdate (the physics stand-in hooks here).</summary>
		public static event Action FixedStep;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		// Registry

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			go.sceneData = SceneManager.LoadingScene ?? SceneManager.ActiveData;
			if (deferDepth > 0)
				deferred.Add(go);
		}

		internal static void Register(ScriptableObject so)
		{
			scriptables.Add(so);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return objects.Where(g => !g.destroyed).ToArray();
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				return scriptables.Where(s => !s.destroyed && type.IsInstanceOfType(s)).Cast<Object>().ToArray();
			if (type == typeof(GameObject))
				return LiveObjects().Where(g => g.activeInHierarchy).Cast<Object>().ToArray();
			return LiveObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components)
				.Where(c => !c.destroyed && type.IsInstanceOfType(c))
				.Cast<Object>().ToArray();
		}

		internal static IEnumerable<GameObject> RootsOf(SceneData scene)
		{
			return LiveObjects().Where(g => g.transform.parent == null && g.sceneData == scene);
		}

		internal static void MoveToScene(GameObject root, SceneData scene)
		{
			if (root.transform.parent == null)
				root.sceneData = scene;
		}

		// Deferred activation: a scene or a clone is built whole, then awakened.

		public static void BeginDeferred()
		{
			deferDepth++;
		}

		public static void EndDeferred()
		{
			if (--deferDepth > 0)
				return;
			GameObject[] batch = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in batch)
			{
				if (!go.destroyed)
					RefreshObject(go);
			}
		}

		// Lifecycle state

		internal static void ComponentAdded(Component c)
		{
			if (deferDepth > 0 && deferred.Contains(c.gameObject))
				return;
			RefreshComponent(c);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			if (deferDepth > 0 && deferred.Contains(go))
				return;
			RefreshObject(go);
			foreach (Transform child in go.transform.children.ToArray())
				RefreshHierarchy(child.gameObject);
		}

		internal static void ParentChanged(Transform t, Transform oldParent)
		{
			if (oldParent != null && !oldParent.destroyed)
				SendToAll(oldParent.gameObject, "OnTransformChildrenChanged");
			if (t.parent != null)
				SendToAll(t.parent.gameObject, "OnTransformChildrenChanged");
			RefreshHierarchy(t.gameObject);
		}

		static void SendToAll(GameObject go, string message)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
					Messages.Send(mb, message, null);
			}
		}

		static void RefreshObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.destroyed)
					RefreshComponent(c);
			}
		}

		internal static void RefreshComponent(Component c)
		{
			if (c.destroyed || c.gameObject == null || c.gameObject.isAsset)
				return;
			if (deferDepth > 0 && deferred.Contains(c.gameObject))
				return;
			bool active = c.gameObject.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour)
					Messages.Send((MonoBehaviour)c, "Awake", null);
				else
					Messages.Send(c, "Awake", null);
			}
			if (c.destroyed || !(c is Behaviour b))
				return;
			bool shouldBeEnabled = b.enabled && c.gameObject.activeInHierarchy;
			if (shouldBeEnabled && !c.enabledCalled)
			{
				c.enabledCalled = true;
				Messages.Send(c, "OnEnable", null);
			}
			else if (!shouldBeEnabled && c.enabledCalled)
			{
				c.enabledCalled = false;
				Messages.Send(c, "OnDisable", null);
				if (!c.gameObject.activeInHierarchy && c is MonoBehaviour mb)
					Coroutines.StopAll(mb);
			}
		}

		// Destruction

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add((obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray().Reverse())
					DestroyComponent(c, true);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform)
				{
					DestroyNow(c.gameObject);
					return;
				}
				DestroyComponent(c, false);
			}
			else
			{
				obj.destroyed = true;
				if (obj is ScriptableObject so)
				{
					Messages.Send(so, "OnDisable", null);
					Messages.Send(so, "OnDestroy", null);
					scriptables.Remove(so);
				}
			}
		}

		static void DestroyComponent(Component c, bool withObject)
		{
			if (c.destroyed)
				return;
			if (c.enabledCalled)
			{
				c.enabledCalled = false;
				Messages.Send(c, "OnDisable", null);
			}
			if (c.awoken)
				Messages.Send(c, "OnDestroy", null);
			if (c is MonoBehaviour mb)
			{
				Coroutines.StopAll(mb);
				invokes.RemoveAll(i => i.target == mb);
			}
			c.destroyed = true;
			if (!withObject && !(c is Transform))
				c.gameObject.components.Remove(c);
		}

		// Invoke

		internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invokes.Any(i => i.target == target && i.method == method);
		}

		/// <summary>Runs the action on a later frame (after the delay in unscaled seconds): how SDK stand-ins deliver callbacks.</summary>
		public static void Post(Action action, float delay = 0f)
		{
			posted.Add((action, Time.unscaledTime + delay));
		}

		static void RunPosted()
		{
			var due = posted.Where(p => p.time <= Time.unscaledTime).ToArray();
			foreach (var p in due)
			{
				posted.Remove(p);
				Guard(p.action);
			}
		}

		// The frame loop

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
				Step();
		}

		public static void RunFor(float seconds)
		{
			RunFrames(Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4)));
		}

		/// <summary>Runs frames until the condition holds or the time (unscaled seconds) runs out; returns the condition.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			int frames = (int)Math.Ceiling(maxSeconds / FrameStep);
			for (int i = 0; i < frames && !condition() && !QuitRequested; i++)
				Step();
			return condition();
		}

		public static void Step()
		{
			// The clock moves by FrameStep each frame, whatever real time has passed, while Unity
			// measures the real time between frames.
			Time.BeginFrame(FrameStep);
			Input.BeginFrame();

			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				ForEachBehaviour("FixedUpdate");
				Guard(() => FixedStep?.Invoke());
			}

			// Pending Start calls come after this frame's FixedUpdate, and FixedUpdate skips
			// behaviours that have not started, so a new behaviour misses FixedUpdate in its first
			// frame; Unity calls Start before FixedUpdate.
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Messages.Send(mb, "Start", null);
				}
			}
			SceneManager.CompleteLoads();
			RunPosted();
			ForEachBehaviour("Update");
			RunInvokes();
			Coroutines.Resume(Coroutines.Phase.Update);
			ForEachBehaviour("LateUpdate");

			SceneManager.ProcessLoads();
			// Nothing is rendered, so WaitForEndOfFrame coroutines resume right after LateUpdate
			// and scene-load processing, where Unity resumes them after the frame has been
			// rendered.
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			ProcessDestroyQueue();
			Input.EndFrame();
		}

		/// <summary>The app going to the background (true) or coming back (false): OnApplicationPause to every active script.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.isActiveAndEnabled)
					Messages.Send(mb, "OnApplicationPause", paused);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void ForEachBehaviour(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && mb.isActiveAndEnabled)
					Messages.Send(mb, message, null);
			}
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry entry in invokes.ToArray())
			{
				if (entry.time > Time.time || !invokes.Contains(entry))
					continue;
				invokes.Remove(entry);
				if (!entry.target.destroyed)
					Messages.Send(entry.target, entry.method, null);
			}
		}

		static void ProcessDestroyQueue()
		{
			var due = destroyQueue.Where(d => d.time <= Time.time).ToArray();
			foreach (var d in due)
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
		}

		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		/// <summary>Unloads everything, sets the clock back and rereads PlayerPrefs from the data folder: a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
					DestroyNow(go);
			}
			objects.Clear();
			scriptables.Clear();
			deferred.Clear();
			deferDepth = 0;
			destroyQueue.Clear();
			invokes.Clear();
			posted.Clear();
			Coroutines.Clear();
			Exceptions.Clear();
			Output.Clear();
			QuitRequested = false;
			fixedAccumulator = 0f;
			Time.Reset();
			Input.Reset();
			SceneManager.Reset();
			PlayerPrefs.Reload();
		}
	}
}
