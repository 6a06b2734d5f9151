/*
 * Reshapes the classic scorecard for wider frame boxes, with the last frame placed at a fixed
 * position and width of its own.
 */
using UnityEngine;

public class ClassicTasterScorecard : ClassicScorecard
{
	protected override Rect FrameIconRectForFrameNumber(int frameNumber)
	{
		Rect rframe = new Rect(0.003f, 0.064f, 0.1895f, 0.626f);
		if (frameNumber == frameIcons.Length) // last frame
		{
			rframe.x = 0.760f;
			rframe.width = 0.2205f;
		}
		else
		{
			// For example, frame 2 starts at 0.003 + 0.1895 = 0.1925.
			rframe.x += rframe.width * ((float) (frameNumber - 1));
		}

		return rframe;
	}
}
