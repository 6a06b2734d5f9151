using UnityEngine;

/// <summary>
/// Hands the carousel the item's canvas group to fade.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CarouselItemUI : MonoBehaviour, iCarouselItemUI
{
	public CanvasGroup canvasGroup
	{
		get { return GetComponent<CanvasGroup>(); }
	}
}
