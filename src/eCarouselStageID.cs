/// <summary>
/// The carousels of the lobby; each value is the index of its carousel in CarouselNavController.carousels.
/// </summary>
public enum eCarouselStageID
{
	Main = 0,
	TVDemo,
	Games,
	Locations,
	Balls,
	Trophies,
	Unknown
}
