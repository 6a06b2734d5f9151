using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mini-game card showing frames 1 to 10. A frame with throws gets a pins icon and a max-pin label,
/// plus a tick or cross and an attempt count once it is finished.
/// </summary>
public class MegaLaneMiniGameScorecard : BaseScorecard
{
	public GameObject frameNumberLabelPrefab;
	public GameObject frameAttemptsLabelPrefab;
	public GameObject pinLayoutLabelPrefab;
	public GameObject framePinsIconPrefab;
	public GameObject tickPrefab;
	public GameObject crossPrefab;

	public int firstFrameNumber;

	private GameObject[] frameIcons;

	public override void Configure (PlayerGameInfo gameInfo)
	{
		// The range is fixed at 1 to 10 here; firstFrameNumber is not read by this class.
		BuildFrameIcons (gameInfo, 1, 10);

		LayoutFrameIcons ();
	}

	// The picture icons show what has been bowled in this round
	private void BuildFrameIcons(PlayerGameInfo gameInfo, int startFrameNumber, int finishFrameNumber)
	{
		// Clear down the current set so we start fresh
		ClearFrames ();

		// Calculate the frames that will be played
		// Also, if we want to show empty boxes for frames that will be played in the future, then we need to know the position
		// the players score will move to.  For example, if spare is bowled then the players score icon will move to the middle
		// of the next box.

		// Assume full mini game (10 frames) now....
		frameIcons = new GameObject[finishFrameNumber - startFrameNumber + 1];

		for (int frameNumber = startFrameNumber; frameNumber <= finishFrameNumber; ++frameNumber)
		{
			// A null frameInfo marks a future frame; it gets only its number label, coloured
			// black.
			PlayerFrameInfo frameInfo = null;

			// For each frame, build a frame icon
			if (frameNumber <= gameInfo.frames.Count)
			{
				frameInfo = gameInfo.frames [frameNumber - 1];
			}

			// Create a frame placeholder
			GameObject frame = new GameObject("Frame " + frameNumber);
			// The index is relative to the start frame, so the array always begins at 0 whatever
			// the first frame number is.
			frameIcons [frameNumber - startFrameNumber] = frame;

			frame.layer = gameObject.layer;
			frame.transform.parent = transform;
			frame.transform.localScale = Vector3.one;
			RectTransform frameTransform = frame.AddComponent<RectTransform> ();

			// Always build a label for the frame number
			BuildFrameNumberLabel (frame, frameNumber, frameInfo);

			// If there is no data on the current frame, move on
			if (frameInfo == null)
			{
				continue;
			}

			// Has the user completed the frame?
			// If so build the results
			if (frameInfo.LastThrow == null)
			{
				continue;
			}

			// There is an icon to show the pins bowled
			BuildFramePinsIcon (frame);

			// Label to show the total pins to knock and whether this is a frame cleared (acquired so to speak)
			BuildPinLayoutLabel (frame, frameInfo.LastThrow.StartingPinLayout, frameInfo);

			// Tick or cross
			BuildFrameResultObjects (frame, gameInfo, frameInfo);
		}
	}

	private void BuildFrameNumberLabel(GameObject parentFrameIcon, int frameNumber, PlayerFrameInfo frameInfo)
	{
		GameObject numberFrame = GameObject.Instantiate (frameNumberLabelPrefab);
		numberFrame.name = "Frame Number";

		// Build the frame numeral
		Text frameNumberText = numberFrame.GetComponent<Text> ();
		frameNumberText.text = string.Empty + frameNumber;
		AdjustFontSize (frameNumberText);

		// Future frames are shown in black
		if (frameInfo == null)
		{
			frameNumberText.color = Color.black;
		}

		// Make the throw frame a child of the frame so that it can be hosted in a recttransform
		numberFrame.layer = parentFrameIcon.gameObject.layer;
		numberFrame.transform.SetParent (parentFrameIcon.transform);
		numberFrame.transform.localScale = Vector3.one;
		numberFrame.transform.localPosition = Vector3.zero;
	}

	private void BuildFramePinsIcon(GameObject parentFrameIcon)
	{
		// Icon behind frame
		GameObject pinsIconFrame = GameObject.Instantiate (framePinsIconPrefab);
		pinsIconFrame.name = "Frame Pins Icon";

		// Make the throw frame a child of the frame so that it can be hosted in a recttransform
		pinsIconFrame.layer = parentFrameIcon.gameObject.layer;
		pinsIconFrame.transform.SetParent (parentFrameIcon.transform, false);
		pinsIconFrame.transform.localScale = Vector3.one;
		pinsIconFrame.transform.localPosition = Vector3.zero;
	}

	private void BuildPinLayoutLabel(GameObject parentFrameIcon, PinLayout pinLayout, PlayerFrameInfo frameInfo)
	{
		GameObject pinLayoutFrame = GameObject.Instantiate (pinLayoutLabelPrefab);
		pinLayoutFrame.name = "Pin Layout Label";

		pinLayoutFrame.layer = parentFrameIcon.gameObject.layer;
		pinLayoutFrame.transform.SetParent (parentFrameIcon.transform, false);
		pinLayoutFrame.transform.localScale = Vector3.one;
		pinLayoutFrame.transform.localPosition = Vector3.zero;

		// Show the max number of pins in this frame
		Text pinLabel = pinLayoutFrame.GetComponent<Text> ();
		// The label shows MaxPinNumberAllowed taken from the last throw's starting layout, not the
		// number of pins still standing.
		pinLabel.text = string.Empty + pinLayout.MaxPinNumberAllowed;
		AdjustFontSize (pinLabel);

		if (frameInfo.isCleared)
		{
			Color c = pinLabel.color;
			// A cleared frame's label is faded to 60% alpha and keeps its prefab RGB.
			c.a = 0.6f;
			pinLabel.color = c;
		}
	}

