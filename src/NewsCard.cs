using UnityEngine;
using UnityEngine.UI;
using Array = System.Array;
using CorruptedSmileStudio.Feeds;

/// <summary>
/// A news card is just a card that has a title, date and body.
/// </summary>
public class NewsCard : MonoBehaviour {
	private FeedItem currentItem;
	
	public Text titleLabel;
	public Text dateLabel;
	public Text bodyLabel;
	
	public void ConfigureWithFeedItem(FeedItem feedItem) {
		// Keeps the item shown; a title-only card resets it to null.
		currentItem = feedItem;
		
		titleLabel.text = currentItem.Title;
		// Formatted with the device culture's long date pattern.
		dateLabel.text	= currentItem.Date.ToLongDateString();
		bodyLabel.text	= currentItem.Message;
	}
	
	public void ConfigureWithTitle(string title) {
		currentItem = null;
		
		titleLabel.text = title;
		dateLabel.text	= string.Empty;
		bodyLabel.text	= string.Empty;
	}
}
