/*
 * Drives navigation between the carousels in the array through a CarouselStack, whose top carousel
 * has focus while lower ones form a back path. A stage ID maps to an array slot by casting to int,
 * and IDOfCarousel and the Find methods count IDs up from Main, one per slot. Focus callbacks
 * subscribe only the focused carousel's delegates and keep SelectedItem in step with it. Awake
 * creates the stack and Start wires it and builds it, so SetInitialNavStackState must be called
 * before Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CarouselNavController : MonoBehaviour {
	public Action<Carousel> ConfigureCarouselItemsVisibility;
	public Action<Carousel> CarouselWillGainFocus;
	public Action<Carousel> CarouselGainedFocus;
	public Action<Carousel, iCarouselItem> SelectedItemChanged;

	public Carousel[] carousels;

	private CarouselStack navStack;
	public CarouselStack NavStack {
		get {
			return navStack;
		}
	}

	/// <summary>
	/// Holds the focused carousel's settled item, or null while that carousel scrolls and between
	/// focus changes.
	/// </summary>
	private iCarouselItem selectedItem = null;
	public iCarouselItem SelectedItem {
		get {
			return selectedItem;
		}
	}


	/// <summary>
	/// Set by SetInitialNavStackState and consumed once by InitNavStack.
	/// </summary>
	private Stack<NavStackCarouselState> initialNavStackState;


	void Awake() {
		navStack = new CarouselStack();
	}

	void Start () {
		navStack.carouselWillGainFocus = OnCarouselWillGainFocus;
		navStack.carouselGainedFocus = OnCarouselGainedFocus;
		navStack.carouselLostFocus = OnCarouselLostFocus;

		InitNavStack();
	}

	void InitNavStack() {
		//briefly activate each carousel, then hide it
		foreach(var carousel in carousels) {
			carousel.gameObject.SetActive(true);
			carousel.gameObject.SetActive(false);
		}

		var newStack = new List<Carousel>();
		// A saved stack is enumerated from its top, where CalcNavStackState puts the bottom
		// carousel, so the list comes out bottom first. Each carousel's selection is restored
		// before it joins the stack.
		if (initialNavStackState != null  &&  initialNavStackState.Count > 0) {
			foreach (var navState in initialNavStackState) {
				var carousel = carousels[(int)navState.stageID];
				carousel.SelectChild(navState.childIndex, false);
				newStack.Add(carousel);
			}
		} else {
			// Without saved state, the first carousel in the array is the only entry.
			newStack.Add(carousels[0]);
		}

		NavStack.SetStack(newStack.ToArray());

		initialNavStackState = null;
	}

	public void SetInitialNavStackState (Stack<NavStackCarouselState> state) {
		initialNavStackState = state;
	}

	/// <summary>
	/// NavStack.Carousels lists the top first, so pushing each entry puts the bottom carousel on
	/// top of the result. A stack of A under B gives a result enumerated A then B, which
	/// InitNavStack turns back into A under B.
	/// </summary>
	public Stack<NavStackCarouselState> CalcNavStackState () {
		var result = new Stack<NavStackCarouselState>();

		foreach (var carousel in NavStack.Carousels) {
			NavStackCarouselState navState;
			navState = new NavStackCarouselState();
			navState.stageID = IDOfCarousel(carousel);
			navState.childIndex = carousel.SelectedChildIndex;

			result.Push(navState);
		}

		return result;
	}


	/// <summary>
	/// A target not on top is popped back to if it is already on the stack and pushed otherwise,
	/// then jumps to itemIndex without animation. A target already on top animates to itemIndex. An
	/// itemIndex of -1 keeps the current selection.
	/// </summary>
	public void NavigateToCarousel (eCarouselStageID newCarouselID, int itemIndex = -1) {
		var carousel = carousels[(int)newCarouselID];

		if (NavStack.TopCarousel != carousel) {
			if (NavStack.ContainsCarousel(carousel)) {
				NavStack.PopToCarousel(carousel);
			} else {
				NavStack.Push(carousel);
			}

			if (itemIndex != -1) {
				NavStack.TopCarousel.SelectChild(itemIndex, animated: false);
			}
		} else if (itemIndex != -1) {
			NavStack.TopCarousel.SelectChild(itemIndex, animated: true);
		}
	}

	/// <summary>
	/// Replaces the whole stack with this one carousel, leaving no back path.
	/// </summary>
	public void ShowCarouselAsRoot (eCarouselStageID newCarouselID, int itemIndex = -1) {
		var carousel = carousels[(int)newCarouselID];
		NavStack.SetStack(new Carousel[] { carousel });

		if (itemIndex != -1) {
			NavStack.TopCarousel.SelectChild(itemIndex, animated: false);
		}
	}


	/// <summary>
	/// Returns Unknown when the carousel is not in the array.
	/// </summary>
	public eCarouselStageID IDOfCarousel(Carousel targetCarousel) {
		eCarouselStageID result = eCarouselStageID.Main;

		foreach(var carousel in carousels) {
			if (targetCarousel == carousel) {
				return result;
			}

			result = (eCarouselStageID)((int)result + 1);
		}

		return eCarouselStageID.Unknown;
	}

	public eCarouselStageID TopCarouselID {
		get {
			if (NavStack.TopCarousel != null) {
				return IDOfCarousel(NavStack.TopCarousel);
			} else {
				return eCarouselStageID.Unknown;
			}
		}
	}

	/// <summary>
	/// Replays lost, will-gain and gained focus directly for the top carousel. This re-runs
	/// visibility setup, leaves its delegates subscribed once, and clears then restores
	/// SelectedItem, so deselect, select and SelectedItemChanged fire again when an item was
	/// selected.
	/// </summary>
	public void RefreshTopCarousel () {
		var top = NavStack.TopCarousel;
		if (top != null) {
			OnCarouselLostFocus(NavStack, top);
			OnCarouselWillGainFocus(NavStack, top);
			OnCarouselGainedFocus(NavStack, top);
		}
	}


	void OnConfigureCarouselItemsVisibility(Carousel carousel) {
		if (ConfigureCarouselItemsVisibility != null) {
			ConfigureCarouselItemsVisibility(carousel);
		}
	}

	void OnCarouselBegunScrolling(Carousel carousel) {
		SetSelectedItem(carousel, null);
	}

	/// <summary>
	/// A child with no iCarouselItem component clears the selection.
	/// </summary>
	void OnCarouselChildSelected(Carousel carousel, GameObject child) {
		SetSelectedItem(carousel, child.GetComponent<iCarouselItem>());
	}

	void OnCarouselLostFocus(CarouselStack stack, Carousel carousel) {
		// Unsubscribing here means that only the focused carousel can change SelectedItem.
		carousel.begunScrollingDelegate -= OnCarouselBegunScrolling;
		carousel.childSelectedDelegate -= OnCarouselChildSelected;

		SetSelectedItem(null, null);
	}

	void OnCarouselWillGainFocus(CarouselStack stack, Carousel carousel) {
		OnConfigureCarouselItemsVisibility(carousel);

		if (CarouselWillGainFocus != null) {
			CarouselWillGainFocus(carousel);
		}
	}

	/// <summary>
	/// Delegates are added here rather than on will-gain, so a carousel cannot change the selection
	/// until it has fully gained focus. Its settled child, if any, becomes SelectedItem.
	/// </summary>
	void OnCarouselGainedFocus(CarouselStack stack, Carousel carousel) {
		carousel.begunScrollingDelegate += OnCarouselBegunScrolling;
		carousel.childSelectedDelegate += OnCarouselChildSelected;

		if (CarouselGainedFocus != null) {
			CarouselGainedFocus(carousel);
		}

		iCarouselItem newSelectedItem = null;
		if (carousel.SelectedChild != null) {
			newSelectedItem = carousel.SelectedChild.GetComponent<iCarouselItem>();
		}
		SetSelectedItem(carousel, newSelectedItem);
	}

	/// <summary>
	/// Does nothing for the same item. Otherwise it deselects the old item, stores and selects the
	/// new one, then raises SelectedItemChanged, even when the new item is null.
	/// </summary>
	void SetSelectedItem (Carousel carousel, iCarouselItem newItem) {
		if (selectedItem == newItem) {
			return;
		}

		if (selectedItem != null) {
			iCarouselItemMessages.OnDeselect(selectedItem);
		}

		selectedItem = newItem;

		if (selectedItem != null) {
			iCarouselItemMessages.OnSelect(selectedItem);
		}

		if (SelectedItemChanged != null) {
			SelectedItemChanged(carousel, selectedItem);
		}
	}


	/// <summary>
	/// Searches carousels in array order and their active children in sibling order, returning the
	/// first item with the ID; carouselID and itemIndex give its position. When nothing matches, it
	/// returns Unknown, -1 and null.
	/// </summary>
	public iCarouselItem FindItemWithItemID (Strike.eCarouselItemID itemID, out eCarouselStageID carouselID, out int itemIndex) {
		carouselID = eCarouselStageID.Main;

		foreach (var carousel in carousels) {
			itemIndex = 0;

			foreach (var child in carousel.Children) {
				var item = child.GetComponent<iCarouselItem>();
				if (item.ItemID == itemID) {
					return item;
				}

				++itemIndex;
			}

			carouselID = (eCarouselStageID)((int)carouselID + 1);
		}

		carouselID = eCarouselStageID.Unknown;
		itemIndex = -1;
		return null;
	}

	public iCarouselItem FindItemWithItemID (Strike.eCarouselItemID itemID) {
		int itemIndex;
		eCarouselStageID carouselID;
		return FindItemWithItemID(itemID, out carouselID, out itemIndex);
	}

	/// <summary>
	/// Matches on the ProShopItem component's productID and returns the iCarouselItem on the same
	/// child, which may be null.
	/// </summary>
	public iCarouselItem FindItemWithProductID (string productID, out eCarouselStageID carouselID, out int itemIndex) {
		carouselID = eCarouselStageID.Main;

		foreach (var carousel in carousels) {
			itemIndex = 0;

			foreach (var child in carousel.Children) {
				var proshopItem = child.GetComponent<ProShopItem>();
				if ((proshopItem != null)  &&  (proshopItem.productID == productID)) {
					return child.GetComponent<iCarouselItem>();
				}

				++itemIndex;
			}

			carouselID = (eCarouselStageID)((int)carouselID + 1);
		}

		carouselID = eCarouselStageID.Unknown;
		itemIndex = -1;
		return null;
	}

	public iCarouselItem FindItemWithProductID (string productID) {
		int itemIndex;
		eCarouselStageID carouselID;
		return FindItemWithProductID(productID, out carouselID, out itemIndex);
	}
}
