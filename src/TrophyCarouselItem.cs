/*
 * Carousel entry for a trophy that also acts as its own lock delegate. The item stays locked until
 * the main profile has won that trophy at least once, which selects the locked or stats panel and
 * drives the silhouette in IconLockConfigurator. The description shows the win count.
 */
using Strike;
using UnityEngine;

public class TrophyCarouselItem : MonoBehaviour, iCarouselItem, iIconLockDelegate
{
	public eCarouselItemID itemID;
	public TrophyConfig trophyConfig;
	
	public GameObject iconRootObject;		// This is the parent object for the icon, used when silhouetting it
	
	public CarouselItemPanel lockedPanel;
	public CarouselItemPanel tournamentStatsPanel;
	public CarouselItemPanel achievementStatsPanel;
	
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
			return trophyConfig.title;
		}
	}

	public string SubTitle
	{
		get
		{
			return "Tournament";
		}
	}
	
	public string Description
	{
		get
		{
			iMainProfile profile = ProfileManager.mainProfile;
			if (profile != null)
			{
				int wonCount = profile.progress.WonCountForTrophy(trophyConfig.trophy);
				// e.g. three wins gives "x 3"; with no profile the description is empty.
				return string.Format("x {0}", wonCount);
			}
			
			return string.Empty;
		}
	}
	
	public CarouselItemPanel Panel
	{
		get
		{
			if (IsItemLocked())
			{
				return lockedPanel;
			}

			return tournamentStatsPanel;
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
		// With no stars object, IconLockConfigurator only silhouettes the icon.
		get { return null; }
	}
	
	public string LockedDescription
	{
		get
		{
			return trophyConfig.lockedDescription;
		}
	}

	public bool IsItemLocked()
	{
		iMainProfile profile = ProfileManager.mainProfile;
		if (profile != null)
		{
			return (profile.progress.WonCountForTrophy(trophyConfig.trophy) == 0);
		}
		
		// With no main profile loaded the trophy counts as locked.
		return true;
	}
}
