using UnityEngine.UI;

/// <summary>
/// Shows the title, subtitle and description of the selected carousel item.
/// </summary>
public class CarouselTitle : StrikeUIController
{
	public Text titleLabel;
	public Text subTitleLabel;
	public Text descriptionLabel;

	public void ConfigureWithItem(iCarouselItem item)
	{
		titleLabel.text = item.Title;
		subTitleLabel.text = item.SubTitle;
		descriptionLabel.text = item.Description;
	}
}
