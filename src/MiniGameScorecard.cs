using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mini-game card for a ten-frame block within up to 30 frames. The background colour follows the
/// level, and each bowled frame draws its pin layout as a triangle of coloured pin icons.
/// </summary>
public class MiniGameScorecard : BaseScorecard
{
	public Image backgroundImage;
	public GameObject frameNumberLabelPrefab;
	public GameObject framePinLayoutPrefab;
	public GameObject frameAttemptsLabelPrefab;
	public GameObject smallPinIconPrefab;
	public GameObject tickPrefab;
	public GameObject crossPrefab;

	public int firstFrameNumber;

	private GameObject[] frameIcons;

	public override void Configure (PlayerGameInfo gameInfo)
	{
		// Calculate the first frame number in the mini game
		int firstFrame;
		int lastFrame = 1;
		// A positive firstFrameNumber fixes the block shown. Otherwise the block is picked from
		// the number of frames played: 1–10 for up to 10, 11–20 for up to 20, and 21–30 beyond
		// that.
		if (firstFrameNumber > 0)
		{
			firstFrame = firstFrameNumber;
			lastFrame = firstFrame + 9;
		}
		else
		{
			// From the number of frames in the set of frames, determine which game we are on
			int framesCompleted = gameInfo.frames.Count;
			if (framesCompleted <= 10)
			{
				firstFrame = 1;
				lastFrame = 10;
			}
			else if (framesCompleted <= 20)
			{
				firstFrame = 11;
				lastFrame = 20;
			}
			else
			{
				firstFrame = 21;
				lastFrame = 30;
			}
		}

		// The background needs the start frame, because Expert picks its colour from the block.
		ConfigureBackground (firstFrame, gameInfo.level);
		BuildFrameIcons (gameInfo, firstFrame, lastFrame);

		LayoutFrameIcons ();
	}

	private void ConfigureBackground(int startFrameNumber, Strike.eLevel level)
	{
		// Colourset:
		Color orange = new Color (255.0f/255.0f, 145.0f/255.0f, 0.0f/255.0f);
		// Bronze, silver-grey and gold follow the levels; Easy and the first Expert block use
		// bronze.
		Color bronze = new Color (236.0f/255.0f, 137.0f/255.0f, 57.0f/255.0f);
		Color grey = new Color (153.0f/255.0f, 153.0f/255.0f, 153.0f/255.0f);
		Color gold = new Color (242.0f/255.0f, 197.0f/255.0f, 24.0f/255.0f);

		switch (level)
		{
		case Strike.eLevel.Easy:
			backgroundImage.color = bronze;
			break;

		case Strike.eLevel.Medium:
			backgroundImage.color = grey;
			break;

		case Strike.eLevel.Hard:
			backgroundImage.color = gold;
			break;

		case Strike.eLevel.Expert:
			// Expert goes through three colours as the game moves on: frames 1–10, 11–20, then 21
			// and beyond.
			if (startFrameNumber <= 10)
			{
				backgroundImage.color = bronze;
			}
			else if (startFrameNumber <= 20)
			{
				backgroundImage.color = grey;
			}
			else
			{
				backgroundImage.color = gold;
			}
			break;

		// A level not listed here leaves the background colour unchanged.
		case Strike.eLevel.NA:
			backgroundImage.color = orange;
			break;
		}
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
			PlayerFrameInfo frameInfo = null;

			// For each frame, build a frame icon
			if (frameNumber <= gameInfo.frames.Count)
			{
				// frameNumber is absolute, so the data is looked up at frameNumber-1 while the
				// icon is stored relative to startFrameNumber.
				frameInfo = gameInfo.frames [frameNumber - 1];
			}

			// Create a frame placeholder
			GameObject frame = new GameObject("Frame " + frameNumber);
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
			BuildPinLayout (frame, frameInfo.LastThrow.StartingPinLayout);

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
	}

