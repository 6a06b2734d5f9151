/*
 * Plays the back box impact sound when a ball or pin hits it, unless it is already playing. Volume
 * grows with impact speed, and soft hits are dropped. Each play is also passed to the network SFX
 * communicator and the replay recorder.
 */
using UnityEngine;

public class LaneBackBox : MonoBehaviour
{
    private AudioSource _backBoxAudioSource;
    public AudioSource backBoxAudioSource
    {
        get 
        {
            if (_backBoxAudioSource == null)
            {
                _backBoxAudioSource = GetComponent<AudioSource>();
            }

            return _backBoxAudioSource;
        }
    }

    void OnCollisionEnter(Collision col) 
    {
        if (!col.gameObject.CompareTag ("Ball") && !col.gameObject.CompareTag ("Pin")) 
        {
            return;
        }
        
        //Don't play sound if already playing
        if (backBoxAudioSource.isPlaying)
            return;
        
        //Filter out small pin collisions like septums
        var volume = Mathf.Clamp01 (col.relativeVelocity.sqrMagnitude / 3f);

        // Volume is squared speed / 3, so a squared speed under 0.3 (about 0.55 units/s) is silent
        // and 3 or more plays at full volume.
        if (volume < 0.1f) 
        {
            return;
        }

        backBoxAudioSource.volume = volume;
        backBoxAudioSource.pitch = 1;
        backBoxAudioSource.Play();
        Strike.PhotonSFXCommunicator.PlayAudioSource(backBoxAudioSource, 0.4f);
        StrikeActionReplayController.RecordSFX (backBoxAudioSource);
    }
}
