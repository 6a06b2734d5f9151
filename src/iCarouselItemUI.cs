using UnityEngine;

/// <summary>
/// The part of a carousel item that the carousel fades by its distance from the centre.
/// </summary>
public interface iCarouselItemUI
{
	CanvasGroup canvasGroup { get; }
}
