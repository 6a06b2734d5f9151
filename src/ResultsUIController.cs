/*
 * Base for results screens. Subclasses implement Configure and may set defaultButton there. When
 * the panel is selected, it waits a tenth of a second in unscaled time and, for controller input,
 * selects defaultButton; deselection cancels that pending selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public abstract class ResultsUIController : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	/// <summary>
	/// Read only when the delayed selection fires, so a subclass that changes it in Configure
	/// controls which button receives focus.
	/// </summary>
	public GameObject	defaultButton;

	private Coroutine selectFirstSelectedButtonRoutine;

	public abstract void Configure(MatchState matchState);

	// Private Funcs

	private GameObject FirstSelectedButton()
	{
		return defaultButton;
	}

	private IEnumerator SelectFirstSelectedButton()
	{
		yield return new WaitForSecondsRealtime(0.1f);
		if(StrikeDevice.IsControllerInput)
		{
			EventSystem.current.SetSelectedGameObject(FirstSelectedButton());
		}
	}

	#region ISelectHandler implementation

	public void OnSelect(BaseEventData eventData)
	{
		Debug.LogFormat("OnSelect {0}", this.name);
		selectFirstSelectedButtonRoutine = StartCoroutine(SelectFirstSelectedButton());
	}

	#endregion

	#region IDeselectHandler implementation

	public void OnDeselect(BaseEventData eventData)
	{
		Debug.LogFormat("OnDeselect {0}", this.name);
		if(selectFirstSelectedButtonRoutine != null)
		{
			StopCoroutine(selectFirstSelectedButtonRoutine);
			selectFirstSelectedButtonRoutine = null;
		}
	}

	#endregion
}
