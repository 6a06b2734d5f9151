using UnityEngine;

/// <summary>
/// The navigation buttons of the carousel in focus: previous, next and back out of a folder (also the Android back
/// button).
/// </summary>
public class CarouselUI : MonoBehaviour
{
	public CarouselNavController navController;
	public GameObject backButton;

	private Carousel carousel;

	public void Configure(Carousel carousel)
	{
		this.carousel = carousel;
		backButton.SetActive(navController.NavStack.Count > 1);
	}

	private void Update()
	{
		if (Input.GetButtonUp("Android Back"))
		{
			BackButtonPushed();
		}
	}

	public void PrevButtonPushed()
	{
		carousel.SelectPrevChildAnimated();
	}

	public void NextButtonPushed()
	{
		carousel.SelectNextChildAnimated();
	}

	public void BackButtonPushed()
	{
		navController.NavStack.Pop();
	}
}
