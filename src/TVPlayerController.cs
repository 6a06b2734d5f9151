using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TVPlayerController : PlayerController
#if UNITY_TVOS
	, ITVMenuHandler, ITVPlayPauseHandler
#endif
{
    const float transitionDuration = 0.2f;

    public GameObject inputGuide;        // Use this for a quick input primer

    //------------------------------------------------------
    //  Swing Measurement variables
    //------------------------------------------------------
    float spinMeasureTimer;
    float spinMeasureInterval = 0.07f;
    float launchRemoteRoll = 0;

    //------------------------------------------------------
    //  Transition variables - for smoothing / interpolating the 
    //  changes to rotation / position
    //------------------------------------------------------
    float currentPitch;
    float targetPitch;
    float transitionVel;

    //------------------------------------------------------
    //  Debug reference - allows us to write data to the screen
    //  regarding the touch event positions, remote rotation etc
    //------------------------------------------------------
    public Text leftDebugLabel;
    public Text rightDebugLabel;

    //------------------------------------------------------
    //	General
    //------------------------------------------------------
    public float MaxSwingPitch
    {
        get
        {
            // While we're developing, some of the swings (particularly with heavier balls) do not reach
            // the opposite side of the hemicircle. To compensate we narrow the swing region.
            if (ball.maxSpeed < 14)
                return 75;
            else
                return 60;
        }
    }

    //------------------------------------------------------
    //  New Game
    //------------------------------------------------------
    public override void NewGame(PlayerGameInfo gameInfo)
    {
        base.NewGame(gameInfo);

        inputGuide.SetActive(false);
    }

    //------------------------------------------------------
    //  New Throw
    //------------------------------------------------------
    public override void NewThrow(PinLayout startingPinLayout)
    {
        base.NewThrow(startingPinLayout);

        ball.Reset();
        ball.transform.parent = transform;
        ball.transform.localPosition = Vector3.zero;
        ball.transform.localRotation = Quaternion.identity;

        currentPitch = 0;
        targetPitch = 0;

        ApplySwingTransform(0);         // Reset the rotation & position back to its default on the arm 
    }

    public override void StartThrow()
    {
        base.StartThrow();

        inputGuide.SetActive(true);

        Input.gyro.enabled = true;
        Input.gyro.updateInterval = 0.01f;      // 100hz
    }

    public override void FinishThrow()
    {
        base.FinishThrow();

        inputGuide.SetActive(false);

        if (Debug.isDebugBuild)
            Time.timeScale = 1.0f;

        Input.gyro.enabled = false;
    }

    //------------------------------------------------------
    //  Update
    //------------------------------------------------------
    void Update()
    {
        if (Mathf.Approximately(Time.deltaTime, 0.0f))
            return;

        if (state == ePlayerState.Wait)
            return;

        // Check that the pad is the currently selected UI element - in order to receive input
        if (EventSystem.current.currentSelectedGameObject != gameObject)
        {
            return;
        }

        // Check the remote input
        ProcessRemotePadTouchInput();
        ProcessRemotePadClickInput();
        ProcessMotionInput();               // This does the ball rotation based on orientation changes etc

        //	Debug
        if (leftDebugLabel != null)
        {

            // Debug, increase how fast to check
            if (Input.GetButtonUp("tvOS PlayPause"))
            {
                spinMeasureInterval += 0.01f;
                if (spinMeasureInterval > 0.15f)
                    spinMeasureInterval = 0.05f;
            }


            string dbgTxt = string.Empty;
            dbgTxt += "Gravity = " + Input.gyro.gravity;
            dbgTxt += "\nRoll = " + RollOfTVRemote();
            dbgTxt += "\nMeasure Interval = " + spinMeasureInterval;
            leftDebugLabel.text = dbgTxt;
        }

    }

    //-------------------------------------------------------
    //  Process the output from the Pad
    //
    //  Pad messsage handling is specified here:
    //  https://developer.apple.com/library/content/documentation/TVApplications/Input/InputControl/InputControl.html
    //-------------------------------------------------------
    Vector2 prevTouchPos;

    void ProcessRemotePadTouchInput()
    {
        if (Input.touchCount <= 0)
            return;

        var touch = Input.GetTouch(0);
        Vector2 touchPos = touch.position;

        switch (touch.phase)
        {
            case TouchPhase.Began:
                PadTouchBegan(touch.position);
                break;
            case TouchPhase.Moved:
                PadTouchMoved(touchPos, touchPos - prevTouchPos, touch.deltaTime);
                break;
            case TouchPhase.Ended:
                PadTouchEnded(touchPos);
                break;
            case TouchPhase.Canceled:
                PadTouchCancelled();
                break;
            default:
                break;
        }
        prevTouchPos = touchPos;
    }
    Vector2 padSessionDistance;     // Mostly used to work out what axis the user is interacting on

    void PadTouchBegan(Vector3 inputPos)
	{
        padSessionDistance = Vector2.zero;
	}

	void PadTouchMoved(Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime)
	{
		switch (state)
		{
			case ePlayerState.Wait:
				break;
			case ePlayerState.Look:	// Look around state, detect if the player has moved their 

                padSessionDistance.x += Mathf.Abs(Input.GetAxisRaw("tvOS Pad Horizontal"));
                padSessionDistance.y += Mathf.Abs(Input.GetAxisRaw("tvOS Pad Vertical"));

                if (padSessionDistance.x > 1.0f)	// They're shifting horizontally, set position state
				{
					float yAxis = Input.GetAxisRaw("tvOS Pad Vertical");
					if (yAxis < 0)	// Down means set direction
						state = ePlayerState.SetDir;
					else if (yAxis > 0) // Up means set position
						state = ePlayerState.SetPos;
				}
				break;
			case ePlayerState.SetDir:
				float rotAmt = inputMovement.x / Screen.width;
				Vector3 targetDir = transform.rotation.eulerAngles;
				if (targetDir.y >= 180)
					targetDir.y -= 360;

				targetDir.y += rotAmt * 12;
				float yLimit = 15;

                targetDir.y = Mathf.Clamp(targetDir.y, -yLimit, yLimit);

				Quaternion rot = Quaternion.identity;
				rot.eulerAngles = targetDir;
				transform.rotation = rot;

				break;
			case ePlayerState.SetPos:
				float moveAmt = inputMovement.x / Screen.width;
				float moveRange = 1.28f;
				Vector3 targetPos = transform.localPosition;
				targetPos.x += moveAmt * moveRange * 0.75f;

				float xLimit = laneController.Width * 0.5f;
				targetPos.x = Mathf.Clamp(targetPos.x, -xLimit, xLimit);

				transform.localPosition = targetPos;

				break;
			default:    // Swing: controlled by the onClick function
				break;
		}
	}

	void PadTouchEnded(Vector3 inputPos)
    {
		if (state == ePlayerState.SetDir || state == ePlayerState.SetPos)
			state = ePlayerState.Look;

		// Debug: pause the game when the ball is released
		if (Debug.isDebugBuild)
        {
            if (state == ePlayerState.LaunchedBall || state == ePlayerState.PinsToppled)
            {
                if (Mathf.Approximately(Time.timeScale, 1.0f))
                    Time.timeScale = 0.2f;
                else
                    Time.timeScale = 1.0f;
            }            
        }
    }

    void PadTouchCancelled()
    {
        if (state == ePlayerState.SetDir || state == ePlayerState.SetPos)
        {
            Debug.LogWarning("Touch cancelled whilst player was setting dir / pos.  Resetting to look");
            state = ePlayerState.Look;
        }
    }

    //--------------------------------------------------------
    //	Touch pad button output
    //--------------------------------------------------------
    void ProcessRemotePadClickInput()
	{
		if (Input.GetButtonDown("tvOS Pad Click"))
			RemotePadClickDown();
		else if (Input.GetButton("tvOS Pad Click"))
			RemotePadClick();
		else if (Input.GetButtonUp("tvOS Pad Click"))
			RemotePadClickUp();
	}

    void RemotePadClickDown()
    {
        // Check for pin layout zoom first
        if (camDirector.cameraAngle == CameraDirector.eCameraAngle.PinLayout)
        {
            camDirector.TogglePinLayoutZoom();
            return;
        }

        // If looking / setting position / setting direction, transition to swing
        if (state == ePlayerState.Look || state == ePlayerState.SetDir || state == ePlayerState.SetPos)
        {
            BeginSwing();
        }
    }

    void RemotePadClick()
    {
        if (state == ePlayerState.Swing)
        {
            // Determine what to rotate the ball by - arm is 0.75m 
            targetPitch = SwingPitchOfTVRemote();
        }
    }

    void RemotePadClickUp()
    {
        // Check for pin layout zoom
        if (camDirector.cameraAngle == CameraDirector.eCameraAngle.PinLayout)
        {
            camDirector.TogglePinLayoutZoom();
            return;
        }

        if (state == ePlayerState.Swing)
        {
            // Finalise the swing
            Swing();
        }
    }

    //--------------------------------------------------------
    //	Process other input such as the pad Position (rotational) or the click button
    //--------------------------------------------------------
    void ProcessMotionInput()
	{
		switch (state)
		{
			case ePlayerState.Wait:
				break;
			case ePlayerState.Look:
			case ePlayerState.SetDir:
			case ePlayerState.SetPos:
                    // Transition between the 0 and final ball positions
			    case ePlayerState.Swing:
                    currentPitch = Mathf.SmoothDamp(currentPitch, targetPitch, ref transitionVel, 0.05f);
                    ApplySwingTransform(currentPitch);
				break;
            case ePlayerState.LaunchedBall:
                if (spinMeasureTimer > 0)
                {
                    spinMeasureTimer -= Time.deltaTime;
                    if (spinMeasureTimer <= 0)
                    {
                        float finishRoll = RollOfTVRemote();
                        float deltaAngle = finishRoll - launchRemoteRoll;

                        // This is just the min / max of the player at this point in time
                        float spinSpeed = deltaAngle / spinMeasureInterval;
                        spinSpeed *= Mathf.Deg2Rad;

                        Vector3 spinAxis = new Vector3(0.3f, 0, 1);
                        spinAxis.Normalize();

                        // If the spin is negative, we need to invert the axis to get the angle to spin correctly
                        if (spinSpeed < 0)
                            spinAxis.x *= -1;

                        Vector3 spinDir = spinAxis * spinSpeed;

                        SpinBall(spinDir);

                        if (rightDebugLabel != null)
                        {
                            string dbgTxt = rightDebugLabel.text;
                            dbgTxt += "\nFinish Roll = " + finishRoll;
                            dbgTxt += "\nDelta Angle = " + deltaAngle;
                            dbgTxt += "\n";
                            dbgTxt += "\nSpin Speed = " + spinSpeed;

                            Rigidbody body = ball.GetComponent<Rigidbody>();
                            dbgTxt += "\nAngular Vel = " + body.angularVelocity;
                            dbgTxt += "\nMax Angular Vel = " + body.maxAngularVelocity;

                            rightDebugLabel.text = dbgTxt;
                        }
                    }
                    else
                    {
                        float currentRoll = RollOfTVRemote();
                        ball.transform.localRotation = Quaternion.identity;
                        ball.transform.Rotate(0, 0, currentRoll);
                    }
                }
                break;
            default:
				break;
		}
	}

    //-------------------------------------------------------
    //  Execute the menu / home button behaviour depending on the state
    //-------------------------------------------------------
    public void OnTVMenu(BaseEventData baseEventData)
	{
		if (state == ePlayerState.Look)
        {
            ExecuteEvents.Execute(camDirector.GameUI.menuButton, null, ExecuteEvents.submitHandler);
        }
	}

	public void OnTVPlayPause(BaseEventData baseEventData)
    {
        ExecuteEvents.Execute(camDirector.GameUI.pauseButton, null, ExecuteEvents.submitHandler);
	}

    //------------------------------------------------------
    //  Length of the arm holding the ball
    //------------------------------------------------------
    float ArmLength()
    {
        return 0.75f;
    }

	void ApplySwingTransform(float pitch)
    {
        // Apply the calcs
        Transform ballTransform = ball.transform;
        ballTransform.localPosition = Vector3.zero;
        ballTransform.localRotation = Quaternion.identity;

        // Translate to the limb end - limb length = 0.75m
        ballTransform.Translate(0, ArmLength(), 0);

        // Rotate the final output
        ballTransform.Rotate(pitch, 0, 0);

        // Translate downwards to get the contact point to the ground
        ballTransform.Translate(0, -ArmLength() + 0.015f, 0);        // Size of the ball radius
    }

    //------------------------------------------------------
    //  Given the current gyro position, work out its spherical position
    //  in the range of the swing angles
    //------------------------------------------------------
    float SwingPitchOfTVRemote()
    {
        Vector3 gravDir = Input.gyro.gravity;   // 0,-1,0 upright

        // Rotate the vec so that the spherical angles are more predictable
        // and aligned with an X Axis pitch.
        gravDir.x = 0;
        gravDir.y = -gravDir.y;
        gravDir.Normalize();
        
        // Get a spherical pitch based on the gravity points, which gives the pitch
        // dependent on which direction its facing on the z-axis
        float dot = Vector3.Dot(gravDir, Vector3.down);
        float swingAngle = Mathf.Acos(dot) * Mathf.Rad2Deg;

        // If the tip is below 0 on the x-axis, then it's a negative angle
        if (gravDir.y < 0)
        {
            // If the tip is towards the player, we need to invert summarily
            if (gravDir.z < 0)
                swingAngle *= -1;
        }
        else
        {
            // Okay, slightly more complicated here
            // The ball pitch angle is clamped above 0.8 on the Z axis, as in it must be pitched down
            // 75 degrees to be left of the player, or -75 degrees for a 'right' shot
            if (gravDir.z < 0.8f)
                swingAngle *= -1;
        }

        // Damping:  The physical limitation of the posisble range is MaxSwingRange
        // So we'll clamp the swingAngle and work out the damping needed.
        float boundsAngle = MaxSwingPitch * 0.75f;

        // Note:  The swingangle is somewhat slack via the degrees because of user error, so to map it to the 75 degree boundary accurately
        // we clamp it in the range of 0 to 2 times the bounds angle.  Eg. if the boundsAngle is 45 degrees, then the range for clamping is
        // 0 to 90.  This lets us normalise the swingAngle with regard to this value then.
        // If the normalised output is over 1, its bound to a damping effect.
        float swingAngleNormalisedOverBound = Mathf.Abs(swingAngle) / boundsAngle;

        if (swingAngleNormalisedOverBound > 1)
        {
            // We want to clamp above 1 so we can apply an effect
            swingAngleNormalisedOverBound = Mathf.Clamp(swingAngleNormalisedOverBound, 0, 2);

            // As we're above one, we'll take 1 off the value to rationalise the start and end values for the damp t calc
            float tClamped = swingAngleNormalisedOverBound - 1;

            // Damping function is t / x^2
            // This means that as t approaches its max value (1) the damping yield will be at its maximum (0.25) - beyond it will remain clamped at the same output
            float dampYield = (tClamped / (swingAngleNormalisedOverBound * swingAngleNormalisedOverBound));

            // Damp yield is within 0 and 0.25
            swingAngleNormalisedOverBound = 1.0f + dampYield;  

            // Reverse back into degree
            if (swingAngle < 0)
                swingAngleNormalisedOverBound *= -1;

            swingAngle = swingAngleNormalisedOverBound * boundsAngle;
        }

        return swingAngle;
    }

    //------------------------------------------------------
    //  Work out the horizontal roll of the remote
    //------------------------------------------------------
    float RollOfTVRemote()
    {
        Vector3 gravDir = Input.gyro.gravity;   // 0,-1,0 upright

        // Rotate the vec so that the spherical angles are more predictable
        // and aligned with an X Axis pitch
        gravDir.y = 0;
        gravDir.Normalize();

        // Get a spherical roll based on the gravity points, which gives the roll
        // dependent on which direction its facing on the z-axis
        float dot = Vector3.Dot(gravDir, Vector3.back);
        float rollAngle = Mathf.Acos(dot) * Mathf.Rad2Deg;

        // if the tip is towards the wrist / pointing away from the player, we need to invert summarily
        if (gravDir.x > 0)
            rollAngle *= -1;

        return rollAngle;
    }


    //------------------------------------------------------
    //  Swing it baby, deactivate all the swing related UI material
    //------------------------------------------------------
    void Swing()
    {
        // Swing state check, work out what to do with the ball as it leaves the player
        float swingPitch = SwingPitchOfTVRemote();

        // Apply the transform so that the ball shoots in the right direction
        ApplySwingTransform(swingPitch);

        // Measure to see if they've moved way past the arm, this is a cancel
        // The pitch is damped past 0.75 of the range, so a pitch of MaxSwingPitch comes back as 0.890625 of it
        if (Mathf.Abs(swingPitch) > MaxSwingPitch * 0.890625f)
        {
            if (rightDebugLabel != null)
            {
                string dbgTxt = string.Empty;
                dbgTxt += "Cancelling swing, pitch too high";
                dbgTxt += "Pitch = " + swingPitch;
                rightDebugLabel.text = dbgTxt;
            }
            CancelSwing();
            return;
        }

        // Prepare the velocity angle
        Vector3 vecVel = ball.transform.forward;    // We're using the forward instead of updog because it can make the regulator numbers easier to use sometimes

        // Adjust this pretty significantly.  We want to launch it in that direction, but we don't want much elevation
        vecVel.y *= 0.1f;            // Initially code was -y -1 -1 returning 0.094, so we're trying to get close to that mag. 0.1
        vecVel.y = Mathf.Max(0.1f, vecVel.y);
        vecVel.Normalize();

        // Get a force metric based on the throw speed
        float throwSpeed = Input.gyro.userAcceleration.y;

        // At the moment, the impact of the speed is different on the two sides - this is fine for now

        //--------------------------------
        // Data recording:
        //	Minimum:	1.4 - 1.5
        //	Maximum:	budget1 = 12.1 - 12.2
        //				budget2 = 10.8
        //				budget5 = 7.0 - 7.1
        //--------------------------------
        // Ball weight 1

        //  On The right, setting the throw speed raw to WAY lower than the lower bounds
        if (ball.maxSpeed < 14)
            throwSpeed *= 1.2f;
        else
            throwSpeed *= 1.75f;


        //  If the player is not able to make the mimimum throw, cancel the swing
        if (throwSpeed < ball.minSpeed)
        {
            if (rightDebugLabel != null)
            {
                string dbgTxt = string.Empty;
                dbgTxt += "Cancelling swing, user attempted to throw too slowly - assuming they were restarting their throw";
                dbgTxt += "Throw speed = " + throwSpeed;
                rightDebugLabel.text = dbgTxt;
            }

            CancelSwing();
            return;
        }
        else if (throwSpeed > ball.maxSpeed)
        {
            // Allow a little head room, but limit the actual velocity to the max
            if (throwSpeed <= ball.maxSpeed * 1.5f)
            {
                float newVel = ball.maxSpeed;
                newVel += (throwSpeed - ball.maxSpeed) * 0.1f;
                throwSpeed = newVel;
            }
            else
            {
                // Cancel it, its a miss
                if (rightDebugLabel != null)
                {
                    string dbgTxt = string.Empty;
                    dbgTxt += "Cancelling swing, user attempted to throw too quickly";
                    dbgTxt += "Throw speed = " + throwSpeed;
                    rightDebugLabel.text = dbgTxt;
                }
                CancelSwing();
                return;
            }
        }

        Vector3 throwVel = vecVel * throwSpeed;
        LaunchBall(throwVel);

        launchRemoteRoll = RollOfTVRemote();
        spinMeasureTimer = spinMeasureInterval;


        // Debug
        if (rightDebugLabel != null)
        {
            string dbgTxt = string.Empty;
            dbgTxt += "\nGyro.Gravity = " + Input.gyro.gravity;
            dbgTxt += "\nGyro.Accel = " + Input.gyro.userAcceleration;
            dbgTxt += "\nGyro.Accel.Mag = " + Input.gyro.userAcceleration.magnitude;
            dbgTxt += "\n";
            dbgTxt += "\nThrow Dir = " + vecVel;
            dbgTxt += "\nThrow Speed = " + throwSpeed;
            dbgTxt += "\n";
            dbgTxt += "\nLaunch Roll = " + launchRemoteRoll;
            rightDebugLabel.text = dbgTxt;
        }
    }

    //------------------------------------------------------
    //  Swing the ball in a straight line 
    //  No mater what the input is, swing the ball.
    //  Used in quick debugging
    //------------------------------------------------------
    const float debugBallSpeed = 9.0f;
    void DebugSwing()
    {
        // Apply a transform, nice and high and to the left
        Transform ballTransform = ball.transform;
        ballTransform.localPosition = new Vector3(0.425f, 0.1f, 0);
        ballTransform.localRotation = Quaternion.identity;

        Vector3 velocity = Vector3.forward * debugBallSpeed;
        LaunchBall(velocity);

        // Spin the ball according to the slider
        float spinSpeed = ball.maxSpinSpeedRad * 0.75f;

        Vector3 spinAxis = new Vector3(0.3f, 0, 1);
        spinAxis.Normalize();

        // If the spin is negative, we need to invert the axis to get the angle to spin correctly
        if (spinSpeed < 0)
            spinAxis.x *= -1;

        Vector3 spinDir = spinAxis * spinSpeed;

        SpinBall(spinDir);

        launchRemoteRoll = 0;
        spinMeasureTimer = 0;

        // Debug
        if (rightDebugLabel != null)
        {
            string dbgTxt = string.Empty;
            dbgTxt += "\nSpin Speed = " + spinSpeed;
            dbgTxt += "\nLinear Vel = " + velocity;
            dbgTxt += "\nAngular Vel = " + spinDir;
            rightDebugLabel.text = dbgTxt;
        }
    }

    //------------------------------------------------------
    //  Initiate some of the stuff that is called during a swing
    //------------------------------------------------------
    void BeginSwing()
    {
        state = ePlayerState.Swing;

		if (camDirector != null)
			camDirector.GameUI.HideAnimated();		// Hide all the game UI - we don't want anything interfering with the throw

		inputGuide.SetActive(false);

		targetPitch = SwingPitchOfTVRemote();

        audioSource.PlayOneShot(grabSFXClip, 1.0f);
    }

	void CancelSwing()
	{
		state = ePlayerState.Look;

		if (camDirector != null)
			camDirector.GameUI.ShowAnimated();

		inputGuide.SetActive(true);
        
        targetPitch = 0;
    }

    //------------------------------------------------------
    //  Actual state positions
    //------------------------------------------------------
    void LaunchBall(Vector3 linearVel)
    {
        state = ePlayerState.LaunchedBall;

        // Detach the ball from the player 
        ball.transform.parent = transform.parent;

        // Launch the lad
        ball.Launch(linearVel);

        audioSource.PlayOneShot(throwSFXClip, 0.3f);
    }

    void SpinBall(Vector3 angularVel)
    {
        ball.Spin(angularVel);
    }
}
