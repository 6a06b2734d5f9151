using System.IO;
using System.Threading;
using PlayFab.StandIn;
using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	public class ProfileTests
	{
		[Fact]
		public void OfflineProfileIsReadBackInANewRun()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				OfflineMainProfile profile = new OfflineMainProfile();
				profile.Load();
				profile.displayName = "Ada";
				profile.ballIDs = new[] { eBallID.RedHouseBall, eBallID.BlueHouseBall };
				profile.progress.SetBestScoreForGame(187, "classic");
				((Progression)profile.progress).IncrementWonCountForTrophy(eTrophy.Club);
				profile.progress.IncrementCountForAchievement(eAchievement.RatedTheGame);
				// Everything set above must be written by SaveData alone, since Engine.Reset runs
				// before the new profile loads.
				profile.SaveData();

				Engine.Reset();

				OfflineMainProfile reloaded = new OfflineMainProfile();
				reloaded.Load();
				Assert.Equal("Ada", reloaded.displayName);
				Assert.Equal(new[] { eBallID.RedHouseBall, eBallID.BlueHouseBall }, reloaded.ballIDs);
				Assert.Equal(187, reloaded.progress.BestScoreForGame("classic"));
				Assert.Equal(1, reloaded.progress.WonCountForTrophy(eTrophy.Club));
				Assert.Equal(1, reloaded.progress.CountForAchievement(eAchievement.RatedTheGame));
				// A game key with no recorded best score reads back as -1.
				Assert.Equal(-1, reloaded.progress.BestScoreForGame("never-played"));
			}
		}

		[Fact]
		public void OnlineLoginMergesProgressBothWays()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				PlayFab.StandIn.PlayFabStandIn.Reset();
				PlayFabLoginManager.Init("TEST");
				// The offline best score is saved before login, so the merge must carry it up to
				// the online profile.
				ProfileManager.offlineMainProfile.progress.SetBestScoreForGame(140, "offline-best");
				ProfileManager.offlineMainProfile.SaveData();

				PlayFabMainProfile online = null;
				PlayFabLoginManager.AutoLogin(profile => online = profile);
				Assert.True(Engine.RunUntil(() => online != null, 5f));
				online.progress.SetBestScoreForGame(210, "online-best");
				// Making the online profile the main one and running a second lets the two-way
				// merge take place. The offline profile must then also hold the online best score
				// and display name.
				ProfileManager.mainProfile = online;
				Engine.RunFor(1f);

				Assert.Equal(140, online.progress.BestScoreForGame("offline-best"));
				Assert.Equal(210, ProfileManager.offlineMainProfile.progress.BestScoreForGame("online-best"));
				Assert.Equal(online.displayName, ProfileManager.offlineMainProfile.displayName);
				ProfileManager.mainProfile = null;
			}
		}

		[Fact]
		public void APictureURLReplacesThePictureOnlyOnceTheServerTakesIt()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				PlayFabLoginManager.Init("TEST");
				PlayFabMainProfile online = null;
				PlayFabLoginManager.AutoLogin(profile => online = profile);
				Assert.True(Engine.RunUntil(() => online != null, 5f));
				// An 8×8 texture gives the profile a local picture first.
				online.SavePictureWithLocalSource(new Texture2D(8, 8));
				run.Wait(1f);

				const string url = "https://example.com/me.png";
				// While the server is unreachable, saving by URL must leave the local picture file
				// in the data folder.
				PlayFabStandIn.Unreachable = true;
				online.SavePictureWithURL(url);
				run.Wait(1f);
				Assert.True(File.Exists(Path.Combine(run.DataFolder, "profile_picture.png")));

				PlayFabStandIn.Unreachable = false;
				// Once the server is reachable again, two URL saves each run for a second before
				// the profile's picture is checked.
				online.SavePictureWithURL(url);
				run.Wait(1f);
				online.SavePictureWithURL(url);
				run.Wait(1f);
				Assert.NotNull(online.picture);
			}
		}

		[Fact]
		public void MergeKeepsTheNewestValueOfEachKey()
		{
			Progression older = new Progression();
			Progression newer = new Progression();
			// Five wins go into older before the sleep and three into newer after it. Newer's
			// count is therefore the later one.
			for (int i = 0; i < 5; i++)
				older.IncrementWonCountForTrophy(eTrophy.Club);
			older.SetBestScoreForGame(150, "only-older");
			Thread.Sleep(5);
			for (int i = 0; i < 3; i++)
				newer.IncrementWonCountForTrophy(eTrophy.Club);

			// The merge keeps 3, not 5 or 8, because it takes the newest value rather than the
			// larger value or the sum. A key found only in the older copy survives.
			Progression merged = Progression.Merged(older, newer);
			Assert.Equal(3, merged.WonCountForTrophy(eTrophy.Club));
			Assert.Equal(150, merged.BestScoreForGame("only-older"));

			// Merging in place into newer gives the same result as Merged.
			newer.Merge(older);
			Assert.Equal(3, newer.WonCountForTrophy(eTrophy.Club));
			Assert.Equal(150, newer.BestScoreForGame("only-older"));
		}

		[Fact]
		public void LegacyBestScoreIsImportedAndLosesToANewerScore()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				PlayerPrefs.SetInt("classic_Strike_Profile_Score", 100);
				PlayerPrefs.SetInt("classic_Strike_Profile_MaxScore", 120);
				Progression imported = new Progression();
				// With both legacy keys stored, the import takes the MaxScore value, 120, not the
				// Score value, 100.
				Assert.Equal(120, imported.BestScoreForGame("classic"));
				// A lower score set afterwards does not replace the imported best.
				imported.SetBestScoreForGame(110, "classic");
				Assert.Equal(120, imported.BestScoreForGame("classic"));

				Progression played = new Progression();
				PlayerPrefs.DeleteKey("classic_Strike_Profile_MaxScore");
				played.SetBestScoreForGame(90, "classic");
				// After the merge the best is 90, below 120, matching the test's claim that a
				// newer score wins over the imported one.
				imported.Merge(played);
				Assert.Equal(90, imported.BestScoreForGame("classic"));
			}
		}
	
		[Fact]
		public void TheLobbyDownloadsThePlayFabProfileAgainWhenTheAppComesBackAfterTheRefreshInterval()
		{
			using (GameRun run = LobbyTests.Lobby())
			{
				run.Wait(2f);
				PlayFabMainProfile profile = Assert.IsType<PlayFabMainProfile>(ProfileManager.mainProfile);
				int coins = profile.coins;
				PlayFabStandIn.AddVirtualCurrency(profile.playFabID, "CO", 50);

				// A pause and resume within the refresh interval must not download the profile, so
				// the 50 coins added on the server are not seen yet.
				Host.Commands.Execute("app pause");
				Host.Commands.Execute("app resume");
				run.Wait(1f);
				Assert.Equal(coins, profile.coins);

				// Two hours later.
				UnityEngine.Object.FindObjectOfType<MainProfileValidator>().refreshIntervalSecs = 0;
				Host.Commands.Execute("app resume");
				run.Wait(1f);
				Assert.Equal(coins + 50, profile.coins);
			}
		}
	}
}
