/*
 * Carousel entry for a location that also acts as its own lock delegate. Text comes from
 * locationConfig. The item counts as locked while the main profile's total rank stars are below
 * the config's requirement, which picks the locked panel and feeds IconLockConfigurator.
 */
using Strike;
using UnityEngine;

public class LocationCarouselItem : MonoBehaviour, iCarouselItem, iIconLockDelegate
{
	public eCarouselItemID itemID;
	public LocationConfig locationConfig;

	public GameObject iconRootObject;		// This is the parent object for the icon, used when silhouetting it
	public GameObject locationObject;
	public GameObject lockedStarsObject;

	public CarouselItemPanel panel;
	public CarouselItemPanel lockedPanel;
	
	//
	// iCarouselItem
	//
	public eCarouselItemID ItemID
	{
		get
		{
			return itemID;
		}
	}
	
	public string Title
	{
		get
		{
			return locationConfig.title;
		}
	}
	
	public string SubTitle
	{
		get
		{
			return locationConfig.subTitle;
		}
	}
	
	public string Description
	{
		get
		{
			return locationConfig.description;
		}
	}
	
	public CarouselItemPanel Panel
	{
		get
		{
			// Chosen on each read, so a rank change switches panels without rebuilding the item.
			return IsItemLocked() ? lockedPanel : panel;
		}
	}
	
	public CarouselItemPanel SelectPanel
	{
		get { return null; }
	}

	//
	// iIconLockDelegate
	//
	public GameObject IconRootObject
	{
		get { return iconRootObject; }
	}
	
	public GameObject LockedStarsObject
	{
		get { return lockedStarsObject; }
	}
	
	public string LockedDescription
	{
		get
		{
			return string.Format("You need a {0} Star Ranking to play", locationConfig.rankStarsRequired);
		}
	}

	public bool IsItemLocked()
	{
		iMainProfile profile = ProfileManager.mainProfile;
		if (profile != null)
		{
			int starCount = profile.rank.TotalStars();
			// e.g. 12 stars against a requirement of 15 is locked; exactly 15 unlocks.
			return (starCount < locationConfig.rankStarsRequired);
		}
		
		// With no main profile loaded the location is treated as locked.
		return true;
	}
}
