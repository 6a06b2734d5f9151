using UnityEngine;

/// <summary>
/// Ball entry; selecting it marks the ball as seen.
/// </summary>
public class BallCarouselItem : CarouselItem
{
	public Strike.BallConfig ballConfig;

	private void OnSelect()
	{
		GetComponentInParent<NewBallIDCounter>().ItemSelected(ballConfig.ballID);
	}
}
