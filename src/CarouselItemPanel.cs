using System.Collections;
using UnityEngine;

/// <summary>
/// A panel that shows a carousel item's details.
/// </summary>
public class CarouselItemPanel : MonoBehaviour
{
	/// <summary>
	/// The short delay lets the button's press feedback play before the app leaves focus.
	/// </summary>
	public static IEnumerator LaunchURLAfterDelay(string url)
	{
		yield return new WaitForSeconds(0.3f);

		Application.OpenURL(url);
	}
}
