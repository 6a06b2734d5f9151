/*
 * Exposes a restore-purchases handler for wiring to a UI button event.
 */
using UnityEngine;


public class RestorePurchasesButton : MonoBehaviour 
{
	public void RestorePurchasesButtonPushed()
	{
	}
}
