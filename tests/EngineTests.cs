using System.Collections;
using System.Collections.Generic;
using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	/// <summary>The engine stand-in's behaviour that the game's jobs lean on.</summary>
	public class EngineTests
	{
		public class Probe : MonoBehaviour
		{
			public static readonly List<string> calls = new List<string>();
			public Probe partner;
			public GameObject child;

			void Awake() { calls.Add(name + ".Awake"); }
			void OnEnable() { calls.Add(name + ".OnEnable"); }
			void Start() { calls.Add(name + ".Start"); }
			void Update() { if (!calls.Contains(name + ".Update")) calls.Add(name + ".Update"); }
			void OnDisable() { calls.Add(name + ".OnDisable"); }
			void OnDestroy() { calls.Add(name + ".OnDestroy"); }

			public IEnumerator Wait(float seconds, bool realtime)
			{
				if (realtime)
					yield return new WaitForSecondsRealtime(seconds);
				else
					yield return new WaitForSeconds(seconds);
				calls.Add(name + ".Waited");
			}
		}

		static GameRun Run()
		{
			Probe.calls.Clear();
			return new GameRun("Mobile_Title");
		}

		[Fact]
		public void LifecycleRunsInUnityOrderAndDestroyWaitsForTheEndOfTheFrame()
		{
			using (GameRun run = Run())
			{
				Probe probe = new GameObject("P").AddComponent<Probe>();
				Assert.Equal(new[] { "P.Awake", "P.OnEnable" }, Probe.calls);
				Engine.RunFrames(1);
				Assert.Equal(new[] { "P.Awake", "P.OnEnable", "P.Start", "P.Update" }, Probe.calls);

				Object.Destroy(probe.gameObject);
				Assert.True(probe != null);
				Engine.RunFrames(1);
				Assert.True(probe == null);
				Assert.Equal(new[] { "P.OnDisable", "P.OnDestroy" }, Probe.calls.GetRange(4, 2));
			}
		}

		[Fact]
		public void InstantiateCopiesTheTreeAndRepointsReferencesInsideIt()
		{
			using (GameRun run = Run())
			{
				GameObject root = new GameObject("Root");
				Probe a = root.AddComponent<Probe>();
				GameObject child = new GameObject("Child");
				child.transform.SetParent(root.transform);
				a.child = child;
				a.partner = child.AddComponent<Probe>();
				Probe outside = new GameObject("Outside").AddComponent<Probe>();
				a.partner.partner = outside;

				Probe copy = Object.Instantiate(a);
				Assert.NotSame(a, copy);
				Assert.Equal("Root(Clone)", copy.name);
				Assert.Same(copy.transform.GetChild(0).gameObject, copy.child);
				Assert.Same(copy.child.GetComponent<Probe>(), copy.partner);
				Assert.Same(outside, copy.partner.partner);

				TournamentConfig first = eTournament.ClassicTenPin_Series.LoadConfig();
				first.matchConfigs[0].title = "changed";
				Assert.NotEqual("changed", eTournament.ClassicTenPin_Series.LoadConfig().matchConfigs[0].title);
			}
		}

		[Fact]
		public void FrozenTimeHoldsScaledWaitsButNotRealtimeOnes()
		{
			using (GameRun run = Run())
			{
				Probe scaled = new GameObject("Scaled").AddComponent<Probe>();
				Probe realtime = new GameObject("Realtime").AddComponent<Probe>();
				TimeScaleController.Instance.IncrementFreezeCount();
				scaled.StartCoroutine(scaled.Wait(0.5f, false));
				realtime.StartCoroutine(realtime.Wait(0.5f, true));
				Engine.RunFor(1f);
				Assert.DoesNotContain("Scaled.Waited", Probe.calls);
				Assert.Contains("Realtime.Waited", Probe.calls);

				TimeScaleController.Instance.DecrementFreezeCount();
				Engine.RunFor(1f);
				Assert.Contains("Scaled.Waited", Probe.calls);
			}
		}

		[Fact]
		public void DeactivatingAnObjectStopsItsCoroutines()
		{
			using (GameRun run = Run())
			{
				Probe probe = new GameObject("P").AddComponent<Probe>();
				probe.StartCoroutine(probe.Wait(0.2f, false));
				probe.gameObject.SetActive(false);
				probe.gameObject.SetActive(true);
				Engine.RunFor(1f);
				Assert.DoesNotContain("P.Waited", Probe.calls);
				Assert.Equal(2, Probe.calls.FindAll(c => c == "P.OnEnable").Count);
			}
		}
	}
}
