using System.Collections;
using UnityEngine;

/// <summary>
/// A panel that shows a carousel item's details.
/// </summary>
public class CarouselItemPanel : StrikeUIController
{
	public virtual void ConfigureWithItem(iCarouselItem item)
	{
	}

	/// <summary>
	/// The short delay lets the button's press feedback play before the app leaves focus.
	/// </summary>
	public static IEnumerator LaunchURLAfterDelay(string url)
	{
		yield return new WaitForSeconds(0.3f);

		Application.OpenURL(url);
	}

	public static IEnumerator LaunchEmailAfterDelay(string emailAddress)
	{
		yield return new WaitForSeconds(0.3f);

		iMainProfile profile = ProfileManager.mainProfile;
		QUAVITO.EmailComposer.ComposeHelpEmail(profile != null ? profile.membershipId : null, emailAddress);
	}

	public static IEnumerator LaunchAppAfterDelay(string bundleID)
	{
		yield return new WaitForSeconds(0.3f);

		QUAVITO.AppLauncher.LaunchApp(bundleID);
	}
}
