using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Touch player controller.
/// A PlayerController implementation that is made to work on touch-sreen iOS and Android devices.
/// </summary>
public class TouchPlayerController : PlayerController
{
	public GameObject inputGuide;

	private Rect forwardSwingInputRect;
	private Rect backSwingInputRect;
	private float minNormYMovementForSample;

	private Vector2 configuredScreenSize = Vector2.zero;

	private Vector3 prevMousePos;
	private Vector2 prevTouchPos;

	private List<SwingInputSample> swingInputSamples = new List<SwingInputSample>();

	private Coroutine checkInputRectsRoutine;

	/// <summary>
	/// Only the first touch is read, so multitouch is turned off to keep a second finger from
	/// changing touch 0.
	/// </summary>
	void Start() 
	{
		Input.multiTouchEnabled = false;
	}

	public override void NewGame( PlayerGameInfo gameInfo )
	{
		base.NewGame( gameInfo );

		inputGuide.SetActive( false );
	}


	public override void NewThrow( PinLayout startingPinLayout )
	{
		base.NewThrow( startingPinLayout );
		
		ApplySwingTransform( 0.0f );
	}
	

	public override void StartThrow()
	{
		base.StartThrow();

		inputGuide.SetActive( true );

		checkInputRectsRoutine = StartCoroutine( CheckInputRects() );
	}


	public override void FinishThrow()
	{
		base.FinishThrow();

		StopCoroutine( checkInputRectsRoutine );

		if( Debug.isDebugBuild )
		{
			// Restore time scale
			Time.timeScale = 1.0f;
		}
	}


	public override void FinishTurn()
	{
		base.FinishTurn();

		inputGuide.SetActive( false );
	}


	/// <summary>
	/// Input rects are rebuilt whenever the screen size changes, checked every 0.1 s, until the
	/// ball is launched. configuredScreenSize starts at zero, so the first pass always configures.
	/// </summary>
	private IEnumerator CheckInputRects()
	{
		while( state != ePlayerState.LaunchedBall )
		{
			if( !Mathf.Approximately(configuredScreenSize.x, Screen.width) ||
			    !Mathf.Approximately(configuredScreenSize.y, Screen.height) )
			{

				ConfigureInputRects();

				configuredScreenSize.x = Screen.width;
				configuredScreenSize.y = Screen.height;
			}

			yield return new WaitForSeconds( 0.1f );
		}
	}


	/// <summary>
	/// On a 480 px high screen the swing area is 300 px tall. The back-swing rect covers y 0 to 150
	/// and the forward rect covers y 150 to 300. The minimum sample movement is 5 px there and
	/// scales with height, so it is 10 px at 960.
	/// </summary>
	private void ConfigureInputRects()
	{
		float interSwingInputAreaNormHeight = 0.5f;

		Rect swingInputRect = new Rect();
		swingInputRect.x     = Screen.width * 0.1f;
		swingInputRect.y     = 0;
		swingInputRect.width = Screen.width - (swingInputRect.x * 2.0f);
		swingInputRect.height = (Screen.height * 0.625f);

		backSwingInputRect   = new Rect();
		backSwingInputRect.x     = swingInputRect.x;
		backSwingInputRect.y     = swingInputRect.y;
		backSwingInputRect.width = swingInputRect.width;
		backSwingInputRect.height = swingInputRect.height * (1.0f - interSwingInputAreaNormHeight);

		forwardSwingInputRect   = new Rect();
		forwardSwingInputRect.x     = swingInputRect.x;
		forwardSwingInputRect.y     = backSwingInputRect.yMax;
		forwardSwingInputRect.width = swingInputRect.width;
		forwardSwingInputRect.height = swingInputRect.height - backSwingInputRect.height;

		// The threshold is compared with raw per-event pixel movement in Swing. It is in pixels,
		// not normalised.
		minNormYMovementForSample = 5.0f * (Screen.height/480.0f);
	}


