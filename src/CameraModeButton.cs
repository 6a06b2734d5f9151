/*
 * Switches the first-person camera between Normal and Follow bowl-angle modes by showing one of
 * two child buttons, each standing for the current mode. ButtonPushed flips the mode on the camera
 * director, then Configure shows the button that matches the new mode. Configure also runs
 * whenever the object is enabled, so the visible button follows changes made elsewhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Camera mode button.  Used for POV button below score board to switch between the two firstperson modes.
/// </summary>
public class CameraModeButton : StrikeButton 
{
	public GameObject normalButton;
	public GameObject followButton;

	private CameraDirector _camDirector;

	/// <summary>
	/// Found by tag on first access and cached, which assumes a tagged object with a CameraDirector
	/// component exists in the scene.
	/// </summary>
	public CameraDirector camDirector
	{
		get {
			if (_camDirector == null)
                _camDirector = GameObject.FindGameObjectWithTag("Camera Director").GetComponent<CameraDirector>();
            return _camDirector;
		}
	}

	void OnEnable()
	{
		Configure();
	}

	void Configure()
	{
		switch (camDirector.firstPersonCamera.BowlAngleMode)
		{
			case eBowlAngleMode.Normal:
			normalButton.SetActive(true);
			followButton.SetActive(false);

			// With controller input, focus moves to the now-visible button so the selection does
			// not stay on a deactivated object.
			if (StrikeDevice.IsControllerInput && EventSystem.current.currentSelectedGameObject == followButton)
				EventSystem.current.SetSelectedGameObject(normalButton);
			break;

			case eBowlAngleMode.Follow:
			normalButton.SetActive(false);
			followButton.SetActive(true);

			if (StrikeDevice.IsControllerInput && EventSystem.current.currentSelectedGameObject == normalButton)
				EventSystem.current.SetSelectedGameObject(followButton);
			break;
		}
	}

	public void ButtonPushed()
	{
		if (normalButton.activeSelf)
		{
			camDirector.firstPersonCamera.BowlAngleMode = eBowlAngleMode.Follow;
		}
		else
		{
			camDirector.firstPersonCamera.BowlAngleMode = eBowlAngleMode.Normal;
		}

		Configure();
	}
}
