// Stand-in for the Unity engine (UnityEngine.SceneManagement): there are no scene files; a scene is built by the
// builder registered for its name (the host registers one per scene). Loads happen at the end of the frame, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		Action<AsyncOperation> completedHandlers;

		public bool isDone { get; internal set; }
		public float progress
		{
			// Progress jumps straight from 0 to 1, whereas Unity reports values in between while a
			// load runs.
			get { return isDone ? 1f : 0f; }
		}

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (isDone)
					value(this);
				else
					completedHandlers += value;
			}
			remove { completedHandlers -= value; }
		}

		internal void Complete()
		{
			isDone = true;
			completedHandlers?.Invoke(this);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	internal class SceneData
	{
		static int nextHandle = 1;

		internal readonly string name;
		internal readonly int handle = nextHandle++;
		internal bool loaded = true;

		internal SceneData(string name)
		{
			this.name = name;
		}
	}

	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		public string name
		{
			get { return data?.name; }
		}

		// The scene's place among the registered scene builders, as in the build settings' list; -1 for none.
		public int buildIndex
		{
			get { return SceneManager.builders.Keys.ToList().IndexOf(name); }
		}

		public int handle
		{
			get { return data?.handle ?? 0; }
		}

		public GameObject[] GetRootGameObjects()
		{
			return data == null ? new GameObject[0] : Engine.RootsOf(data).ToArray();
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a.data == b.data;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a.data != b.data;
		}

		public override bool Equals(object other)
		{
			return other is Scene s && s.data == data;
		}

		public override int GetHashCode()
		{
			return handle;
		}
	}

	public static class SceneManager
	{
		class PendingLoad
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation operation;
		}

		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<SceneData> loadedScenes = new List<SceneData>();
		static readonly List<PendingLoad> pending = new List<PendingLoad>();
		static SceneData active = new SceneData("Untitled");

		internal static SceneData LoadingScene { get; private set; }

		internal static SceneData ActiveData
		{
			get { return active; }
		}

		/// <summary>Stand-in only: registers the code that builds a scene's objects in place of a scene file.</summary>
		public static void RegisterSceneBuilder(string sceneName, Action build)
		{
			builders[sceneName] = build;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(active);
		}

		public static Scene GetSceneByName(string name)
		{
			return new Scene(loadedScenes.LastOrDefault(s => s.name == name));
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			Engine.MoveToScene(go, scene.data);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Queue(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			return Queue(sceneName, mode);
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return UnloadSceneAsync(GetSceneByName(sceneName));
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			// The unload happens at once and the operation is already done when returned, even for
			// a scene with no data, whereas Unity unloads over later frames and returns null for a
			// scene that is not valid.
			AsyncOperation op = new AsyncOperation();
			if (scene.data != null)
				Unload(scene.data);
			op.Complete();
			return op;
		}

		static AsyncOperation Queue(string name, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			if (!builders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings (the host has no builder for it).");
				// The operation returned here never completes, whereas Unity's LoadSceneAsync
				// returns null for a scene it cannot load.
				return op;
			}
			pending.Add(new PendingLoad { name = name, mode = mode, operation = op });
			return op;
		}

		internal static void ProcessLoads()
		{
			while (pending.Count > 0)
			{
				PendingLoad load = pending[0];
				pending.RemoveAt(0);
				Load(load);
			}
		}

		static void Load(PendingLoad load)
		{
			if (load.mode == LoadSceneMode.Single)
			{
				foreach (SceneData scene in loadedScenes.ToArray())
					Unload(scene);
				foreach (GameObject root in Engine.RootsOf(active).ToArray())
					Engine.DestroyNow(root);
			}
			SceneData data = new SceneData(load.name);
			loadedScenes.Add(data);
			if (load.mode == LoadSceneMode.Single)
				active = data;
			LoadingScene = data;
			Engine.BeginDeferred();
			try
			{
				builders[load.name]();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				LoadingScene = null;
				Engine.EndDeferred();
			}
			loaded.Add(load.operation);
		}

		static readonly List<AsyncOperation> loaded = new List<AsyncOperation>();

		/// <summary>A load's completed event comes on the next frame, once the loaded objects have started.</summary>
		internal static void CompleteLoads()
		{
			AsyncOperation[] operations = loaded.ToArray();
			loaded.Clear();
			foreach (AsyncOperation operation in operations)
				operation.Complete();
		}

		static void Unload(SceneData scene)
		{
			foreach (GameObject root in Engine.RootsOf(scene).ToArray())
				Engine.DestroyNow(root);
			scene.loaded = false;
			loadedScenes.Remove(scene);
			if (active == scene)
				active = loadedScenes.LastOrDefault() ?? new SceneData("Untitled");
		}

		internal static void Reset()
		{
			pending.Clear();
			loaded.Clear();
			loadedScenes.Clear();
			active = new SceneData("Untitled");
		}
	}
}
