using UnityEngine;
	
/// <summary>
/// Follows a remote bowler's throw from behind their lane.
/// </summary>
public class OnlineBowlerCamera : StrikeCamera
{
	void LateUpdate()
	{
		if(targetBowler == null)
		{
			return;
		}
		
		// The ball's z component interpolates from the target bowler's lane foul line
		// down to the head pin tip to calculate a smooth step animation weight.
		
		Vector3 ballPosition = targetBowler.ball.transform.position;

		// Clamping keeps the weight in 0..1 for balls behind the foul line or past the head pin.
		ballPosition.z = Mathf.Clamp(ballPosition.z, laneController.FoulLineZPos, pinSetter.headPinPos.z);
		
		float weight = Mathf.InverseLerp(laneController.FoulLineZPos, pinSetter.headPinPos.z, ballPosition.z);
		
		weight = Mathf.SmoothStep(0, 1, weight);
		
		InterpolateStartFinishBowlingTransform(weight);
	}

	void InterpolateStartFinishBowlingTransform(float weight)
	{	
		// Use a fixed field of view.
		cam.fieldOfView = 40.0f;
		
		// Slerp between the start and finish rotations built from Euler angles.
		Vector3 startPosition = Vector3.zero;
		Vector3 startAngles = new Vector3(6.5f, 4.8f, 0);
		
		// The camera starts level with the opposite bowler, just off to one side.
		Transform oppositeBowler = targetBowler.transform.parent;
		
		startPosition.x = oppositeBowler.position.x;
		
		// Offsets 0.4 to the side away from this camera's parent and mirrors the yaw, so the view
		// angles in toward the lane.
		if(transform.parent.position.x < startPosition.x)
		{
			startPosition.x -= 0.4f;
		}
		else
		{
			startPosition.x += 0.4f;
			startAngles.y *= -1;
		}
		
		startPosition.y = 0.85f;
		startPosition.z = -12.6f;
		
		Vector3 finishPosition = startPosition;
		// The finish position is always 10 units further down the lane than the start.
		finishPosition.z += 10.0f;
		
		Vector3 finishAngles = startAngles;
		finishAngles.y = 0.0f;
		
		transform.position = Vector3.Lerp(startPosition, finishPosition, weight);
		// Slerps from yaw ±4.8 to no yaw while pitch stays at 6.5.
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(startAngles),
		                                           Quaternion.Euler(finishAngles), weight);
	}
}