	private bool IsInputPosHittingBall( Vector3 inputPos )
	{
		// Raycast into the scene from input position
		Ray ray = camDirector.firstPersonCamera.cam.ScreenPointToRay( inputPos );
		RaycastHit[] hits = Physics.RaycastAll( ray );
		
		// Check for hitting ball
		foreach( RaycastHit hit in hits )
		{
			if( hit.collider.gameObject == ball.gameObject )
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Inputs are gated in order: a zero frame delta, the Wait state, then a selected UI object all
	/// skip processing. The editor reads the mouse and devices read touch.
	/// </summary>
	void Update()
	{
		if( Mathf.Approximately(Time.deltaTime, 0.0f) )
		{
			return; // Too early to process inputs
		}

		if( state == ePlayerState.Wait )
		{
			return; // Not ready to process inputs yet
		}

		if( EventSystem.current.currentSelectedGameObject != null )
		{
			return; // Ignore inputs - interacting with UI
		}

		if( Application.isEditor )
		{
			ProcessMouseInput();
		}
		else
		{
			ProcessTouchInput();
		}
	}


	/// <summary>
	/// prevMousePos is updated every frame, even with no button held, so the first drag delta is
	/// measured from the previous frame's position.
	/// </summary>
	void ProcessMouseInput()
	{
		Vector3 mousePos = Input.mousePosition;

		if ( Input.GetMouseButtonDown(0) )
		{
			// Mouse down
			InputBegan( mousePos );
		}
		else if( Input.GetMouseButton(0) )
		{
			// Mouse drag
			InputMoved( mousePos, 
			            mousePos-prevMousePos, 
			            0.0f );
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
			// Mouse up
			InputEnded( mousePos );
		}

		prevMousePos = mousePos;
	}


	void ProcessTouchInput()
	{
		if( Input.touchCount <= 0 )
		{
			return; // Early out
		}

		Touch touch = Input.GetTouch(0);
		Vector2 curPos = touch.position;
		switch( touch.phase )
		{
		case TouchPhase.Began:
			InputBegan( touch.position );
			break;

		case TouchPhase.Moved:
			InputMoved( curPos, 
			            curPos-prevTouchPos, 
			            touch.deltaTime );
			break;

		case TouchPhase.Ended:
			InputEnded( curPos );
			break;

		case TouchPhase.Canceled:
			TouchCancelled();
			break;

		case TouchPhase.Stationary:
			break; // no state change necessary
		}

		prevTouchPos = curPos;
	}


	public void InputBegan( Vector3 inputPos )
	{
		switch( state )
		{
		case ePlayerState.Wait:
			// Not ready to accept inputs yet
			break;

		case ePlayerState.Look:
			
			// Check for hitting ball
			if( IsInputPosHittingBall(inputPos) )
			{
				// Hit ball - move to "Swing" state
				BeginSwing();
				swingInputSamples.Clear();
				break;
			}

			// Check for hit position swing area
			if( inputPos.y < forwardSwingInputRect.yMin )
			{
				state = ePlayerState.SetPos;
				break;
			}
			
			// Check for hit direction swing area
			if( inputPos.y < forwardSwingInputRect.yMax )
			{
				state = ePlayerState.SetDir;
				break;
			}

			// Do nothing
			break;

		case ePlayerState.SetDir:
			break; // Waiting for mouse / finger to up

		case ePlayerState.SetPos:
			break; // Waiting for mouse / finger to up

		case ePlayerState.Swing:
			break; // Already swinging

		case ePlayerState.LaunchedBall:
			break; // Ignore - touches cannot affect the ball after release

		case ePlayerState.PinsToppled:
			break; // Ignore - not expecting any touches after the throw
		}
	}


	public void InputMoved( Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime )
	{
		switch( state )
		{
		case ePlayerState.Wait:
			// Not ready to accept inputs yet
			break;

		case ePlayerState.Look:
			// Waiting for inputBegan event to advance to one of the swing states
			break;

		case ePlayerState.SetDir:
			// Rotate the player
			float xNormMovement = (inputMovement.x/Screen.width);
			
			// Euler y comes back in 0 to 360, so 350 becomes -10 before clamping to the ±15 degree
			// range.
			Vector3 playerEulers = transform.rotation.eulerAngles;
			if( playerEulers.y >= 180 )
				playerEulers.y -= 360; // Treat player's starting at 180 as -180 in this case
			
			// Dragging the full screen width turns the player 20 degrees.
			playerEulers.y += xNormMovement * 20.0f;
			
			float maxAngle = 15.0f;
			playerEulers.y = Mathf.Clamp( playerEulers.y, -maxAngle, maxAngle );
			
			Quaternion q = Quaternion.identity;
			q.eulerAngles = playerEulers;
			transform.rotation = q;

			ApplySwingTransform( 0.0f );
			break;

		case ePlayerState.SetPos:
			float maxWidthMoveSpeed = 1.28f;
			// Dragging the full screen width moves the player 1.28 units sideways, kept within
			// half the lane width either side.
			float xMovementSpeed = (inputMovement.x/Screen.width) * maxWidthMoveSpeed;

			Vector3 localPos = transform.localPosition;
			localPos.x += xMovementSpeed;
			
			float maxX = laneController.Width * 0.5f;
			localPos.x = Mathf.Clamp( localPos.x, -maxX, maxX );

			transform.localPosition = localPos;

			ApplySwingTransform( 0.0f );
			break;

		case ePlayerState.Swing:

			// Calculate normalised input position
			Vector2 normInputPos = new Vector2();
			// Back-swing positions map y to -1..0 and forward-swing positions map y to 0..1. x
			// maps to -1..1 across the rect width, so reaching y 1 counts as release.
			if(backSwingInputRect.Contains(inputPos))
			{
				float backSwingInputCentreX = (backSwingInputRect.width*0.5f) + backSwingInputRect.x;

				normInputPos.x = (inputPos.x - backSwingInputCentreX) / (backSwingInputRect.width*0.5f );
				normInputPos.y = ((inputPos.y-backSwingInputRect.y)/backSwingInputRect.height) - 1.0f;
			}
			else
			{
				float forwardSwingInputCentreX = (forwardSwingInputRect.width*0.5f) + forwardSwingInputRect.x;
				
				normInputPos.x = (inputPos.x - forwardSwingInputCentreX) / (forwardSwingInputRect.width*0.5f );
				normInputPos.y = (inputPos.y-forwardSwingInputRect.y)/forwardSwingInputRect.height;
			}

			if( normInputPos.y >= 1.0f )
			{
				// Finger has released
				InputEnded( inputPos );
			}
			else
			{
				BallController b = ball;

				b.transform.position = transform.position;
				b.transform.rotation = transform.rotation;
				
				ApplySwingTransform( normInputPos.y );

				normInputPos.x = Mathf.Clamp( normInputPos.x, -1.0f, +1.0f );
				// A finger at the rect's right edge (x = 1) spins the ball -200 degrees about its
				// forward axis.
				float ballSpinAngle = normInputPos.x * -200.0f;
				b.transform.Rotate( 0, 0, ballSpinAngle );

				// Only steady upward movement is sampled. A slower step clears the list, so the
				// throw is measured only from the last continuous push.
				if( inputMovement.y >= minNormYMovementForSample )
				{
					// Sample this swing input position
					SwingInputSample sample = new SwingInputSample();
					sample.timeStamp = Time.time;
					sample.position = b.transform.position;
					sample.rotation = b.transform.rotation;
					sample.spinAngle = ballSpinAngle;
		
					swingInputSamples.Add( sample );
				}
				else
				{
					// Cancel any previous input samples
					// User instead paused and restarted their swing
					swingInputSamples.Clear();
				}				
			}
			break;

		case ePlayerState.LaunchedBall:
			break; // Ignore - touches cannot affect the ball after release

		case ePlayerState.PinsToppled:
			break; // Ignore - not expecting any touches after the throw
		}
	}


	public void InputEnded( Vector3 inputPos )
	{
		switch( state )
		{
		case ePlayerState.Wait:
			// Not ready to accept inputs yet
			break;

		case ePlayerState.Look:
			// Waiting for inputBegan event to advance to one of the swing states
			break;

		case ePlayerState.SetDir:
		case ePlayerState.SetPos:
			// Return to looking state
			state = ePlayerState.Look;
			break;

		case ePlayerState.Swing:
			// Attempt to throw

			// At least two input samples are required to determine the throw motion
			// Ensure that this number of inputs is always maintained
			if( swingInputSamples.Count < 2 )
			{
				if( Debug.isDebugBuild )
				{
					Debug.Log( "Cancelling swing, only has " + swingInputSamples.Count + " input sample(s)" );
				}
				CancelSwing();
				break; // Early out


			}

			int inputSampleAverageCount = 5; // Number of samples to average velocity over
			// With 8 samples the end index is 7 and the start index is 2. With 2 samples they are
			// 1 and 0, so the start and end samples always differ.
			int endIndex = Mathf.Max( swingInputSamples.Count - 1, 1 ); // ensure not to match the first sample
			int startIndex = Mathf.Max( endIndex - inputSampleAverageCount, 0 );

			SwingInputSample startSwingInput = swingInputSamples[ startIndex ];
			SwingInputSample endSwingInput = swingInputSamples[ endIndex ];

			// Calculate swing speed
			// |distance| / time = speed
			// R theta = distance

			float timeDif = endSwingInput.timeStamp - startSwingInput.timeStamp;

			Vector3 armEnd = transform.position;
			armEnd.y += ArmLength();

			// Both directions run from the pivot at arm length above the player. Their dot product
			// over the squared arm length gives the cosine of the swept angle, and arc length
			// equals angle times arm length.
			Vector3 dir1 = armEnd - startSwingInput.position;
			Vector3 dir2 = armEnd - endSwingInput.position;

			float cosTheta = Vector3.Dot( dir1, dir2 ) / (ArmLength()*ArmLength());
			float theta = Mathf.Acos( cosTheta );
			float distance = theta * ArmLength();

			// From real life, you can throw a bowing ball around 30 mph
			// That equates to 13.4 m/s
			// Force some speed scaling to reach these values and maintain 'feel'
			float speed = distance / timeDif;
			float speedScale = 0.35f;
			speed *= speedScale;

			// The result stays below ball.maxSpeed, and speeds near it are compressed rather than
			// cut off.
			speed = RubberBandClamp( speed, ball.maxSpeed, ball.maxSpeed * 1.5f );

			if( speed < ball.minSpeed )
			{
				if( Debug.isDebugBuild )
				{
					Debug.Log( "Cancelling swing, user attempted to throw too slowly - assuming they were restarting their throw" );
					Debug.Log( "Throw speed = " + speed );
				}
				CancelSwing();

				break; // Early out
			}


			Vector3 velocity = ball.transform.forward;
			velocity.y *= 0.5f; // Damp y
			// The vertical component is halved, then raised to at least 0.1 before normalising, so
			// the launch always has some upward direction.
			velocity.y = Mathf.Max( 0.1f, velocity.y ); // Ensure minimf ball upwards velocity
			velocity.Normalize();
			velocity *= speed;

			// Calculate spin
			float angleTurnRate = (endSwingInput.spinAngle - startSwingInput.spinAngle) / timeDif;
			angleTurnRate *= Mathf.Deg2Rad;

			// Cap spin speed
			angleTurnRate = Mathf.Clamp( angleTurnRate, -ball.maxSpinSpeedRad, ball.maxSpinSpeedRad );

			// crude ball spin approximation	
			Vector3 angVel = new Vector3( 0.3f, 0.0f, 1.0f );
			angVel.Normalize();
			// The tilt of the spin axis flips with spin direction. Multiplying by a negative rate
			// then reverses the whole vector.
			if( angleTurnRate<0.0f )
			{
				angVel.x *= -1.0f;
			}

			angVel *= angleTurnRate;

			// Check if user instead just tapped the ball
			if( Mathf.Abs( angleTurnRate ) < 5.0f )
			{
				// Raycast for responses on a smaller screen area (to avoid exploits from
				// clever thumbs while still keeping the throw feel engaging)
				Vector3 adjInputPos = inputPos;
				adjInputPos.x -= Screen.width/2;
				adjInputPos.x *= 0.45f; // Pull the x position towards the screen centre
				adjInputPos.x += Screen.width/2;

				// Ensure "action line" follows the ball
				// (selects clever fingers placed side-by-side)
				adjInputPos.y = camDirector.firstPersonCamera.cam.WorldToScreenPoint(ball.transform.position).y;
			
				if( !IsInputPosHittingBall( adjInputPos ) )
				{
					// User not touching ball
					if( Debug.isDebugBuild )
					{
						Debug.Log( "Cancelling swing, user attempted to throw straightish without finger on ball (exploit)" );
						Debug.Log( "Ball spin speed = " + angleTurnRate + ", Screen width = " + Screen.width + ", inputPos = " + inputPos + ", adjInputPos = " + adjInputPos );
					}
					CancelSwing();

					break; // Early out
				}
			}

			LaunchBall( velocity, angVel );
			
			break;

		case ePlayerState.LaunchedBall:
			break; // Ignore - touches cannot affect the ball after release

		case ePlayerState.PinsToppled:
			break; // Ignore - not expecting any touches after the throw
		}
	}


	// Called when a touch is cancelled, happens when an incoming interrupt is detected (i.e a call)
	public void TouchCancelled()
	{
		if( state == ePlayerState.Swing )
		{
			Debug.LogWarning( "Touch cancelled whilst player was attempting swing - cancelling swing." );
			CancelSwing();
		}
	}


	void Debug_LogThrowInfo()
	{
		if( Debug.isDebugBuild )
		{
		}
	}


	float ArmLength()
	{
		return 4.0f;
	}


	/// <summary>
	/// The ball is reset to its parent, raised by the arm length to the shoulder pivot, rotated,
	/// then lowered again. This swings it on an arc. Weight 1 tilts it -25 degrees. The 0.015
	/// leaves it just above its rest point.
	/// </summary>
	void ApplySwingTransform( float weight )
	{
		weight = Mathf.Clamp( weight, -1.0f, +1.0f );
		
		float maxAngle = 25.0f;

		Transform ballTrans = ball.transform;
		ballTrans.localPosition = Vector3.zero;
		ballTrans.localRotation = Quaternion.identity;
		ballTrans.Translate( 0.0f, ArmLength(), 0.0f );
		// Rotating between the two translations makes the second translation follow the rotated
		// axis, which produces the arc.
		ballTrans.Rotate( weight * -maxAngle, 0.0f, 0.0f );
		ballTrans.Translate( 0.0f, -ArmLength() + 0.015f, 0.0f );
	}

	
	void BeginSwing()
	{
		state = ePlayerState.Swing;
		
		if( camDirector != null )
		{
			camDirector.GameUI.HideAnimated();
		}

		inputGuide.SetActive( false );

		// Play grab SFX
		audioSource.PlayOneShot( grabSFXClip, 1.0f );
	}


	/// <summary>
	/// Cancelling returns to Look, puts the ball back at rest and restores the UI and guide, so the
	/// player can grab the ball again.
	/// </summary>
	void CancelSwing()
	{
		state = ePlayerState.Look;
		
		ApplySwingTransform( 0.0f );

		if( camDirector != null )
		{
			camDirector.GameUI.ShowAnimated();
		}

		inputGuide.SetActive( true );
	}


	// Ensures that a value first increases at a fixed rate,
	// then slow again slow at a gradual rate
	// This way the player has to throw faster to activate the slow max excess rate
	float RubberBandClamp( float value, float max, float maxExcess )
	{
		float normInitialPhasePerc = 0.1f;
		float excessRange = max * normInitialPhasePerc;
		float innerArea = max - excessRange;

		// Need to clamp value to max
		if( value < innerArea )
		{
			return value;
		}

		// This check runs only for values above the inner area, so a wrong max and maxExcess order
		// goes unreported for smaller inputs.
		if( max > maxExcess )
		{
			Debug.LogError( "max value '" + max + "' cannot be greater than maxExcess '" + maxExcess + "'" );
			return value;
		}

		float normExcessRange = Mathf.Clamp01( (value-innerArea) / (maxExcess-max) );
		normExcessRange = Mathf.Sin(normExcessRange*90.0f* Mathf.Deg2Rad)*excessRange;

		value = innerArea + normExcessRange;

		return value;
	}
}
