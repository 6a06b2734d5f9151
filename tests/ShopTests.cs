using System.Collections.Generic;
using System.Linq;
using PlayFab.StandIn;
using UnityEngine;
using UnityEngine.Purchasing.StandIn;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		/// <summary>The lobby's Pro Shop item, four along from Games, opens the shop.</summary>
		static GameRun ProShop()
		{
			// The returned run is not disposed here, so each caller must wrap it in a using block.
			GameRun run = new GameRun("LoadingApp");
			run.Wait(2f);
			run.Tap("StartButton");
			run.Wait(2f);
			for (int i = 0; i < 4; i++)
			{
				run.Tap("NextButton");
				run.Wait(1f);
			}
			run.Tap("ProShopButton");
			run.Wait(2f);
			Assert.Equal("Mobile_ProShop", run.ActiveScene);
			return run;
		}

		static bool IsActive(string name)
		{
			return GameObject.Find(name) != null;
		}

		[Fact]
		public void APurchaseThatEndsUnpaidOwnsNothingAndBackReturnsToTheLobby()
		{
			StandInStore.Clear();
			using (GameRun run = ProShop())
			{
				// The shop shows eleven items, and nothing is sold out while the store is empty.
				Assert.Equal(11, Object.FindObjectsOfType<ProShopItem>().Length);
				Assert.False(IsActive("SoldOut"));
				Assert.Equal("$0.99", GameObject.Find("RemoveAdvertsPriceLabel").GetComponent<Text>().text);

				run.Tap("RemoveAdvertsPurchaseButton");
				run.Wait(1f);
				// Nothing is set as purchased in the store, so the purchase ends declined and must
				// leave the button showing and the product not owned.
				Assert.Contains("InAppPurchaseManager: purchase of " + ProductIDs.RemoveAds + " failed: PaymentDeclined", Engine.Output);
				Assert.False(InAppPurchaseManager.Instance.IsProductPurchased(ProductIDs.RemoveAds));
				Assert.False(IsActive("RemoveAdvertsSold"));
				Assert.True(IsActive("RemoveAdvertsPurchaseButton"));

				// A restore with nothing bought must not mark the item as sold.
				run.Tap("RestoreButton");
				run.Wait(1f);
				Assert.False(IsActive("RemoveAdvertsSold"));

				run.Tap("BackButton");
				run.Wait(2f);
				Assert.Equal("Mobile_Carousel", run.ActiveScene);
				// Backing out goes to the lobby, which is still showing the Pro Shop item.
				Assert.Equal("Pro Shop", GameObject.Find("TitleLabel").GetComponent<Text>().text);
			}
		}

		[Fact]
		public void BoughtPacksShowSoldAndAnOldPackRemovesAdverts()
		{
			StandInStore.Clear();
			// The old casino pack alone must make the advert removal show as sold as well.
			StandInStore.SetPurchased(ProductIDs.Casino_OldBallPack);
			try
			{
				using (GameRun run = ProShop())
				{
					Assert.True(IsActive("RemoveAdvertsSold"));
					Assert.True(IsActive("SoldLabel"));
					Assert.True(IsActive("CasinoBallPackSold"));
					Assert.False(IsActive("PetsBallPackSold"));

					// Marked as purchased in the store before the tap, so this purchase completes.
					// The two Next taps move along to the pets item before its button is pressed.
					StandInStore.SetPurchased(ProductIDs.Pets_BallPack);
					run.Tap("NextButton");
					run.Wait(1f);
					run.Tap("NextButton");
					run.Wait(1f);
					run.Tap("PetsBallPackPurchaseButton");
					run.Wait(1f);
					Assert.Contains("InAppPurchaseManager: purchased " + ProductIDs.Pets_BallPack, Engine.Output);
					Assert.True(IsActive("PetsBallPackSold"));
					Assert.True(IsActive("SoldLabel"));
					Assert.False(IsActive("PetsBallPackPurchaseButton"));

					// The hardware back button leaves the shop just as the on-screen back button
					// does.
					Input.SimulateButton("Android Back");
					run.Wait(2f);
					Assert.Equal("Mobile_Carousel", run.ActiveScene);
				}
			}
			finally
			{
				StandInStore.Clear();
			}
		}

		[Fact]
		public void ACoinPurchaseTakesThePriceAndIsRefusedWithTooFewCoins()
		{
			using (GameRun run = new GameRun("Mobile_Title"))
			{
				// Login reports its profile through a callback, so the test polls for up to five
				// seconds until the profile arrives.
				PlayFabLoginManager.Init("TEST");
				PlayFabMainProfile online = null;
				PlayFabLoginManager.AutoLogin(profile => online = profile);
				Assert.True(Engine.RunUntil(() => online != null, 5f));
				ProfileManager.mainProfile = online;
				PlayFabStandIn.AddCatalogItem("DartComponents", "gold_ball", "Gold Ball", PlayFabMainProfile.currencyCode, 60);
				PlayFabStandIn.AddVirtualCurrency(online.playFabID, PlayFabMainProfile.currencyCode, 100);
				// The balance is only read when refreshed, so the coins show 100 only after the
				// refresh and the wait.
				online.RefreshBalance();
				run.Wait(0.5f);
				Assert.Equal(100, online.coins);

				List<string> catalogue = null;
				PlayFabPurchasable.DownloadCatalogue(items => catalogue = items.Select(i => i.ItemId).ToList(), null);
				run.Wait(0.5f);
				Assert.Equal(new[] { "gold_ball" }, catalogue);

				string outcome = null;
				// 100 coins less a price of 60 leaves 40, and the item is added to the inventory.
				new PlayFabPurchasable("gold_ball", 60).Purchase(() => outcome = "bought", () => outcome = "refused");
				run.Wait(0.5f);
				Assert.Equal("bought", outcome);
				Assert.Equal(40, online.coins);
				Assert.True(((PlayFabInventory)online.inventory).ownsItemId("gold_ball"));

				outcome = null;
				// 40 coins are too few for a price of 60, so the refusal callback runs and a fresh
				// balance read still shows 40.
				new PlayFabPurchasable("gold_ball", 60).Purchase(() => outcome = "bought", () => outcome = "refused");
				run.Wait(0.5f);
				Assert.Equal("refused", outcome);
				online.RefreshBalance();
				run.Wait(0.5f);
				Assert.Equal(40, online.coins);
				ProfileManager.mainProfile = null;
			}
		}
	}
}
