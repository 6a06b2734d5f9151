using UnityEngine;
using UnityEngine.UI;
using QUAVITO;

public class CanvasScaleAdjuster : MonoBehaviour
{
	public float tabletScaleFactor = 1.5f;

	bool RequiresAdjustment
	{
		get
		{
			return ScreenTools.IsTablet();
		}
	}

	void Awake()
	{
		// NOTE
		//
		// Tablet.
		// if we are running on a tablet then we need to shrink the rendering of the canvas otherwise everything will
		// be too big and will look unprofessional.  We do this by adjusting the canvas scale and by jiggling the
		// reference resolutions.
		//
		// To make certain things compatible with this adjustment there are some scripts like KeepConstantWidth that
		// need to be aware of this global change and take it into account.
		if (RequiresAdjustment)
		{
			CanvasScaler scaler = GetComponent<CanvasScaler>();
			Canvas canvas = GetComponent<Canvas>();

			// Example with factor 1.5: a reference of 1136x640 becomes 1704x960, so the UI is
			// drawn at two thirds of its size.
			scaler.referenceResolution *= tabletScaleFactor;
			// Awake applies this once; enabling the canvas again does not scale it twice.
			canvas.scaleFactor /= tabletScaleFactor;
		}
	}

	void OnEnable()
	{
		CanvasScaler scaler = GetComponent<CanvasScaler>();
		if (scaler != null)
		{
			// In landscape the scaler matches height, and in portrait it matches width.
			if (Screen.width > Screen.height)
				scaler.matchWidthOrHeight = 1f;
			else
				scaler.matchWidthOrHeight = 0f;
		}
	}

}
