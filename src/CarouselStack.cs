/*
 * Keeps an ordered stack of carousels whose top has focus, and runs the transition for each
 * change. A change plays named states on the Animator components of the outgoing and incoming
 * carousels, activates the incoming one, and announces lost focus and will-gain focus at once.
 * Gained focus is announced only when a carousel invokes its in-focus delegate, and its
 * out-of-view delegate deactivates it. Both delegates are assigned to every carousel placed on the
 * stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarouselStack {
	public Action<CarouselStack, Carousel> carouselWillGainFocus;
	public Action<CarouselStack, Carousel> carouselGainedFocus;
	public Action<CarouselStack, Carousel> carouselLostFocus;


	private Stack<Carousel> stack = new Stack<Carousel>();


	public int Count {
		get {
			return stack.Count;
		}
	}

	public Carousel TopCarousel {
		get {
			if (stack.Count == 0) {
				return null;
			}

			return stack.Peek();
		}
	}

	public Carousel[] Carousels {
		get {
			return stack.ToArray();
		}
	}

	public bool ContainsCarousel (Carousel carousel) {
		return stack.Contains(carousel);
	}


	/// <summary>
	/// The last array element becomes the top. When the top stays the same, nothing is animated or
	/// announced, though the entries below are still replaced.
	/// </summary>
	public void SetStack (Carousel[] carousels) {
		var newTopCarousel = carousels[carousels.Length - 1];
		var oldTopCarousel = TopCarousel;
		if ((oldTopCarousel != null)  &&  (newTopCarousel != oldTopCarousel)) {
			oldTopCarousel.GetComponent<Animator>().Play("carousel_out_of_view");
			AnnounceCarouselLostFocus(oldTopCarousel);
		}

		stack.Clear();
		foreach(var carousel in carousels) {
			carousel.animController_inFocus_delegate = CarouselAnimController_InFocus;
			carousel.animController_outOfView_delegate = CarouselAnimController_OutOfView;

			stack.Push(carousel);
		}

		if (newTopCarousel != oldTopCarousel) {
			var top = TopCarousel;
			top.gameObject.SetActive(true);
			top.GetComponent<Animator>().Play("carousel_in_focus");
			AnnounceCarouselWillGainFocus(top);
		}
	}

	/// <summary>
	/// The old top stays active and plays its selecting state while the new carousel unhides on top
	/// of it.
	/// </summary>
	public void Push (Carousel carousel) {
		carousel.animController_inFocus_delegate = CarouselAnimController_InFocus;
		carousel.animController_outOfView_delegate = CarouselAnimController_OutOfView;

		var oldTop = TopCarousel;
		if (oldTop != null) {
			oldTop.GetComponent<Animator>().Play("carousel_selecting");
			AnnounceCarouselLostFocus(oldTop);
		}

		stack.Push(carousel);

		var top = TopCarousel;
		top.gameObject.SetActive(true);
		top.GetComponent<Animator>().Play("carousel_unhiding");
		AnnounceCarouselWillGainFocus(top);
	}

	public void Pop () {
		// The bottom carousel is never popped.
		if (stack.Count <= 1) {
			return;
		}

		var oldTop = TopCarousel;
		stack.Pop();
		oldTop.GetComponent<Animator>().Play("carousel_hiding");
		AnnounceCarouselLostFocus(oldTop);

		var newTop = TopCarousel;
		newTop.gameObject.SetActive(true);
		newTop.GetComponent<Animator>().Play("carousel_deselecting");
		AnnounceCarouselWillGainFocus(newTop);
	}

	/// <summary>
	/// Does nothing when there is one entry, the target is absent or it is already on top. Only the
	/// old top animates and announces; carousels between it and the target are removed silently.
	/// With A, B, C, D and target B, D hides, C is dropped and B plays deselecting.
	/// </summary>
	public void PopToCarousel (Carousel carousel) {
		if (stack.Count <= 1) {
			return;
		}

		if (!ContainsCarousel(carousel)) {
			Debug.LogWarningFormat("Carousel '{0}' not found on stack", carousel);
			return;
		}

		var peek = stack.Peek();
		if (peek == carousel) {
			return;
		}

		var oldTop = TopCarousel;
		stack.Pop();
		oldTop.GetComponent<Animator>().Play("carousel_hiding");
		AnnounceCarouselLostFocus(oldTop);

		Carousel transitionCarousel = null;
		do {
			transitionCarousel = stack.Peek();
			if (transitionCarousel != carousel) {
				stack.Pop();
			}
		} while(transitionCarousel != carousel);

		var newTop = TopCarousel;
		newTop.gameObject.SetActive(true);
		newTop.GetComponent<Animator>().Play("carousel_deselecting");
		AnnounceCarouselWillGainFocus(newTop);
	}


	void AnnounceCarouselWillGainFocus (Carousel carousel) {
		if (carouselWillGainFocus != null) {
			carouselWillGainFocus(this, carousel);
		}
	}

	void AnnounceCarouselGainedFocus (Carousel carousel) {
		if (carouselGainedFocus != null) {
			carouselGainedFocus(this, carousel);
		}
	}

	void AnnounceCarouselLostFocus (Carousel carousel) {
		if (carouselLostFocus != null) {
			carouselLostFocus(this, carousel);
		}
	}


	void CarouselAnimController_InFocus (Carousel carousel) {
		AnnounceCarouselGainedFocus(carousel);
	}

	void CarouselAnimController_OutOfView (Carousel carousel) {
		// Deactivating here keeps the carousel visible until its out-of-view event arrives.
		carousel.gameObject.SetActive(false);
	}
}
