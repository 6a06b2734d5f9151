/*
 * Tracks items bought through PlayFab by item id. An id counts as owned if it is owned by default
 * or was purchased.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;

public class PlayFabInventory : Inventory
{
	List<ItemInstance> catalogueItems;
	HashSet<string> ownedItemIds;

	public PlayFabInventory(List<ItemInstance> items)
	{
		catalogueItems = new List<ItemInstance>();
		ownedItemIds = new HashSet<string>();
		AddPurchasedItems(items);
	}

	public void AddPurchasedItems(List<ItemInstance> items)
	{
		// A null list is ignored, and repeated ids collapse into one entry in the set.
		if(items == null) {
			return;
		}
		
		catalogueItems.AddRange(items);
		foreach(var item in items) {
			ownedItemIds.Add(item.ItemId);
		}
	}

	public bool ownsItemId(string id)
	{
		return DefaultInventory.isOwnedByDefault(id) || ownedItemIds.Contains(id);
	}
}
