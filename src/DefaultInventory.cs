/*
 * Answers item ownership from a static set of default item ids, which is built once when the class
 * is first used.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefaultInventory : Inventory
{
	static HashSet<string> ownedByDefaultItemIds = GetOwnedByDefaultItems();
	private static HashSet<string> GetOwnedByDefaultItems()
	{
		return new HashSet<string>();
	}
	
	public static bool isOwnedByDefault(string id)
	{
		return ownedByDefaultItemIds.Contains(id);
	}

	#region Inventory implementation

	public bool ownsItemId(string id)
	{
		return isOwnedByDefault(id);
	}

	#endregion
}
