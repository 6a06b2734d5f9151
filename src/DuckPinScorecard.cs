/*
 * Gives every frame, the last included, an equal-width box and equal-width throw slots on the
 * classic scorecard layout.
 */
using UnityEngine;

public class DuckPinScorecard : ClassicScorecard
{
	protected override Rect FrameIconRectForFrameNumber(int frameNumber)
	{
		Rect rframe = new Rect(0.0047f, 0.064f, 0.09815f, 0.626f);
		rframe.x += rframe.width * ((float) (frameNumber - 1));

		return rframe;
	}

	protected override Rect ThrowIconRect(int frameNumber, int throwNumber)
	{
		Rect result = new Rect(0.055f, 0.52f, 0.33f, 0.48f);

		// For example, throw 3 starts at 0.055 + 2 × 0.33 = 0.715.
		result.x += result.width * ((float) (throwNumber - 1));

		return result;
	}
}