	private void BuildPinLayout(GameObject parentFrameIcon, PinLayout pinLayout)
	{
		GameObject pinLayoutFrame = GameObject.Instantiate (framePinLayoutPrefab);
		pinLayoutFrame.name = "Pin Layout";

		// Make the throw frame a child of the frame so that it can be hosted in a recttransform
		pinLayoutFrame.layer = parentFrameIcon.gameObject.layer;
		pinLayoutFrame.transform.SetParent (parentFrameIcon.transform);
		pinLayoutFrame.transform.localScale = Vector3.one;
		pinLayoutFrame.transform.localPosition = Vector3.zero;

		// Build the pin icons for all possible pins indicating which state each pin is in
		for (int pinNumber = 1; pinNumber <= pinLayout.MaxPinNumberAllowed; ++pinNumber)
		{
			GameObject pinIconObject = GameObject.Instantiate (smallPinIconPrefab);
			pinIconObject.name = "Pin Icon " + pinNumber;

			Strike.PinNumber currentPin = null;

			// Locate the pin in the current pin layout (may or may not be there)
			foreach (Strike.PinNumber pinInLayout in pinLayout.pinNumbers)
			{
				if (pinInLayout.number == pinNumber)
				{
					currentPin = pinInLayout;
					break;
				}
			}

			// Determine the pin icon color
			// White=standard, red=king pin, green=glass, faint=not in the layout
			Color c = Color.white;
			if (currentPin != null)
			{
				switch (currentPin.type)
				{
				case Strike.ePinType.Standard:
					c = Color.white;
					break;
				case Strike.ePinType.Glass:
					c = new Color (60.0f / 255.0f, 184.0f / 255.0f, 120.0f / 255.0f); // Green color
					break;
				case Strike.ePinType.KingPin:
					c = Color.red;
					break;
				}
			}
			else
			{
				// A pin missing from the layout is drawn as faint black at 20% alpha, so the
				// triangle keeps its shape.
				c = new Color (0.0f, 0.0f, 0.0f, 0.2f);
			}

			Image pinIconImage = pinIconObject.GetComponent<Image> ();
			pinIconImage.color = c;

			// Parent it in the frame
			pinIconObject.layer = pinLayoutFrame.gameObject.layer;
			// Passing false keeps the prefab's local values, which the next lines then override.
			pinIconObject.transform.SetParent (pinLayoutFrame.transform, false);
			pinIconObject.transform.localScale = Vector3.one;
			pinIconObject.transform.localPosition = Vector3.zero;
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

		// Find layout
		RectTransform layoutTransform = (RectTransform) frameIcon.transform.Find ("Pin Layout");
		if (layoutTransform != null)
		{
			// The layout icon is layed out in a triangular pattern
			layoutTransform.anchorMin = new Vector2 (0.1f, 0.1f);
			layoutTransform.anchorMax = new Vector2 (0.9f, 0.9f);
			layoutTransform.offsetMin = Vector3.zero;
			layoutTransform.offsetMax = Vector3.zero;

			// The pin layout must be sized before its children are anchored, as pin anchors are
			// fractions of this rect.
			LayoutPinLayout (layoutTransform);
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

	private void LayoutPinLayout(RectTransform pinLayoutTransform)
	{
		// Assumption is that there are 10 sub icons
		int pinsPerRow = 4;

		// Calculate the unit dimensions for a pin icon at scale 1
		Vector2 pinSize = Vector2.zero;
		pinSize.x = 1.0f / pinsPerRow;
		// Pins are 0.25 wide and 0.2875 high, so neighbouring rows of 0.25 spacing overlap
		// slightly.
		pinSize.y = pinSize.x * 1.15f;

		// The horizontal and vertical gap between each pin unit
		// Layout of pins is always uniformly spaced around the shell
		float columnGap = 1.0f / pinsPerRow;
		float rowGap = 1.0f / pinsPerRow;

		int columnsInRow = 1;
		int columnNumber = 1;
		int rowNumber = 1;

		for (int n = 0; n < pinLayoutTransform.childCount; ++n)
		{
			RectTransform pin = (RectTransform) pinLayoutTransform.GetChild (n);

			//Assumption: Left to Right, Top to Bottom, Increasing row size

			// Determine the centre of the pin
			Vector2 pinCenter = Vector2.zero;
			pinCenter.x = (columnNumber - 1) * columnGap;
			pinCenter.x += 0.5f;
			// Each row moves half a column left, centring row r around x = 0.5. Row 1 is at 0.5;
			// row 4 is at 0.125, 0.375, 0.625 and 0.875.
			pinCenter.x += (rowNumber - 1) * (columnGap * -0.5f);

			pinCenter.y = rowGap * 0.5f;
			// Row 1 is centred at y 0.125 and y grows upward, so the single head pin sits at the
			// bottom and the widest row at the top.
			pinCenter.y += (rowNumber - 1) * rowGap;

			pin.anchorMin = new Vector2 (pinCenter.x - pinSize.x / 2.0f, pinCenter.y - pinSize.y / 2.0f);
			pin.anchorMax = new Vector2 (pinCenter.x + pinSize.x / 2.0f, pinCenter.y + pinSize.y / 2.0f);
			pin.offsetMin = Vector3.zero;
			pin.offsetMax = Vector3.zero;

			// Move to next column
			if (++columnNumber > columnsInRow)
			{
				// New row
				++rowNumber;
				// Each new row holds one more pin than the one before: 1, 2, 3, 4.
				++columnsInRow;
				columnNumber = 1;
			}
		}
	}

	private Rect FrameIconRectForFrameNumber(int frameNumber)
	{
		Rect rframe = new Rect(0.008f, 0.078f, 0.09f, 0.611f);

		// Positions use the index within the block (1 to 10), not the absolute frame number, so
		// frames 21–30 fill the same cells as frames 1–10.
		rframe.x += 0.0992f * ((float) (frameNumber - 1));

		return rframe;
	}

	// The frame number occupies the upper portion of the frame end
	// All other icons are then flowed in the remaining space
	private Rect FrameNumberRect()
	{
		return new Rect (0.0f, 1.04f, 1.0f, 0.41f);
	}
}
