/*
 * Plays the back panel sound only for ball hits, unless it is already playing. Volume comes from
 * impact speed, and the play is forwarded to the network and the replay recorder.
 */
using UnityEngine;

public class LaneBackPanel : MonoBehaviour
{

	private AudioSource _backPanelAudioSource;
	public AudioSource backPanelAudioSource
	{
		get 
		{
			if (_backPanelAudioSource == null)
			{
				_backPanelAudioSource = GetComponent<AudioSource>();
			}

			return _backPanelAudioSource;
		}
	}

	void OnCollisionEnter(Collision col) 
	{
		if (!col.gameObject.CompareTag ("Ball")) 
		{
			return;
		}

		//Don't play sound if already playing
		if (backPanelAudioSource.isPlaying)
			return;

		//Filter out small pin collisions like septums
		var volume = Mathf.Clamp01 (col.relativeVelocity.sqrMagnitude / 35f);

		// With a divisor of 35, a squared speed under 3.5 (about 1.87 units/s) is silent, and full
		// volume needs about 5.9 units/s.
		if (volume < 0.1f) 
		{
			return;
		}

		backPanelAudioSource.volume = volume;
		backPanelAudioSource.pitch = 1;
		backPanelAudioSource.Play();
		Strike.PhotonSFXCommunicator.PlayAudioSource(backPanelAudioSource, 0.4f);
		StrikeActionReplayController.RecordSFX (backPanelAudioSource);
	}
}
