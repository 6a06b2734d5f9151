/*
 * Prunes the event system's input modules once at startup: touch devices lose the TV module and
 * navigation events, controller devices lose the standalone module and gain navigation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputModuleSelector : MonoBehaviour {

	void Awake()
	{
		TV_InputModule tvInput = GetComponent<TV_InputModule>();
		StandaloneInputModule standaloneInput = GetComponent<StandaloneInputModule>();

		if (StrikeDevice.IsTouchInput)
		{
			EventSystem.current.sendNavigationEvents = false;
			if (tvInput != null)
			{
				Destroy(tvInput);
				tvInput = null;
			}
		}

		if (StrikeDevice.IsControllerInput)
		{
			EventSystem.current.sendNavigationEvents = true;
			if (standaloneInput != null)
			{
				Destroy(standaloneInput);
				standaloneInput = null;
			}
		}

		Destroy(this);
	}
}
