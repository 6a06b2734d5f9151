/*
 * Checks the title screen on each platform: the version label, the start button, the credits
 * panel, the privacy-policy link and which advert units load. Each test opens the title scene in
 * its own run, and the tvOS and iPhone runs pass the platform explicitly.
 */
using System.Linq;
using QUAVITO.Admob;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class TitleTests
	{
		[Fact]
		public void TitleShowsVersionAndStartLoadsTheCarousel()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				run.Wait(0.5f);
				// A run with no platform given reports itself as Android in the version label.
				Assert.Equal("Version 1.0 (Android)", GameObject.Find("VersionLabel").GetComponent<Text>().text);

				run.Tap("StartButton");
				run.Wait(1f);
				Assert.Equal("Mobile_Carousel", run.ActiveScene);
			}
		}

		[Fact]
		public void TheTitleOnIOSLoadsTheIOSAdUnits()
		{
			// All three iOS unit IDs get one value so every iOS load logs the same unit, and
			// exactly three such loading lines are expected.
			AdmobController.iOS_BannerAdUnitID = AdmobController.iOS_InterstitialAdUnitID = AdmobController.iOS_RewardedVideoID = "ios-unit";
			using (GameRun run = new GameRun("Mobile_Title", RuntimePlatform.IPhonePlayer))
			{
				run.Wait(0.5f);
				AdmobController.Instance.LoadRewardedVideo();
				Assert.Equal(3, Engine.Output.Count(line => line.StartsWith("Ad stand-in: ") && line.Contains("(unit ios-unit) loading")));
			}
		}

		[Fact]
		public void CreditsSwapsThePanelsAndBackReturns()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				run.Wait(0.2f);
				run.Tap("CreditsButton");
				Assert.Null(GameObject.Find("MainPanel"));
				Assert.NotNull(GameObject.Find("CreditsPanel"));

				Input.SimulateButton("Android Back");
				run.Wait(0.1f);
				Assert.NotNull(GameObject.Find("MainPanel"));
				Assert.Null(GameObject.Find("CreditsPanel"));
			}
		}

		[Fact]
		public void PrivacyPolicyOpensTheUrlOnAndroid()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				run.Tap("PrivacyPolicyButton");
				// The link is not opened at the moment of the tap, only after a short delay.
				Assert.DoesNotContain(Engine.Output, line => line.StartsWith("OpenURL"));
				run.Wait(0.5f);
				Assert.Contains("OpenURL: " + TitleController.privacyPolicyURL, Engine.Output);
				Assert.Null(GameObject.Find("PrivacyPolicyAlertBox"));
			}
		}

		[Fact]
		public void PrivacyPolicyShowsTheAlertBoxOnTVAndItsButtonDismissesIt()
		{
			using (GameRun run = new GameRun("Mobile_Title", RuntimePlatform.tvOS))
			{
				run.Tap("PrivacyPolicyButton");
				run.Wait(0.5f);
				Assert.NotNull(GameObject.Find("PrivacyPolicyAlertBox"));
				// The alert pauses the game by setting the time scale to zero, and pressing OK
				// sets it back to one.
				Assert.Equal(0f, Time.timeScale);
				Assert.DoesNotContain(Engine.Output, line => line.StartsWith("OpenURL"));

				run.Tap("OKButton");
				run.Wait(0.5f);
				Assert.Null(GameObject.Find("PrivacyPolicyAlertBox"));
				Assert.Equal(1f, Time.timeScale);
			}
		}
	}
}
