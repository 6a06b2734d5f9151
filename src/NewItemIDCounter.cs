/*
 * Decides which carousel items, across all carousels of the tagged CarouselNavController, get a
 * new badge. Viewed item IDs persist to a text file that is loaded at Awake and saved at
 * OnDestroy. RefreshNewIDs takes every unlocked item with a known ID, drops viewed and excluded
 * IDs, then adds back any IDs forced new through AddNewItemID. ItemSelected marks an item viewed
 * and clears both its forced entry and its current badge.
 */
using Strike;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class NewItemIDCounter : MonoBehaviour
{
	// Set of all items that have been viewed
	private HashSet<eCarouselItemID> viewedIDs = new HashSet<eCarouselItemID>();

	// List of items that are new - those not in the viewedIDs
	private HashSet<eCarouselItemID> forceNewIDs = new HashSet<eCarouselItemID>();
	/// <summary>
	/// Current badge set: rebuilt by RefreshNewIDs and edited in place by AddNewItemID and
	/// ItemSelected between rebuilds.
	/// </summary>
	private HashSet<eCarouselItemID> newIDs = new HashSet<eCarouselItemID>();
	
	private CarouselNavController navController;

	// Item IDs that are excluded from the new badge count
	private readonly HashSet<eCarouselItemID> excludedItemIDs = new HashSet<eCarouselItemID>()
	{
		eCarouselItemID.UNKNOWN,
		eCarouselItemID.Games,
		eCarouselItemID.Restore,
		eCarouselItemID.HelpEmail,
		eCarouselItemID.HowToPlay,
		eCarouselItemID.RemoveAdverts,
		eCarouselItemID.ClassicTenPinSingle,
		eCarouselItemID.ClassicTenPinTaster,
		eCarouselItemID.ClassicTenPinSeries,
		eCarouselItemID.OnlineVersus,
		eCarouselItemID.MiniGameTaster,
		eCarouselItemID.MiniGameSpares,
		eCarouselItemID.MiniGameSplits,
		eCarouselItemID.MiniGameKingPin,
		eCarouselItemID.MiniGameMegaLane,
		eCarouselItemID.StandardLocation,
		eCarouselItemID.MiniGamesLocation,
		eCarouselItemID.MegaLaneLocation
	};
	
	private void Awake()
	{
		// Needs an object tagged CarouselController in the scene at Awake; without one this line
		// throws.
		navController = GameObject.FindGameObjectWithTag("CarouselController").GetComponent<CarouselNavController>();
		Restore();
	}

	private void OnDestroy()
	{
		Serialise();
	}

	private string SerialisationFilePath
	{
		get
		{
			return Application.persistentDataPath + "/viewed_items.carouselItemIDs";
		}
	}
	
	private void Serialise()
	{
		if (newIDs == null)
		{
			return;
		}

		// Writes viewedIDs one integer per line; File.Create replaces the previous file.
		FileStream stream = File.Create(SerialisationFilePath);
		if (stream != null)
		{
			List<eCarouselItemID> idList = new List<eCarouselItemID>(viewedIDs);
			
			StreamWriter writer = new StreamWriter(stream);
			foreach (eCarouselItemID itemID in idList)
			{
				writer.WriteLine(((int)itemID).ToString(CultureInfo.InvariantCulture));
			}
			writer.Close();
		}
	}
	
	private void Restore()
	{
		if (!File.Exists(SerialisationFilePath))
		{
			return;
		}
		FileStream stream = File.Open(SerialisationFilePath, FileMode.Open);
		if (stream != null)
		{
			StreamReader reader = new StreamReader(stream);
			List<eCarouselItemID> idList = null;
			
			try
			{
				idList = new List<eCarouselItemID>();
				string line;
				// Any unparsable line discards the whole file's contents and keeps the current
				// set.
				while ((line = reader.ReadLine()) != null)
				{
					idList.Add((eCarouselItemID)int.Parse(line, CultureInfo.InvariantCulture));
				}
			}
			catch (System.Exception)
			{
				idList = null;
				Debug.LogError("Failed to load cached viewed Carousel Item IDs from" + SerialisationFilePath);
			}
			
			reader.Close();
			
			if (idList != null)
			{
				viewedIDs.Clear();
				viewedIDs.UnionWith(idList);
			}
		}
	}

	private HashSet<eCarouselItemID> CalcActiveUnlockedIDs()
	{
		HashSet<eCarouselItemID> activeItems = new HashSet<eCarouselItemID>();

		foreach (Carousel carousel in navController.carousels)
		{
			foreach (GameObject obj in carousel.Children)
			{
				iCarouselItem carouselItem = obj.GetComponent<iCarouselItem>();
				// Entries reporting UNKNOWN, such as the shop and pack items, are never tracked.
				if (carouselItem == null || carouselItem.ItemID == eCarouselItemID.UNKNOWN)
				{
					continue;
				}

				iIconLockDelegate lockDelegate = obj.GetComponent<iIconLockDelegate>();
				// Locked items are left out, so an item can only turn new once unlocked; e.g. a
				// location qualifies after the player reaches its star count.
				if (lockDelegate != null && lockDelegate.IsItemLocked())
				{
					continue;
				}
				
				activeItems.Add(carouselItem.ItemID);
			}
		}

		return activeItems;
	}

	public void RefreshNewIDs()
	{
		newIDs.Clear();

		// Forced IDs are added last, so they show even if already viewed or excluded; e.g. an
		// excluded ID passed to AddNewItemID keeps its badge until it is selected.
		newIDs.UnionWith(CalcActiveUnlockedIDs());
		newIDs.ExceptWith(viewedIDs);
		newIDs.ExceptWith(excludedItemIDs);
		newIDs.UnionWith(forceNewIDs);
	}
	
	public bool IsNewItemID(eCarouselItemID itemID)
	{
		return newIDs.Contains(itemID);
	}

	public void AddNewItemID(eCarouselItemID itemID)
	{
		forceNewIDs.Add(itemID);
		// Also added to newIDs directly so the badge shows before the next refresh.
		newIDs.Add(itemID);
	}
	
	public void ItemSelected(eCarouselItemID itemID)
	{
		viewedIDs.Add(itemID);

		// Clearing the forced entry stops the next refresh from restoring the badge.
		if (forceNewIDs.Contains(itemID))
		{
			forceNewIDs.Remove(itemID);
		}

		if (newIDs.Contains(itemID))
		{
			newIDs.Remove(itemID);
		}
	}
}
