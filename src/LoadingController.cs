using Strike;
using UnityEngine;

/// <summary>
/// The first scene: the offline profile becomes the main profile and PlayFab is set up, then the title is loaded.
/// </summary>
public class LoadingController : MonoBehaviour
{
	public string titleID;

	private void Start()
	{
		ProfileManager.mainProfile = ProfileManager.offlineMainProfile;
		PlayFabLoginManager.Init(titleID);
		PlayFabCoinsValidator.Init();
		SceneFader.FadeOutAndLoadScene(eSceneID.Title);
	}
}
