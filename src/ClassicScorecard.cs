using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scorecard with one child per frame, holding the frame number, per-throw marks (X, / or a pin
/// count, plus a split marker) and a running score. Configure rebuilds every child from the game
/// info and then anchors them all.
/// </summary>
public class ClassicScorecard : BaseScorecard
{
	public GameObject frameNumberLabelPrefab;
	public GameObject strikeIconPrefab;
	public GameObject spareIconPrefab;
	public GameObject splitIconPrefab;
	public GameObject throwLabelPrefab;
	public GameObject frameScoreLabelPrefab;

	protected GameObject[] frameIcons;

	public override void Configure (PlayerGameInfo gameInfo)
	{
		// Building must come before layout, because layout finds children by name ("Frame Number",
		// "Throw N", "Score", "Split") and positions only those that exist.
		BuildFrameIcons (gameInfo);
		LayoutFrameIcons ();
	}

	private void BuildFrameIcons(PlayerGameInfo gameInfo)
	{
		// Clear down the current set so we start fresh
		ClearFrames ();

		// Calculate the frames that will be played
		// Also, if we want to show empty boxes for frames that will be played in the future, then we need to know the position
		// the players score will move to.  For example, if spare is bowled then the players score icon will move to the middle
		// of the next box.

		// Assume full game now....
		frameIcons = new GameObject[gameInfo.totalFrames];

		// For each frame, build a frame icon
		for (int frameNumber = 1; frameNumber <= frameIcons.Length; ++frameNumber)
		{
			// Create a frame placeholder
			GameObject frame = new GameObject("Frame " + frameNumber);
			// The loop counts from 1 while the array index counts from 0, so frame N is stored at
			// index N-1.
			frameIcons [frameNumber - 1] = frame;

			frame.layer = gameObject.layer;
			frame.transform.parent = transform;
			frame.transform.localScale = Vector3.one;
			// Every frame and child is placed by anchors alone; the offsets are zeroed at layout
			// so each rect is an exact fraction of its parent.
			RectTransform frameTransform = frame.AddComponent<RectTransform> ();

			// Build a label for the frame number
			BuildFrameNumberLabel(frame, frameNumber);

			// Has the user completed the frame?
			// If so build the results
			if (frameNumber <= gameInfo.frames.Count)
			{
				// Only frames that exist in gameInfo.frames get throw and score children; later
				// frames keep just their number label, so layout must tolerate missing children.
				PlayerFrameInfo frameInfo = gameInfo.frames [frameNumber - 1];
				// Now add labels for throw points
				if (frameInfo.throws.Count > 0)
				{
					int throwNumber = 1;
					foreach (PlayerThrowInfo thrw in frameInfo.throws)
					{
						string pointsDesc = frameInfo.PointsDescriptionForThrowNumber (throwNumber);

						// A split is shown for:
						//   For first throws that are not strikes
						//   For second throws that close those pins
						bool drawSplit = SplitsChecker.IsSplit(thrw.RemainingPinLayout);

						// If it is the last roll then no-split
						drawSplit &= (throwNumber < frameInfo.throws.Count);

						// The name "Throw N" carries the throw number to LayoutFrameIcon, which
						// only looks for throws 1 to 3.
						BuildThrowIcon (frame, throwNumber, pointsDesc, drawSplit);

						++throwNumber;
					}
				}

				// Additionally, if the frame has scored points
				// Then build a score
				string score = ScoreFormatter.ScoreDescriptionAtFrameNumber(gameInfo, frameNumber);
				// An empty score string means no score is shown yet, so no Score child is made for
				// this frame.
				if (score.Length > 0)
				{
					GameObject scoreObject = GameObject.Instantiate (frameScoreLabelPrefab);
					scoreObject.name = "Score";

					Text scoreObjText = scoreObject.GetComponent<Text> ();
					scoreObjText.text = score;
					AdjustFontSize (scoreObjText);

					scoreObject.layer = frame.gameObject.layer;
					scoreObject.transform.SetParent (frame.transform);
					scoreObject.transform.localScale = Vector3.one;
					scoreObject.transform.localPosition = Vector3.zero;
				}
			}
		}
	}

	private void BuildFrameNumberLabel(GameObject parentFrameIcon, int frameNumber)
	{
		// Build the frame numeral
		GameObject numberFrame = GameObject.Instantiate (frameNumberLabelPrefab);
		Text frameNumberText = numberFrame.GetComponent<Text> ();
		frameNumberText.text = string.Empty + frameNumber;
		AdjustFontSize (frameNumberText);

		numberFrame.name = "Frame Number";

		// Make the throw frame a child of the frame so that it can be hosted in a recttransform
		numberFrame.layer = parentFrameIcon.gameObject.layer;
		numberFrame.transform.SetParent (parentFrameIcon.transform);
		numberFrame.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// A split marker can only go on a plain pin-count throw; strike and spare icons never get one,
	/// even when drawSplit is true.
	/// </summary>
	private void BuildThrowIcon(GameObject frameIcon, int throwNumber, string scoreDesc, bool drawSplit)
	{
		// Possible outcomes are:
		// X = Strike
		// / = Spare
		// 9-1 = As normal
		if (scoreDesc == "X")
		{
			// Build strike icon
			GameObject strikeObject = GameObject.Instantiate (strikeIconPrefab);
			strikeObject.name = "Throw " + throwNumber;

			// Make the throw frame a child of the frame so that it can be hosted in a recttransform
			strikeObject.layer = frameIcon.gameObject.layer;
			strikeObject.transform.SetParent (frameIcon.transform);
			strikeObject.transform.localScale = Vector3.one;
		}
		else if (scoreDesc == "/")
		{
			// Build spare icon
			GameObject spareObject = GameObject.Instantiate (spareIconPrefab);
			spareObject.name = "Throw " + throwNumber;

			// Make the throw frame a child of the frame so that it can be hosted in a recttransform
			spareObject.layer = frameIcon.gameObject.layer;
			spareObject.transform.SetParent (frameIcon.transform);
			spareObject.transform.localScale = Vector3.one;
		}
		else
		{
			// Build a label for the throw's pin count
			GameObject throwFrame = GameObject.Instantiate (throwLabelPrefab);
			throwFrame.name = "Throw " + throwNumber;

			Text throwText = throwFrame.GetComponent<Text> ();
			throwText.text = scoreDesc;
			AdjustFontSize (throwText);

			// Make the throw frame a child of the frame so that it can be hosted in a recttransform
			throwFrame.layer = frameIcon.gameObject.layer;
			throwFrame.transform.SetParent (frameIcon.transform);
			throwFrame.transform.localScale = Vector3.one;

			// If rrequired show the split icon
			if (drawSplit)
			{
				GameObject splitObject = GameObject.Instantiate (splitIconPrefab);
				splitObject.name = "Split";

				splitObject.layer = throwFrame.gameObject.layer;
				// The split is parented to the throw label and later stretched to fill it, so it
				// moves with that throw's cell.
				splitObject.transform.SetParent (throwFrame.transform);
				splitObject.transform.localScale = Vector3.one;
			}
		}
	}

	private void ClearFrames()
	{
		if (frameIcons != null)
		{
			foreach (GameObject frame in frameIcons)
			{
				// Destroy is deferred until the end of the frame, but the array is dropped at
				// once, so a rebuild never sees the old frames.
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
				// Frames are numbered from 1 in array order, matching the numbers that
				// FrameIconRectForFrameNumber and ThrowIconRect expect.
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

		// Find throws
		for (int throwNumber = 1; throwNumber <= 3; ++throwNumber)
		{
			RectTransform throwTransform = (RectTransform) frameIcon.transform.Find ("Throw " + throwNumber);
			if (throwTransform != null)
			{
				Rect throwRect = ThrowIconRect (frameNumber, throwNumber);
				throwTransform.anchorMin = throwRect.min;
				throwTransform.anchorMax = throwRect.max;
				throwTransform.offsetMin = Vector3.zero;
				throwTransform.offsetMax = Vector3.zero;

				// Adjust the split if it exists
				RectTransform splitTransform = (RectTransform) throwTransform.Find ("Split");
				if (splitTransform != null)
				{
					splitTransform.anchorMin = Vector2.zero;
					// The small overshoot past 1.0 on y makes the split marker reach a little
					// above its throw cell.
					splitTransform.anchorMax = new Vector2 (1.0f, 1.01f);
					splitTransform.offsetMin = Vector3.zero;
					splitTransform.offsetMax = Vector3.zero;
				}
			}

			// The score is always underneath the throws
			throwTransform = (RectTransform) frameIcon.transform.Find ("Score");
			if (throwTransform != null)
			{
				throwTransform.anchorMin = new Vector2 (0.0f, 0.0f);
				throwTransform.anchorMax = new Vector2 (1.0f, 0.5f);
				throwTransform.offsetMin = Vector3.zero;
				throwTransform.offsetMax = Vector3.zero;
			}
		}
	}

	protected virtual Rect FrameIconRectForFrameNumber(int frameNumber)
	{
		// The whole frames area spans 97.3% of the width, more or less (look at the markers in the prefab)
		// Each frame therefore will be 97.3/10% wide
		Rect rframe = new Rect(0.002f, 0.064f, 0.0973f, 0.626f);
		// The last frame is given a wider cell at a fixed x, since it can hold three throws. For
		// the other frames, x = 0.002 + 0.0973*(N-1); frame 9 starts at about 0.780 and ends about
		// 0.877, just before 0.878.
		if (frameNumber == frameIcons.Length) // last frame
		{
			rframe.x = 0.878f;
			rframe.width = 0.112f;
		}
		else
		{
			rframe.x += rframe.width * ((float) (frameNumber - 1));
		}

		return rframe;
	}

	// The frame number occupies the upper portion of the frame end
	// All other icons are then flowed in the remaining space
	protected virtual Rect FrameNumberRect()
	{
		// The y value is above 1, so the number is drawn above the frame's own rect, in the header
		// strip of the card.
		return new Rect (0.0f, 1.04f, 1.0f, 0.39f);
	}

	protected virtual Rect ThrowIconRect(int frameNumber, int throwNumber)
	{
		// If this is the last frame then the width is wider as there could be 3 throws
		Rect result;
		// In the last frame three cells of width 0.315 start at 0.055, 0.37 and 0.685, ending at
		// 1.0. Other frames start at 0.267 and 0.632, so two cells span 0.267 to 0.997.
		if (frameNumber == frameIcons.Length)
		{
			result = new Rect (0.055f, 0.52f, 0.315f, 0.48f);
		}
		else
		{
			result = new Rect (0.267f, 0.52f, 0.365f, 0.48f);
		}

		result.x += result.width * ((float) (throwNumber - 1));

		return result;
	}
}
