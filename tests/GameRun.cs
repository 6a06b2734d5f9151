// Starts the game for a test as the host does: a fresh engine, a data folder of the test's own, the host's scene
// builders, and the first scene loaded.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class GameRun : IDisposable
	{
		public readonly string DataFolder;

		public GameRun(string scene, RuntimePlatform platform = RuntimePlatform.Android)
		{
			DataFolder = Path.Combine(Path.GetTempPath(), "strike-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("STRIKE_DATA", DataFolder);
			Engine.Reset();
			Application.platform = platform;
			Host.Commands.Start(scene);
		}

		public void Wait(float seconds)
		{
			Engine.RunFor(seconds);
		}

		public void Tap(string name)
		{
			Assert.True(Host.Commands.Tap(name), "no active object named " + name);
		}

		public string ActiveScene
		{
			get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
		}

		public void Dispose()
		{
			Assert.Empty(Engine.Exceptions);
			Engine.Reset();
			Application.platform = RuntimePlatform.Android;
			try
			{
				Directory.Delete(DataFolder, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
