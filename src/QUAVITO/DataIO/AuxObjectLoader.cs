using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QUAVITO.DataIO
{
	/// <summary>
	/// Loads a UIObject_* scene additively, moves its root object into the active scene, unloads
	/// the emptied scene and hands the root to the caller.
	/// </summary>
	public static class AuxObjectLoader
	{
		public static void LoadObject(string objectSceneName, Action<GameObject> onLoaded)
		{
			AsyncOperation operation = SceneManager.LoadSceneAsync(objectSceneName, LoadSceneMode.Additive);
			operation.completed += (op) =>
			{
				Scene scene = SceneManager.GetSceneByName(objectSceneName);
				GameObject[] roots = scene.GetRootGameObjects();
				if (roots.Length == 0)
				{
					Debug.LogError("AuxObjectLoader: scene " + objectSceneName + " has no root object");
					return;
				}

				GameObject loadedObject = roots[0];
				SceneManager.MoveGameObjectToScene(loadedObject, SceneManager.GetActiveScene());
				SceneManager.UnloadSceneAsync(scene);

				if (onLoaded != null)
					onLoaded(loadedObject);
			};
		}
	}
}
