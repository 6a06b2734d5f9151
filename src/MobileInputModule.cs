/*
 * Standalone module that always reports itself supported and logs each activation.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class MobileInputModule : StandaloneInputModule {

	override public bool IsModuleSupported()
	{
		return true;
	}

	override public void ActivateModule()
	{
		base.ActivateModule();

		Debug.Log("Activating Mobile Input Module...");
	}
}
