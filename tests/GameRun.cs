// Starts the game for a test as the host does: a fresh engine, a data folder of the test's own, the host's scene
// builders, and the first scene loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
			ResetGameStatics();
			Application.platform = platform;
			Host.Commands.Start(scene);
		}

		/// <summary>What a new process starts without: the profiles, the lobby's saved navigation, the autosave and time
		/// freeze as loaded, the queued alert boxes, the coins validator, the online services.</summary>
		static void ResetGameStatics()
		{
			const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
			typeof(ProfileManager).GetField("_mainProfile", flags).SetValue(null, null);
			typeof(ProfileManager).GetField("_offlineMainProfile", flags).SetValue(null, null);
			typeof(CarouselController).GetField("_navStackState", flags).SetValue(null, new Stack<NavStackCarouselState>());
			typeof(AutoSave).GetField("instance", flags).SetValue(null, null);
			typeof(TimeScaleController).GetField("instance", flags).SetValue(null, null);
			typeof(AlertBoxQueue).GetField("queue", flags).SetValue(null, new System.Collections.ArrayList());
			typeof(AlertBoxQueue).GetField("achievements", flags).SetValue(null, new List<Strike.eAchievement>());
			typeof(AlertBoxQueue).GetField("isShowingAlertBox", flags).SetValue(null, false);
			typeof(PlayFabCoinsValidator).GetField("instance", flags).SetValue(null, null);
			PlayFab.StandIn.PlayFabStandIn.Reset();
			Photon.StandIn.PhotonStandIn.Reset();
		}

		/// <summary>The game started again on the same device, as after the app was closed.</summary>
		public void Restart(string scene)
		{
			Engine.Reset();
			ResetGameStatics();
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
