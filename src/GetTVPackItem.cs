/*
 * Carousel entry for the pack named by productID: its text comes from the single tournament
 * config, it reports the UNKNOWN item ID and no select panel, and it shows only its one
 * inspector-assigned panel.
 */
using Strike;
using UnityEngine;

public class GetTVPackItem : MonoBehaviour, iCarouselItem
{
	public TournamentConfig singleTournamentConfig;
	public CarouselItemPanel panel;
	
	public string productID = "com.telnolix.strike.gamepack.tv_games001";


	//
	// iCarouselItem
	//
	public eCarouselItemID ItemID
	{
		get
		{
			// UNKNOWN keeps this entry out of NewItemIDCounter's new-item tracking, which skips
			// that ID.
			return eCarouselItemID.UNKNOWN;
		}
	}
	
	public string Title
	{
		get
		{
			return singleTournamentConfig.title;
		}
	}
	
	public string SubTitle
	{
		get
		{
			return singleTournamentConfig.subTitle;
		}
	}
	
	public string Description
	{
		get
		{
			return singleTournamentConfig.description;
		}
	}
	
	public CarouselItemPanel Panel
	{
		get { return panel; }
	}
	
	public CarouselItemPanel SelectPanel
	{
		get { return null; }
	}
}
