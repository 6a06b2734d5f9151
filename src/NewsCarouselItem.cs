/*
 * Shows the latest feed headline on a child NewsCard. If no feed checker is assigned it finds one
 * in the scene, and it subscribes to the checker's Loading and Updated events while enabled.
 * According to the checker's status it writes a loading message, the first item, a no-news message
 * or a connection message to the card. If the card is missing at enable, Update polls once a
 * second until it appears.
 */
using Strike;
using UnityEngine;
using QUAVITO.Feeds;

public class NewsCarouselItem : CarouselItem
{
	private float nextRefreshTime;
	
	public QUAVITO.Feeds.QUAVITOFeedChecker _feedChecker;
	private QUAVITO.Feeds.QUAVITOFeedChecker feedChecker	
	{
		get
		{
			if(_feedChecker == null)
			{
				_feedChecker = Object.FindObjectOfType<QUAVITO.Feeds.QUAVITOFeedChecker>();
			}
			return _feedChecker;
		}
	}

	private NewsCard _newsCard;
	
	private NewsCard newsCard
	{
		get
		{
			if (_newsCard == null)
			{
				_newsCard = GetComponentInChildren<NewsCard>(true);
				// Each lookup while the card is missing resets the poll time to now; when the
				// lookup fails, Update then pushes it one second ahead.
				nextRefreshTime = Time.time;
			}
			return _newsCard;
		}
	}

	private bool cardLoading = true;

	void OnEnable ()
	{
		// When the card is already found, Update skips all work and the card changes only through
		// feed events.
		cardLoading = (newsCard == null);
		
		if(feedChecker != null)
		{
			feedChecker.Loading += Feed_Loading;
			feedChecker.Updated += Feed_Updated;
		}
	}
	
	void OnDisable ()
	{
		if(feedChecker != null)
		{
			feedChecker.Loading -= Feed_Loading;
			feedChecker.Updated -= Feed_Updated;
		}
	}
	
	void Update ()
	{
		if (cardLoading == false)
		{
			return;
		}
		
		if (Time.time >= nextRefreshTime)
		{
			if (newsCard != null)
			{
				cardLoading = false;
				Configure();
			}
			else
			{
				nextRefreshTime = Time.time + 1.0f;
			}
		}
	}
	
	private void Configure()
	{
		// Wait until the NewsCard exists
		if (feedChecker == null)
		{
			return;
		}
		
		if (newsCard == null)
		{
			return;
		}
		
		// Any status not listed here leaves the card unchanged.
		switch (feedChecker.status)
		{
			case eFeedCheckerStatus.Loading:
				newsCard.ConfigureWithTitle("Loading...");
				break;
				
			case eFeedCheckerStatus.Ready:
				CorruptedSmileStudio.Feeds.BaseFeed feed = feedChecker.feed;
				// Only the first feed item is shown.
				if(feed.Items.Count > 0)
				{
					newsCard.ConfigureWithFeedItem(feed.Items[0]);
				}
				else
				{
					newsCard.ConfigureWithTitle("No News");
				}
				break;
				
			case eFeedCheckerStatus.Error:
				newsCard.ConfigureWithTitle("Check Internet Connection");
				break;
		}
	}

	private void Feed_Loading(object sender, System.EventArgs e)
	{
		Configure();
	}

	private void Feed_Updated(object sender, System.EventArgs e)
	{
		Configure();
	}
}
