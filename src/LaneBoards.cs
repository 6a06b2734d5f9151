/*
 * Sends lane board collisions to one of two assigned audio sources by tag, ball or pin. Volume
 * comes from the impact speed along the contact normals. Each play is also forwarded to the
 * network SFX communicator and the replay recorder.
 */
using UnityEngine;

public class LaneBoards : MonoBehaviour 
{
    public AudioSource ballToLaneSource;
    public AudioSource pinToLaneSource;

    void OnCollisionEnter(Collision otherCollision) 
    {
		if (otherCollision.gameObject.CompareTag ("Ball"))
		{
			ProcessBallCollision (otherCollision);
			return;
		}

		if (otherCollision.gameObject.CompareTag ("Pin")) 
		{
			ProcessPinCollision (otherCollision);
			return;
		}
    }

    private void ProcessBallCollision(Collision collision)
    {
		// Only ball impacts faster than about 7.75 units/s (squared speed 60) reach the sound.
		if (collision.relativeVelocity.sqrMagnitude < 60) {
			return;
		}

		var maxVelAlongContactNormal = 0f;

		foreach (var contact in collision.contacts) 
		{
			// Keeps the largest normal speed over all contacts, divided by 4: a normal speed of 2
			// gives volume 0.5, and 4 or more gives full volume.
			var velAlongNormal = Vector3.Dot(collision.relativeVelocity, contact.normal) / 4f;

			if (velAlongNormal > maxVelAlongContactNormal)
			{
				maxVelAlongContactNormal = velAlongNormal;
			}
		}

        //Ball to lane
        ballToLaneSource.volume = Mathf.Clamp01(maxVelAlongContactNormal);
        ballToLaneSource.pitch = 1;
        ballToLaneSource.Play();
        Strike.PhotonSFXCommunicator.PlayAudioSource(ballToLaneSource, 0.4f);
        StrikeActionReplayController.RecordSFX (ballToLaneSource);
    }

    private void ProcessPinCollision(Collision collision)
    {
        if (collision.relativeVelocity.sqrMagnitude < 0.05f) {
            return;
        }

        foreach (var contact in collision.contacts) 
        {
            var velAlongNormal = Vector3.Dot(collision.relativeVelocity, contact.normal);

            // The first contact whose normal speed exceeds 0.1 plays the pin sound at a volume
            // equal to that speed, capped at 1. Returning at once means one collision makes at
            // most one sound.
            if (velAlongNormal > 0.1f) 
            {
                var vol = Mathf.Clamp01 (velAlongNormal / 1);
                if (vol < 0.1f) 
                {
                    continue;
                }
                //Pin to lane
                pinToLaneSource.volume = vol;
                pinToLaneSource.pitch = 1;
                pinToLaneSource.Play();
                Strike.PhotonSFXCommunicator.PlayAudioSource(pinToLaneSource, 0.8f);
                StrikeActionReplayController.RecordSFX (pinToLaneSource);
                return;
            }
        }
    }
}
