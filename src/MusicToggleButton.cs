/*
 * Turns background music on or off, showing an on or off button that reflects whether the music
 * player's max volume is above zero. Pushing flips the volume between 0 and 0.35, stops or starts
 * playback, then refreshes the buttons.
 */
using UnityEngine;
using QUAVITO;


public class MusicToggleButton : StrikeButton 
{
    public GameObject onButton;
    public GameObject offButton;

	void OnEnable()
    {
		Configure();
	}

	void Configure()
    {
		if (MusicPlayer.Instance == null)
            return;

		if (MusicPlayer.Instance.maxVolume > 0.0f)
        {
            onButton.SetActive(true);
            offButton.SetActive(false);
		}
        else
        {
            onButton.SetActive(false);
            offButton.SetActive(true);
		}
	}

	public void ButtonPushed()
    {
		if (onButton.activeSelf)
        {
            MusicPlayer.Instance.maxVolume = 0.0f;
			MusicPlayer.StopMusic();
        }
        else
        {
            MusicPlayer.Instance.maxVolume = 0.35f;
			MusicPlayer.PlayMusic();
        }

		Configure();
	}
}
