using System;
using System.IO;
using PlayFab.StandIn;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	public class CoinsTests
	{
		/// <summary>The app closed and started again on the same device, up to the lobby, where it logs in; then the time
		/// for the coins validator's queue, and the balance the service holds.</summary>
		static int BalanceAfterRestartToTheLobby(GameRun run)
		{
			Assert.Empty(Engine.Exceptions);
			run.Restart("LoadingApp");
			run.Wait(2f);
			run.Tap("StartButton");
			run.Wait(2f);
			Assert.Equal("Mobile_Carousel", run.ActiveScene);
			PlayFabMainProfile online = Assert.IsType<PlayFabMainProfile>(ProfileManager.mainProfile);
			run.Wait(5f);
			online.RefreshBalance();
			run.Wait(0.5f);
			return online.coins;
		}

		[Fact]
		public void CoinsEarnedOfflineArePaidOnceAfterTheGameIsRestartedAndLogsIn()
		{
			string store = Path.Combine(Path.GetTempPath(), "strike-playfab-" + Guid.NewGuid().ToString("N") + ".json");
			Environment.SetEnvironmentVariable("STRIKE_PLAYFAB_STORE", store);
			try
			{
				using (GameRun run = new GameRun("LoadingApp"))
				{
					PlayFabStandIn.Unreachable = true;
					run.Wait(2f);
					run.Tap("StartButton");
					run.Wait(2f);
					Assert.IsType<OfflineMainProfile>(ProfileManager.mainProfile);
					PlayFabCoinsValidator.ValidateRewardedVideoCoins(PlayFabMainProfile.currencyCode, 25);
					PlayFabCoinsValidator.ValidateOfferWallCoins(PlayFabMainProfile.currencyCode, 10);
					run.Wait(3f);

					Assert.Equal(35, BalanceAfterRestartToTheLobby(run));
					Assert.Equal(35, BalanceAfterRestartToTheLobby(run));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("STRIKE_PLAYFAB_STORE", null);
				File.Delete(store);
			}
		}
	}
}
