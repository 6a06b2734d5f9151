using Strike;
using UnityEngine;

/// <summary>
/// The how-to-play scene: its back button and Android Back return to the lobby.
/// </summary>
public class HowToPlayController : MonoBehaviour
{
	void Start()
	{
		SceneFader.FadeIn();
	}

	void Update()
	{
		if (Input.GetButtonUp("Android Back"))
			BackButtonPushed();
	}

	public void BackButtonPushed()
	{
		SceneFader.FadeOutAndLoadScene(eSceneID.Carousel);
	}
}
