using UnityEngine;

/// <summary>
/// Moves the local bowler's view from behind the bowler toward the pins as the ball travels, in one
/// of two modes.
/// </summary>
public class FirstPersonCamera : StrikeCamera 
{
	const string CameraShouldFollowBallKey = "CameraShouldFollowBall";

	bool isHeadPinPresent = false;
	
	// The Bowl Angle Mode determines how the Camera adapts to the ball's angle.

	eBowlAngleMode bowlAngleMode;

	void Awake()
	{
		// Read the user's last Follow Ball setting and use it to set the BowlAngleMode towards Follow Ball or Normal.

		if(PlayerPrefs.HasKey(CameraShouldFollowBallKey))
	  	{
	  		// The stored int is cast straight to the enum without a range check.
	  		bowlAngleMode = (eBowlAngleMode)PlayerPrefs.GetInt(CameraShouldFollowBallKey);
	  	}
	  	else
	  	{
	  		if(StrikeDevice.IsTV)
	  		{
				// Goes through the setter, so the default is also saved to PlayerPrefs on first
				// run.
				BowlAngleMode = eBowlAngleMode.Follow;
	  		}
	  		else
	  		{
				BowlAngleMode = eBowlAngleMode.Normal;
	  		}
	  	}
	}

	void LateUpdate()
	{
		// Nothing to follow until SetTargetBowler gives a bowler; the camera keeps its last
		// transform.
		if(targetBowler == null)
		{
			return;
		}

		switch(bowlAngleMode)
		{
			case eBowlAngleMode.Normal:
				{
					float weight = NormalWeightForBallPosition(targetBowler.ball.transform.position);
					
					// This smooth step function is to get a little more time down on the Start Position before starting the Finish Position Motion.
					weight = Mathf.SmoothStep(0, 1, weight);

					InterpolateNormalStartFinishBowlingTransform(weight);
					break;
				}
			
			case eBowlAngleMode.Follow:
				{
					float weight = FollowWeightForBallPosition(targetBowler.ball.transform.position);
					
					// This bezier function is to get a little more time down on the Finish Position before starting the Start Position Motion.
					
					weight = BezierPointForFloat(0, 0.2f, 0.91f, 1, weight);
					
					InterpolateFollowStartFinishBowlingTransform(weight);
					break;
				}
		}
	}
	
	public eBowlAngleMode BowlAngleMode
	{
		get
		{
			return bowlAngleMode;
		}
		
		set
		{
			bowlAngleMode = value;
			PlayerPrefs.SetInt(CameraShouldFollowBallKey, (int)bowlAngleMode);
			PlayerPrefs.Save();
		}
	}

	public void StartThrow(PlayerThrowInfo throwInfo)
	{
		// Read at the start of each throw; the Normal mode decides from it whether to swing to the
		// lane center.
		isHeadPinPresent = throwInfo.StartingPinLayout.isHeadPinPresent();
	}
	
	void InterpolateNormalStartFinishBowlingTransform(float weight)
	{
		// Use a fixed field of view.
		cam.fieldOfView = 35.0f;
		
		// We need to get the bowling hand position to set the start position and make it a matter of
		// the angle we set the ball to as it comes up off the foul line.
		Vector3 startPosition = targetBowler.transform.localPosition;
		
		// Start the camera at the center of the lane, at the base level of the bowler's eyes,
		// and a little over two feet behind the bowler.
		startPosition.y = 0.44f; // Forefinger Level is about one foot lower than eye level.
		
		// Finish position will always be the same for consistency and ball angle simulation.
		Vector3 finishPosition = new Vector3(startPosition.x, startPosition.y, 0);
		// The finish point is a fixed 2 units past the foul line, whatever the ball position,
		// before the pull-back below.
		finishPosition.z = laneController.FoulLineZPos + 2.0f;
		
		// With the head pin present the view finishes at the center of the lane,
		// otherwise it stays in line with the bowler.
		if(isHeadPinPresent)
		{
			finishPosition.x = 0.0f; // Force the view to put the headpin (or imaginary head pin) in the center.
		}
		
		Vector3 absolutePosition = Vector3.Lerp(startPosition, finishPosition, weight);
		
		transform.localPosition = absolutePosition;
		
		// Simulate the angle of the ball rolling up towards the foul line.
		Quaternion bowlerRotation = targetBowler.transform.localRotation;
		
		if(isHeadPinPresent)
		{
			// With no head pin the camera keeps the bowler's rotation, so it stays aimed along the
			// bowler's line.
			transform.localRotation = Quaternion.Slerp(bowlerRotation, Quaternion.identity, weight);
		}
		else
		{
			transform.localRotation = bowlerRotation;
		}
		
		// Pitch up a little to get the camera above the bowling lane.
		transform.Rotate(7.5f, 0, 0);
		
		// Pull back a little to bring the camera behind the knees.
		transform.Translate(0, 0, -2.5f);
	}
	
	void InterpolateFollowStartFinishBowlingTransform(float weight)
	{
		// Set separate field of view values for the start root and the finish and lerp
		// between them.
		cam.fieldOfView = Mathf.Lerp(35.0f, 40.0f, weight);
		
		// We need to get the bowling hand position to set the start position and make it a matter of
		// the angle we set the ball to as it comes up off the foul line.
		Vector3 startPosition = targetBowler.transform.localPosition;
		
		// Start the camera at the center of the lane, at the base level of the bowler's eyes,
		// and a little over two feet behind the bowler.
		startPosition.y = 0.44f; // Forefinger Level is about one foot lower than eye level.
		
		// Ends just short of the head pin and low over the lane; x is 0, so the view centers on
		// the lane.
		Vector3 finishPosition = new Vector3(0, 0.152f, pinSetter.headPinPos.z - 0.2f);

		Vector3 absolutePosition = Vector3.Lerp(startPosition, finishPosition, weight);

		transform.localPosition = absolutePosition;

		// Simulate the angle of the ball rolling up towards the foul line.
		Quaternion bowlerRotation = targetBowler.transform.localRotation;

		transform.localRotation = Quaternion.Slerp(bowlerRotation, Quaternion.identity, weight);
		
		// Pitch up a little to get the camera above the bowling lane.
		float startingPitch = 7.5f;
		float finishingPitch = 10f;
		
		float startTranslate = -2.5f;
		float finishTranslate = -2.1f;

		// Wider lanes finish lower and 4.8 back instead of 2.1 so more of the lane stays in frame.
		if(laneController.Width > 2.0f)
		{
			finishingPitch = 6.5f;
			finishTranslate = -4.8f;
		}

		float pitch = Mathf.Lerp(startingPitch, finishingPitch, weight);
		transform.Rotate(pitch, 0, 0);
		
		// Pull back a little to bring the camera behind the knees.
		float translate = Mathf.Lerp(startTranslate, finishTranslate, weight);
		transform.Translate(0, 0, translate);
	}
	
	
}
