/*
 * Handles the ball dropping into a gutter. It plays the gutter sound if it is not already playing,
 * forwards it to the replay recorder and the network, and raises the static BallLandedInGutter
 * event for listeners.
 */
using UnityEngine;
using System;

public class LaneGutters : MonoBehaviour
{
    public static event EventHandler BallLandedInGutter;

    // Could be null
    private LaneController _laneController;
    public LaneController laneController
    {
        get
        {
            if (_laneController == null) 
            {
                _laneController = GetComponentInParent<LaneController>();
            }
            return _laneController;
        }
    }

    private AudioSource _ballToGutterSFX;
    public AudioSource ballToGutterSFX
    {
        get
        {
            if (_ballToGutterSFX == null)
            { 
                _ballToGutterSFX = GetComponent<AudioSource>();
            }
            return _ballToGutterSFX;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!collision.gameObject.CompareTag("Ball")) return;
        // Only contacts with a relative vertical velocity of -1 or lower count, so slow or
        // sideways contacts are ignored.
        if (collision.relativeVelocity.y > -1) return;

        //Filter out ball colliding on boards right after ball reset
        if (collision.gameObject.transform.position.z > laneController.EndZPos)
        {
            return;
        }
        
        if (!ballToGutterSFX.isPlaying)
        {
            ballToGutterSFX.Play();
            StrikeActionReplayController.RecordSFX (ballToGutterSFX);
            Strike.PhotonSFXCommunicator.PlayAudioSource(ballToGutterSFX, 0f);
        }

        // The event is static, so it is shared by every gutter instance. It fires on each
        // qualifying contact, even when the sound was already playing.
        if (BallLandedInGutter != null)
        {
            BallLandedInGutter(this, EventArgs.Empty);
        }
    }
}
