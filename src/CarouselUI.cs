using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The navigation buttons of the carousel in focus: previous, next and back out of a folder (also the Android back
/// button). Selected for controller input, it takes the TV remote: a swipe left or right moves to the previous or next
/// item, select presses the shown item's button, menu backs out of a folder.
/// </summary>
public class CarouselUI : MonoBehaviour, IMoveHandler, ISubmitHandler, ITVMenuHandler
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

	public void OnMove(AxisEventData eventData)
	{
		if (eventData.moveDir == MoveDirection.Left)
		{
			PrevButtonPushed();
		}
		else if (eventData.moveDir == MoveDirection.Right)
		{
			NextButtonPushed();
		}
	}

	public void OnSubmit(BaseEventData eventData)
	{
		// The shown panel is the item's select panel if it has one, as the carousel controller shows it.
		iCarouselItem item = navController.SelectedItem;
		CarouselItemPanel panel = item == null ? null : (item.SelectPanel != null ? item.SelectPanel : item.Panel);
		if (panel != null)
		{
			ExecuteEvents.Execute(panel.defaultButton, eventData, ExecuteEvents.submitHandler);
		}
	}

	public void OnTVMenu(BaseEventData eventData)
	{
		BackButtonPushed();
	}
}
