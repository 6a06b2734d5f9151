/*
 * Shows a new-item count clamped to 0–99, so 150 shows "99", and enables the button only above
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewIcon : MonoBehaviour {
	public Text countLabel;
	
	public void Configure(int newCount) {
		countLabel.text = string.Format("{0}", Mathf.Clamp(newCount, 0, 99));
		
		Button button = GetComponent<Button>();
		button.interactable = newCount > 0;
	}
}
