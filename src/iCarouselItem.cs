/// <summary>
/// An entry of a carousel: its id, the texts the carousel title shows, and the panels shown for it.
/// </summary>
public interface iCarouselItem
{
	Strike.eCarouselItemID ItemID { get; }
	string Title { get; }
	string SubTitle { get; }
	string Description { get; }
	CarouselItemPanel Panel { get; }
	CarouselItemPanel SelectPanel { get; }
}
