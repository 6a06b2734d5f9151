/// <summary>
/// One carousel of the navigation stack and its selected item, kept while the lobby is not loaded.
/// </summary>
public class NavStackCarouselState
{
	public eCarouselStageID stageID;
	public int childIndex;
}
