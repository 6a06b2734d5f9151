/*
 * Presents a game entry to the carousel through iCarouselItem: the ID and both panels come
 * straight from inspector fields, while all three text properties read from the single tournament
 * config.
 */
using Strike;
using UnityEngine;

public class GameCarouselItem : MonoBehaviour, iCarouselItem
{
	public eCarouselItemID itemID;
	public TournamentConfig singleTournamentConfig;
	public TournamentConfig versusTournamentConfig;

	public CarouselItemPanel selectPanel;
	public CarouselItemPanel primaryPanel;
	
	//
	// iCarouselItem
	//
	public eCarouselItemID ItemID
	{
		get
		{
			return itemID;
		}
	}
	
	/// <summary>
	/// Throws if singleTournamentConfig is unassigned, as do SubTitle and Description.
	/// </summary>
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
		get { return primaryPanel; }
	}
	
	public CarouselItemPanel SelectPanel
	{
		get { return selectPanel; }
	}
}
