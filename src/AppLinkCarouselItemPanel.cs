using UnityEngine;
using UnityEngine.UI;
using QUAVITO.Data;


/// <summary>
/// A concretized version of the carousel item controller to handle app link types item.  This is for partner
/// game titles.  The carousel item is always displayed in a locked state and no rich data is loaded there is
/// just a button that launches the game via an app link.  If the game is actually installed the button itself
/// reads 'Launch' otherwise it reads 'Download' (since, the user will need to go to the AppStore).
/// </summary>
public class AppLinkCarouselItemPanel : CarouselItemPanel 
{
	public Text buttonLabel;

	private AppLinkCarouselItem appLinkItem;

	public override void ConfigureWithItem(iCarouselItem item)
	{
		base.ConfigureWithItem(item);

		// Assumes the item is an AppLinkCarouselItem; any other type gives null and fails on the
		// next line.
		appLinkItem = item as AppLinkCarouselItem;

		if (QUAVITO.AppLauncher.IsAppInstalled(appLinkItem.BundleID()))
		{
			buttonLabel.text = "Launch";
		}
        else
        {
			buttonLabel.text = "Download";
		}
	}

	public void LaunchAppButtonPushed()
	{
		// Installation is checked again on press, since the app may have been installed or removed
		// after setup.
		if (QUAVITO.AppLauncher.IsAppInstalled(appLinkItem.BundleID()))
		{
			StartCoroutine(CarouselItemPanel.LaunchAppAfterDelay(appLinkItem.BundleID()));
		}
	    else
	    {
		    // When the app is not installed, the app link is opened so the user can download it.
		    StartCoroutine(CarouselItemPanel.LaunchURLAfterDelay(appLinkItem.AppLink()));
		}
	}
}
