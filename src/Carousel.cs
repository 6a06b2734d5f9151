/*
 * Lays out the active direct children of this transform along a curved row driven by one float,
 * scrollPosition, where each whole number is a child index. Pointer drags, flings, taps and
 * selection calls all move that value. Each Update rebuilds the child cache, advances any running
 * CarouselAnimation, and then places and fades every child from scrollPosition. With at least
 * minChildCountForRepeating children the row wraps around; with fewer it is bounded,
 * rubber-banding past the ends and springing back once an animation settles. childSelectedDelegate
 * fires only on a non-animated selection, which includes every animation coming to rest on an
 * index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Carousel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, ITVMenuHandler {
	/// <summary>
	/// Horizontal distance in local units between neighbouring children; it is multiplied by each
	/// child's offset from scrollPosition.
	/// </summary>
	[SerializeField] private float xspacing = 26.0f;
	/// <summary>
	/// Depth swing: the centred child sits at z = -radius, and children 1.5 or more positions away
	/// sit at z = +radius.
	/// </summary>
	[SerializeField] private float radius = 34.0f;
	/// <summary>
	/// Multiplier on InputScale, so larger values move the row farther per dragged pixel.
	/// </summary>
	[SerializeField] private float dragScaler = 1.0f;
	/// <summary>
	/// Current position in child units: 2.0 centres child 2, and fractions lie between children.
	/// The value may leave 0..count-1 while dragging, overshooting or wrapping.
	/// </summary>
	[SerializeField] private float scrollPosition = 0.0f;

	/// <summary>
	/// With this many active children or more the row wraps; with fewer the ends are bounded.
	/// </summary>
	public int minChildCountForRepeating = 4;

	/// <summary>
	/// Non-null only from OnBeginDrag until OnEndDrag or ResetInput; OnDrag ignores input without
	/// it.
	/// </summary>
	private CarouselInputSession inputSession;
	/// <summary>
	/// While this is non-null, SelectedChild returns null.
	/// </summary>
	private CarouselAnimation scrollAnim;

	/// <summary>
	/// Raised when a drag begins or when an animated move to a new position starts.
	/// </summary>
	public Action<Carousel> begunScrollingDelegate;
	public Action<Carousel, GameObject> childSelectedDelegate;

	/// <summary>
	/// Invoked by AnimControllerEvent_InFocus and AnimControllerEvent_OutOfView; CarouselStack
	/// assigns both when it places the carousel on its stack.
	/// </summary>
	public Action<Carousel> animController_inFocus_delegate;
	public Action<Carousel> animController_outOfView_delegate;


	/// <summary>
	/// Clearing the cache first makes each frame see the current set of active children. The
	/// animation then moves scrollPosition before layout reads it.
	/// </summary>
	private void Update () {
		ClearCachedChildren();
		UpdateScrollAnim();
		LayoutChildren();
	}


	/// <summary>
	/// Copies the animation's value into scrollPosition. On a bounded row that finishes past either
	/// end, a spring-back animation starts instead of a selection. Otherwise the rounded position
	/// is selected without animation, which snaps scrollPosition to a whole index and raises
	/// childSelectedDelegate.
	/// </summary>
	private void UpdateScrollAnim () {
		if (scrollAnim == null) return;

		scrollAnim.Update(Time.deltaTime);
		scrollPosition = scrollAnim.Value;

		if (scrollAnim.IsFinished) {
			scrollAnim = null;

			if (!ShouldRepeatChildren) {
				float finalScrollPos = Mathf.Max(0, Children.Length - 1);
				if (scrollPosition < 0 || scrollPosition > finalScrollPos) {
					// Spring-back takes 0.15 s per unit of overshoot: ending at -2 gives 0.3 s
					// back to 0. The new animation uses the default SmoothStep easing.
					float animDuration = 0.1f;
					if (scrollPosition < 0) {
						animDuration = Mathf.Abs(scrollPosition) * 0.15f;
					} else {
						animDuration = Mathf.Abs(scrollPosition - finalScrollPos) * 0.15f;
					}

					float newPos = Mathf.Clamp(scrollPosition, 0, finalScrollPos);
					scrollAnim = new CarouselAnimation(scrollPosition, newPos, animDuration);
					return;
				}
			}

			int newIndex = MapScrollPosToChildIndex(scrollPosition);
			SelectChild(newIndex, animated: false);
		}
	}


	private List<GameObject> cachedChildrenList;
	/// <summary>
	/// Active direct children in sibling order, built on first access and kept until
	/// ClearCachedChildren. Inactive children get no index.
	/// </summary>
	private List<GameObject> ChildrenList {
		get {
			if (cachedChildrenList == null) {
				cachedChildrenList = new List<GameObject>();

				foreach (Transform t in transform) {
					var g = t.gameObject;
					if (g.activeSelf) {
						cachedChildrenList.Add(g);
					}
				}
			}

			return cachedChildrenList;
		}
	}

	public void ClearCachedChildren () {
		cachedChildrenList = null;
	}

	/// <summary>
	/// Each access copies the list into a new array, so loops take one copy first.
	/// </summary>
	public GameObject[] Children {
		get {
			return ChildrenList.ToArray();
		}
	}

	public int ChildrenCount {
		get {
			return ChildrenList.Count;
		}
	}

	/// <summary>
	/// Unity calls this when the set of children under this transform changes, so indices stay
	/// current between frames.
	/// </summary>
	void OnTransformChildrenChanged () {
		ClearCachedChildren();
	}


	/// <summary>
	/// With the default of 4, a row of 4 active children wraps and a row of 3 is bounded.
	/// </summary>
	public bool ShouldRepeatChildren {
		get {
			return Children.Length >= minChildCountForRepeating;
		}
	}

	/// <summary>
	/// Places every active child from scrollPosition. A child with an iCarouselItemUI gets alpha 1
	/// minus its distance from the position, clamped, so children one or more positions away are
	/// fully transparent. At 2.3, child 2 gets 0.7 and child 3 gets 0.3.
	/// </summary>
	private void LayoutChildren () {
		var _Children = Children;
		for (int i = 0;  i < _Children.Length;  ++i) {
			var child = _Children[i];
			child.transform.localPosition = LocalPosForChildIndex(i, scrollPosition);

			var itemUI = child.GetComponent<iCarouselItemUI>();
			if (itemUI != null) {
				float scrollPos = scrollPosition;
				// Once the position wraps past the last child, child 0 sits just to the right of
				// it. Its fade is measured against the position minus the count so that it fades
				// in rather than staying hidden. With 5 children at 4.6, child 0 is measured
				// against -0.4 and gets alpha 0.6. Before child 0 the last child is likewise
				// measured against the position plus the count. Only a wrapping carousel does this.
				if ((i == 0) && (scrollPosition > _Children.Length - 1) && ShouldRepeatChildren) {
					scrollPos = scrollPosition - _Children.Length;
				} else if ((i == _Children.Length - 1) && (scrollPosition < 0) && ShouldRepeatChildren) {
					scrollPos = scrollPosition + _Children.Length;
				}

				itemUI.canvasGroup.alpha = 1 - Mathf.Clamp01(Mathf.Abs(i - scrollPos));
			}
		}
	}

	/// <summary>
	/// Returns a child's local position: x comes from its signed offset and z from a cosine curve
	/// over that offset. It returns zero when there are no children.
	/// </summary>
	private Vector3 LocalPosForChildIndex (int childIndex, float scrollPos) {
		int count = Children.Length;
		if (count == 0) {
			return Vector3.zero;
		}

		float localOffset = 0;
		if (ShouldRepeatChildren) {
			localOffset = childIndex - scrollPos;

			// The offset is folded into roughly -count/2..count/2 (integer halves), so each child
			// takes the shorter way around. With 5 children at position 0, child 4 has offset 4,
			// folded to -1, so it sits left of child 0.
			while (localOffset < -count/2) { localOffset += count; }
			while (localOffset >  count/2) { localOffset -= count; }
		} else {
			var maxScrollPos = Mathf.Clamp(count - 1, 0, count);
			// Compresses the position beyond 0..count-1, so dragging past an end moves the whole
			// row less and less.
			scrollPos = RubberBandClamp(scrollPos, 0, maxScrollPos);

			localOffset = childIndex - scrollPos;
		}

		// Offset 0 gives z = -radius. Offset 0.75 gives cos 90° = 0, so z = 0. Offsets of 1.5 or
		// more give cos 180° = -1, so z = +radius.
		float z = Mathf.Abs(localOffset) / 1.5f;
		z = Mathf.Clamp(z, -1f, 1f);
		float invZ = Mathf.Cos(z * Mathf.Deg2Rad * 180f);

		return new Vector3 {
			x = localOffset * xspacing,
			y = 0,
			z = invZ * -radius
		};
	}


	/// <summary>
	/// Starts a 0.4 s SmoothStep animation from the current position, cancels any drag session and
	/// raises begunScrollingDelegate. Returning early for the same destination keeps the running
	/// animation's progress instead of restarting it.
	/// </summary>
	private void AnimateToScrollPosition (float newPos) {
		if (scrollAnim != null  &&  Mathf.Approximately(scrollAnim.finishValue, newPos)) return;  // Dont animate to same dest

		ResetInput();

		scrollAnim = new CarouselAnimation(scrollPosition, newPos, Duration: 0.4f);
		scrollAnim.easeOutOnly = false;

		if (begunScrollingDelegate != null) {
			begunScrollingDelegate(this);
		}
	}

	/// <summary>
	/// Rounds to the nearest index, then wraps it with Mathf.Repeat on a wrapping row or clamps it
	/// on a bounded one. With 5 children, -1.2 rounds to -1 and wraps to 4; on a bounded row, 6.4
	/// clamps to 4.
	/// </summary>
	private int MapScrollPosToChildIndex (float newPos) {
		int count = Children.Length;
		if (count == 0) {
			return 0;
		}

		int index = Mathf.RoundToInt(newPos);

		if (ShouldRepeatChildren) {
			index = (int)Mathf.Repeat(index, count);
		} else {
			index = Mathf.Clamp(index, 0, count - 1);
		}

		return index;
	}

	private float ShortestDistanceToChildIndex (int childIndex, float startingPos) {
		var _Children = Children;

		float dist1, dist2;
		// Returns the signed distance to the target, going either forward or backward around the
		// loop, whichever is shorter. A non-repeating carousel has no loop, so it goes straight.
		if (!ShouldRepeatChildren) {
			return childIndex - scrollPosition;
		}
		// With 5 children at position 0 and target 4, the backward distance of -1 beats the
		// forward distance of 4.
		if (childIndex > scrollPosition) {
			dist1 = childIndex - _Children.Length - scrollPosition;
			dist2 = childIndex - scrollPosition;
		} else {
			dist1 = childIndex - scrollPosition;
			dist2 = childIndex + _Children.Length - scrollPosition;
		}

		if (Mathf.Abs(dist1) < Mathf.Abs(dist2)) {
			return dist1;
		}
		return dist2;
	}

	/// <summary>
	/// Indices at or past the child count are ignored. Reselecting the child already selected is
	/// never animated, so it still raises childSelectedDelegate at once.
	/// </summary>
	public void SelectChild (int childIndex, bool animated) {
		var _Children = Children;

		if (childIndex >= _Children.Length) {
			return;
		}

		var existingSelect = SelectedChild;
		if ((existingSelect != null)  &&  (existingSelect == _Children[childIndex])) {
			animated = false;
		}

		if (animated) {
			// On a wrapping row the target may fall outside 0..count-1, which works because layout
			// and index mapping both wrap.
			float newPos = scrollPosition + ShortestDistanceToChildIndex(childIndex, scrollPosition);
			AnimateToScrollPosition(newPos);
		} else {
			// Cancelling the drag session and the animation keeps either from moving
			// scrollPosition off the chosen index.
			ResetInput();
			scrollPosition = childIndex;

			if (childSelectedDelegate != null) {
				childSelectedDelegate(this, _Children[childIndex]);
			}
		}
	}

	/// <summary>
	/// Only active direct children have an index; any other object is ignored.
	/// </summary>
	public void SelectChild (GameObject child, bool animated) {
		int index = ChildrenList.IndexOf(child);
		if (index >= 0) {
			SelectChild(index, animated);
		}
	}


	public GameObject GetChildMatching (Predicate<GameObject> predicate) {
		// Tests active children in sibling order and returns the first match, or null.
		foreach (var child in Children) {
			if (predicate(child)) {
				return child;
			}
		}

		return null;
	}

	/// <summary>
	/// Selects the first active child, in sibling order, that the predicate accepts; nothing
	/// happens if none does.
	/// </summary>
	public void SelectChildByFunction (Func<GameObject, int, bool> validate, bool animated) {
		var _Children = Children;
		for (int i = 0;  i < _Children.Length;  ++i) {
			if (validate(_Children[i], i)) {
				SelectChild(i, animated);
				return;
			}
		}
	}

	/// <summary>
	/// Searches outward from scrollPosition without wrapping, testing the child above before the
	/// one below at each step. At 2.3 the order is 3, 2, 4, 1, 5, 0; at exactly 2, child 2 is
	/// tested twice before 3 and 1. The loop ends once both directions leave the row.
	/// </summary>
	public void SelectNearestChildByFunction (Func<GameObject, int, bool> validate, bool animated) {
		var _Children = Children;
		if (_Children.Length <= 0) {
			return;
		}

		int startDown = Mathf.FloorToInt(scrollPosition);
		int startUp = Mathf.CeilToInt(scrollPosition);

		for (;  startDown >= 0 || startUp < _Children.Length;  --startDown, ++startUp) {
			if (startUp >= 0 && startUp < _Children.Length) {
				if (validate(_Children[startUp], startUp)) {
					SelectChild(startUp, animated);
					return;
				}
			}

			if (startDown >= 0 && startDown < _Children.Length) {
				if (validate(_Children[startDown], startDown)) {
					SelectChild(startDown, animated);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Steps one position from the rounded current position. On a bounded row at 0 this aims at -1,
	/// and UpdateScrollAnim springs back to 0 when the move finishes.
	/// </summary>
	public void SelectPrevChildAnimated () {
		float newPos = Mathf.Round(scrollPosition) - 1;
		AnimateToScrollPosition(newPos);
	}

	public void SelectNextChildAnimated () {
		float newPos = Mathf.Round(scrollPosition) + 1;
		AnimateToScrollPosition(newPos);
	}


	/// <summary>
	/// Null when there are no children or while any animation runs, so it reflects a settled
	/// position only.
	/// </summary>
	public GameObject SelectedChild {
		get {
			var _Children = Children;
			if (_Children.Length == 0) {
				return null;
			}

			if (scrollAnim != null) {
				return null;
			}

			int selectedIndex = MapScrollPosToChildIndex(scrollPosition);
			return _Children[selectedIndex];
		}
	}

	/// <summary>
	/// Unlike SelectedChild, this maps the position even during an animation or drag. It returns 0
	/// when there are no children.
	/// </summary>
	public int SelectedChildIndex {
		get {
			var _Children = Children;
			if (_Children.Length == 0) {
				return 0;
			}

			return MapScrollPosToChildIndex(scrollPosition);
		}
	}


	/// <summary>
	/// Drops both the drag session and the animation, leaving scrollPosition wherever it is.
	/// </summary>
	private void ResetInput () {
		inputSession = null;
		scrollAnim = null;
	}

	/// <summary>
	/// Casts from the main camera through the screen point and reports whether the nearest collider
	/// hit belongs to this transform or any descendant.
	/// </summary>
	private bool isInputPosHittingCarousel (Vector3 inputPos) {
		var ray = Camera.main.ScreenPointToRay(inputPos);

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			return hit.collider.transform.IsChildOf(this.transform);
		}

		return false;
	}

	/// <summary>
	/// Returns the first collider, in the order RaycastAll gives them, whose own GameObject is an
	/// active direct child. Colliders on deeper descendants do not count.
	/// </summary>
	private bool IsInputPosHittingChild (Vector3 inputPos, out int hitChildIndex) {
		hitChildIndex = -1;

		var ray = Camera.main.ScreenPointToRay(inputPos);
		var hits = Physics.RaycastAll(ray);

		var children = ChildrenList;
		foreach (var hit in hits) {
			int index = children.IndexOf(hit.collider.gameObject);
			if (index >= 0) {
				hitChildIndex = index;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Leaves in-range values alone and compresses overshoot logarithmically. With max 4, a value
	/// of 13 overshoots by 9 and becomes 4 + log10(10) = 5.
	/// </summary>
	private float RubberBandClamp (float value, float min, float max) {
		if (value < min) {
			float outside = Mathf.Abs(value - min);
			outside = Mathf.Log10(1 + outside);
			return min - outside;

		} else if (value > max) {
			float outside = Mathf.Abs(value - max);
			outside = Mathf.Log10(1 + outside);
			return max + outside;
		}

		return value;
	}

	/// <summary>
	/// Converts pixels to position units, scaled by screen width. At 800 pixels wide one pixel
	/// moves 0.0018 positions, and at 1600 wide 0.0009, each times dragScaler.
	/// </summary>
	private float InputScale () {
		float val = (0.0018f / (Screen.width / 800f));
		return val * dragScaler;
	}


	public void OnBeginDrag (PointerEventData eventData) {
		// Starting a drag cancels any running animation and earlier session, so the row stops
		// under the pointer.
		ResetInput();

		inputSession = new CarouselInputSession();
		inputSession.InputBegan(eventData.position);

		if (begunScrollingDelegate != null) {
			begunScrollingDelegate(this);
		}
	}

	public void OnDrag (PointerEventData eventData) {
		if (inputSession == null) return;

		inputSession.InputMoved(eventData.position, eventData.delta);
		// Negated so that dragging right lowers the position and the row follows the pointer.
		// Nothing is clamped here; the bounded row's rubber band is applied only during layout.
		scrollPosition += eventData.delta.x * -InputScale();
	}

	/// <summary>
	/// Picks one of three endings. Total movement under 0.1 positions over a child is a tap and
	/// animates to that child. A release speed of at least 0.5 positions per second is a fling.
	/// Anything else snaps to the nearest index in 0.1 s.
	/// </summary>
	public void OnEndDrag (PointerEventData eventData) {
		if (inputSession == null) {
			return;
		}

		inputSession.InputEnded(eventData.position);

		// Both values are converted to position units. Total movement sums absolute deltas, so
		// back-and-forth motion still counts, while velocity covers only the last stroke in one
		// direction.
		float totalMovementFinal = inputSession.totalXMovement * InputScale();
		float finalXVel = inputSession.InputXVel * -InputScale();
		inputSession = null;

		int hitChildIndex;
		if ((totalMovementFinal < 0.1f) && IsInputPosHittingChild(eventData.position, out hitChildIndex) ) {
			SelectChild(hitChildIndex, animated: true);
		} else if (Mathf.Abs(finalXVel) >= 0.5f) {
			const float kINPUT_VEL_TUNING = 40;
			// Duration is speed over 40 with a 0.25 s floor, and travel is half of speed times
			// duration, rounded to an index. At 20 positions per second this gives 0.5 s and 5
			// positions; at 8 it gives 0.25 s and 1 position.
			float animDuration = Mathf.Abs(finalXVel) / kINPUT_VEL_TUNING;
			animDuration = Mathf.Max(0.25f, animDuration);

			float finalPos = scrollPosition;
			finalPos += finalXVel * animDuration * 0.5f;
			finalPos = Mathf.Round(finalPos);

			if (!ShouldRepeatChildren) {
				float finalScrollPos = Mathf.Max(0, Children.Length - 1);
				// A bounded row may fling up to 2 positions past either end, which
				// UpdateScrollAnim later springs back. The duration is recomputed for the clamped
				// distance at half the release speed.
				finalPos = Mathf.Clamp(finalPos, -2, finalScrollPos + 2);
				float dist = finalPos - scrollPosition;
				animDuration = dist / (finalXVel * 0.5f);
			}

			scrollAnim = new CarouselAnimation(scrollPosition, finalPos, animDuration);
			scrollAnim.easeOutOnly = true;
		} else {
			// Slow release: settle on the nearest index, clamped into range on a bounded row.
			float finalPos = Mathf.Round(scrollPosition);

			if (!ShouldRepeatChildren) {
				float finalScrollPos = Mathf.Max(0, Children.Length - 1);
				finalPos = Mathf.Clamp(finalPos, 0, finalScrollPos);
			}

			scrollAnim = new CarouselAnimation(scrollPosition, finalPos, 0.1f);
			scrollAnim.easeOutOnly = true;
		}
	}

	public void OnTVMenu (BaseEventData eventData) {
		// Cancels the drag and any animation without snapping to an index.
		ResetInput();
	}


	/// <summary>
	/// Forwards to animController_inFocus_delegate, which CarouselStack uses to announce that the
	/// carousel gained focus.
	/// </summary>
	public void AnimControllerEvent_InFocus() {
		if (animController_inFocus_delegate != null) {
			animController_inFocus_delegate(this);
		}
	}

	/// <summary>
	/// Forwards to animController_outOfView_delegate; CarouselStack's handler deactivates this
	/// GameObject.
	/// </summary>
	public void AnimControllerEvent_OutOfView() {
		if (animController_outOfView_delegate != null) {
			animController_outOfView_delegate(this);
		}
	}


	/// <summary>
	/// Tracks one drag: the start point and time of the latest one-direction stroke, the release
	/// point and time, and total absolute x travel in pixels.
	/// </summary>
	private class CarouselInputSession {
		public float startTimeStamp;
		public float finishTimeStamp;
		public float startXPos;
		public float finishXPos;
		public float prevXMovement;
		public float totalXMovement;

		public void InputBegan (Vector3 inputPos) {
			startTimeStamp = Time.time;
			startXPos = inputPos.x;
		}

		public void InputMoved (Vector3 inputPos, Vector3 inputMovement) {
			// A reversal of horizontal direction restarts the stroke, so release velocity measures
			// only the final stroke. Mathf.Sign returns 1 for 0, so a first move to the left also
			// restarts it.
			if (!Mathf.Approximately(Mathf.Sign(inputMovement.x), Mathf.Sign(prevXMovement))) {
				InputBegan(inputPos);
			}

			prevXMovement = inputMovement.x;
			totalXMovement += Mathf.Abs(inputMovement.x);
		}

		public void InputEnded (Vector3 inputPos) {
			finishXPos = inputPos.x;
			finishTimeStamp = Time.time;
		}

		/// <summary>
		/// Pixels per second from stroke start to release; OnEndDrag negates and scales this to
		/// positions per second.
		/// </summary>
		public float InputXVel {
			get {
				float deltaTime = finishTimeStamp - startTimeStamp;
				float deltaPos = finishXPos - startXPos;
				return deltaPos / deltaTime;
			}
		}
	}


	/// <summary>
	/// Interpolates from startValue to finishValue over duration seconds as Update adds frame time.
	/// </summary>
	private class CarouselAnimation {
		public float startValue;
		public float finishValue;
		public float duration;
		public bool easeOutOnly;

		private float timeElapsed;


		public CarouselAnimation (float StartValue, float FinishValue, float Duration) {
			startValue = StartValue;
			finishValue = FinishValue;
			duration = Duration;
		}

		public float Value {
			get {
				// With easeOutOnly, progress follows a quarter sine that starts fast and slows to
				// a stop, covering sin 45°, about 71%, at half time. Otherwise SmoothStep eases
				// both ends and covers 50% at half time.
				float progress = Mathf.Clamp01(timeElapsed / duration);

				if (easeOutOnly) {
					progress = Mathf.Sin(progress * Mathf.Deg2Rad * 90f);
					return Mathf.Lerp(startValue, finishValue, progress);
				} else {
					return Mathf.SmoothStep(startValue, finishValue, progress);
				}
			}
		}

		public bool IsFinished {
			get {
				// Because progress is clamped, Value equals finishValue once this is true.
				return timeElapsed >= duration;
			}
		}

		public void Update (float deltaTime) {
			timeElapsed += deltaTime;
		}
	}
}
