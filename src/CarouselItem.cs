/*
 * A carousel entry filled in the inspector, exposing its ID, texts and panel as read-only
 * properties and able to toggle a tagged new-badge object.
 */
using UnityEngine;

public class CarouselItem : MonoBehaviour, iCarouselItem {
	public Strike.eCarouselItemID itemID;
	public string title;
	public string subTitle;
	public string description;

	public CarouselItemPanel panel;


	public Strike.eCarouselItemID ItemID {
		get {
			return itemID;
		}
	}

	public string Title {
		get {
			return title;
		}
	}

	public string SubTitle {
		get {
			return subTitle;
		}
	}

	public string Description {
		get {
			return description;
		}
	}

	public CarouselItemPanel Panel {
		get {
			return panel;
		}
	}

	/// <summary>
	/// Always null for this item type.
	/// </summary>
	public CarouselItemPanel SelectPanel {
		get {
			return null;
		}
	}


	public void ShowNewBadge (bool show) {
		// Searches all descendants for the tag, not only the immediate children.
		var newUI = this.gameObject.FindChildWithTag("NewBadge", true);
		// A missing badge object is ignored.
		if (newUI != null) {
			newUI.SetActive(show);
		}
	}
}
