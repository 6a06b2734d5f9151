/*
 * Buys and lists items from the DartComponents PlayFab catalogue, paid in the main profile's
 * virtual currency.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class PlayFabPurchasable : Purchasable
{
	public PlayFabPurchasable(string identifier, int price)
	{
		Identifier = identifier;
		Price = price;
	}

	public override void Purchase(Action success, Action failure)
	{
		var request = new PurchaseItemRequest {
			CatalogVersion = "DartComponents",
			VirtualCurrency = PlayFabMainProfile.currencyCode,
			ItemId = Identifier,
			Price = Price
		};
		PlayFabClientAPI.PurchaseItem(request, result => {
			PlayFabMainProfile playFabProfile = ProfileManager.mainProfile as PlayFabMainProfile;
			if (playFabProfile != null) {
				// The price is deducted locally at once, then RefreshBalance runs. Purchased items
				// reach the inventory only when it is a PlayFabInventory.
				playFabProfile.coins -= Price;
				playFabProfile.RefreshBalance();
				if(playFabProfile.inventory is PlayFabInventory playFabInventory) {
					playFabInventory.AddPurchasedItems(result.Items);
				}
			}

			// Both callbacks are optional, and a null one is skipped.
			if(success != null)
			{
				success();
			}
		}, error =>
		{
			if(failure != null)
			{
				failure();
			}
		});
	}

	public static void DownloadCatalogue(Action<List<CatalogItem>> success, Action<string> failure)
	{
		var request = new GetCatalogItemsRequest { CatalogVersion = "DartComponents" };
		// Success receives the catalogue list; failure receives only PlayFab's error message.
		PlayFabClientAPI.GetCatalogItems(request, result => {
			if(success != null)
			{
				success(result.Catalog);
			}
		}, error => {
			if(failure != null)
			{
				failure(error.ErrorMessage);
			}
		});
	}
}
