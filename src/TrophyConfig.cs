/*
 * Editor-created asset that ties a trophy id to its title, locked description and icon model.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Trophy")]
public class TrophyConfig : ScriptableObject
{
	public Strike.eTrophy trophy;

	public string title;        
	public string lockedDescription;
	public GameObject iconModel;
}