	private void BuildFrameResultObjects(GameObject parentFrameIcon, PlayerGameInfo gameInfo, PlayerFrameInfo frameInfo)
	{
		bool isFinished = false;
		if (frameInfo.isCleared)
		{
			GameObject tickThrow = GameObject.Instantiate (tickPrefab);
			tickThrow.name = "Tick";

			tickThrow.layer = parentFrameIcon.gameObject.layer;
			tickThrow.transform.SetParent (parentFrameIcon.transform, false);
			tickThrow.transform.localScale = Vector3.one;
			tickThrow.transform.localPosition = Vector3.zero;

			isFinished = true;
		}
		else if (gameInfo.totalAttemptsRemaining <= 0)
		{
			GameObject crossThrow = GameObject.Instantiate (crossPrefab);
			crossThrow.name = "Cross";

			crossThrow.layer = parentFrameIcon.gameObject.layer;
			crossThrow.transform.SetParent (parentFrameIcon.transform, false);
			crossThrow.transform.localScale = Vector3.one;
			crossThrow.transform.localPosition = Vector3.zero;

			isFinished = true;
		}
			
		// If the frame has completed a result (cleared or attempts exceeded) then we need to show the number of attempts in the frame
		if (isFinished)
		{
			// Build a label for the throw
			GameObject attemptsObj = GameObject.Instantiate (frameAttemptsLabelPrefab);
			Text attemptsText = attemptsObj.GetComponent<Text> ();
			// The attempt count is the number of throws recorded in this frame.
			attemptsText.text = string.Empty + frameInfo.throws.Count;
			AdjustFontSize (attemptsText);

			attemptsObj.name = "Total Attempts";

			// Make the throw frame a child of the frame so that it can be hosted in a recttransform
			attemptsObj.layer = parentFrameIcon.gameObject.layer;
			attemptsObj.transform.SetParent (parentFrameIcon.transform);
			attemptsObj.transform.localScale = Vector3.one;
			attemptsObj.transform.localPosition = Vector3.zero;
		}
	}

	private void ClearFrames()
	{
		if (frameIcons != null)
		{
			foreach (GameObject frame in frameIcons)
			{
				GameObject.Destroy (frame);
			}
			frameIcons = null;
		}
	}

	private void LayoutFrameIcons()
	{
		// Layout frames child content
		if (frameIcons != null)
		{
			int frameNumber = 1;
			foreach (GameObject frameObject in frameIcons) 
			{
				// Layout only anchors the frame number and attempts; the pins icon, label, tick
				// and cross keep the placement their prefabs give them.
				LayoutFrameIcon (frameObject, frameNumber);

				RectTransform frameTransform = frameObject.GetComponent<RectTransform> ();

				Rect frameRect = FrameIconRectForFrameNumber (frameNumber);
				frameTransform.anchorMin = frameRect.min;
				frameTransform.anchorMax = frameRect.max;
				frameTransform.offsetMin = Vector3.zero;
				frameTransform.offsetMax = Vector3.zero;

				++frameNumber;
			}
		}
	}

	private void LayoutFrameIcon(GameObject frameIcon, int frameNumber)
	{
		// Find the frame label
		RectTransform frameNumberTransform = (RectTransform) frameIcon.transform.Find ("Frame Number");
		if (frameNumberTransform != null)
		{
			Rect frameRect = FrameNumberRect ();
			frameNumberTransform.anchorMin = frameRect.min;
			frameNumberTransform.anchorMax = frameRect.max;
			frameNumberTransform.offsetMin = Vector3.zero;
			frameNumberTransform.offsetMax = Vector3.zero;
		}

		// Number of attempts
		RectTransform throwTransform = (RectTransform)frameIcon.transform.Find ("Total Attempts");
		if (throwTransform != null)
		{
			throwTransform.anchorMin = new Vector2 (0.59f, 0.0f);
			throwTransform.anchorMax = new Vector2 (0.95f, 0.36f);
			throwTransform.offsetMin = Vector3.zero;
			throwTransform.offsetMax = Vector3.zero;
		}
	}

	private Rect FrameIconRectForFrameNumber(int frameNumber)
	{
		Rect rframe = new Rect(0.008f, 0.078f, 0.09f, 0.611f);

		// The step of 0.0992 is wider than the 0.09 cell, leaving a gap of about 0.009 between
		// frames. Frame 10 ends near 0.991.
		rframe.x += 0.0992f * ((float) (frameNumber - 1));

		return rframe;
	}

	private Rect FrameNumberRect()
	{
		// The y value is above 1, so the number sits above the frame rect.
		return new Rect (0.0f, 1.04f, 1.0f, 0.41f);
	}
}
