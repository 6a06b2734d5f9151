/*
 * Drives the ball's physics and rolling sound. Launch and Spin hand velocities to the Rigidbody.
 * While a throw is active, Update lowers an oil coating at a rate set by spin, floors it at the
 * lane's oil value under the ball, and turns it into friction and angular drag on the ball's own
 * material. Touching "Boards" starts the rolling sound, and leaving them or touching "Gutters"
 * stops it, with each change also sent to the network SFX communicator and the replay recorder.
 * Reset makes the ball kinematic and clears the throw state; Launch clears the kinematic flag
 * again.
 */
using UnityEngine;

public class BallController : Photon.MonoBehaviour 
{
    public readonly float minSpeed = 4;
    public float maxSpeed = 10;

    public const float kMaxRPMDeg = 350f;
    /// <summary>
    /// 350 rpm in radians per second: 350 / 60 * 2π ≈ 36.65; Spin uses this as the Rigidbody's
    /// angular velocity cap.
    /// </summary>
    public readonly float maxSpinSpeedRad = 36.651917f;

    /// <summary>
    /// Dry baselines read in Awake; ApplyOilToFriction scales friction and angular drag down from
    /// these toward zero as oil rises.
    /// </summary>
    private float		maxFriction;
    private float		maxAngularDrag;

    private Rigidbody			rigidBody;
    public PhysicMaterial		physicsMaterial;

    /// <summary>
    /// Used as a lerp factor, so 0 means dry and full friction and 1 means zero friction; values
    /// outside 0..1 act as the nearer end.
    /// </summary>
    public float				oilCoating;

    // Could be null
    public LaneController 	_laneController;
    public LaneController 	laneController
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

    private bool isBowling;
    public bool IsBowling
    {
        get
        {
            return isBowling;
        }
    }

    private AudioSource         _ballRollingAudioSource;
    public AudioSource          ballRollingAudioSource
    {
        get 
        {
            if (_ballRollingAudioSource == null)
            {
                _ballRollingAudioSource = GetComponent<AudioSource>();
            }
            return _ballRollingAudioSource;
        }
    }

    private void PlayBallRollingSFX() 
    {      
        if (ballRollingAudioSource.isPlaying) return;
        ballRollingAudioSource.Play();
        Strike.PhotonSFXCommunicator.PlayAudioSource(ballRollingAudioSource, 0f);
        StrikeActionReplayController.RecordSFX (ballRollingAudioSource);
    }

    private void StopBallRollingSFX() 
    {
        ballRollingAudioSource.Stop();
        Strike.PhotonSFXCommunicator.StopAudioSource(ballRollingAudioSource);
        StrikeActionReplayController.StopSFX (ballRollingAudioSource);
    }

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody> ();
        // Reading Collider.material gives this collider its own material instance, so friction
        // changes affect only this ball; OnDestroy destroys that instance.
        physicsMaterial		= gameObject.GetComponent<Collider>().material;
        maxFriction 		= physicsMaterial.dynamicFriction;
        maxAngularDrag 		= rigidBody.angularDrag;
    }

    void OnDestroy()
    {
        Object.Destroy (physicsMaterial);
    }

    public void Reset()
    {
        rigidBody.isKinematic = true;
        isBowling = false;
        oilCoating = 0f;
    }

    public void Launch(Vector3 linearVel)
    {
        rigidBody.isKinematic   = false;
        rigidBody.velocity 		= linearVel;
        isBowling 				= true;
    }

    public void Spin(Vector3 angularVel)
    {
        rigidBody.maxAngularVelocity	= maxSpinSpeedRad;
        rigidBody.angularVelocity 		= angularVel;
    }

    void Update()
    {
        if (!isBowling)
            return;

        var angOilCollectionSensitivity = 3f;
        // Full spin (36.65 rad/s) removes 3 units of coating per second; half spin removes 1.5, so
        // a 0.02 s frame loses 0.03.
        var oilDecrement = (rigidBody.angularVelocity.magnitude / maxSpinSpeedRad) * angOilCollectionSensitivity;

        oilCoating -= oilDecrement * Time.deltaTime;

        var oilDrynessAmt 	= laneController.OilAtPosition(transform.position);

        // The lane's oil is a floor: on an oiled band the coating stays at least that band's
        // value, and past it the coating decays over time rather than dropping at once.
        oilCoating 	= Mathf.Max(oilCoating, oilDrynessAmt);

        ApplyOilToFriction(oilCoating);
    }

    private void ApplyOilToFriction(float oil)
    {
        // Example: with oil 0.9 and a baseline friction of 0.5, both frictions become 0.05.
        var newFriction = Mathf.Lerp (maxFriction, 0, oil);
        physicsMaterial.dynamicFriction = newFriction;
        physicsMaterial.staticFriction = newFriction;
        rigidBody.angularDrag = Mathf.Lerp (maxAngularDrag, 0, oilCoating);
        
        // Minimum takes the smaller of the two frictions, which is the ball's here; Maximum takes
        // the larger, which is again the ball's.
        if(newFriction < laneController.BoardPhysicsMaterial.dynamicFriction)
            physicsMaterial.frictionCombine = PhysicMaterialCombine.Minimum;
        else
            physicsMaterial.frictionCombine = PhysicMaterialCombine.Maximum;
    }

    public void FinishThrow()
    {
        isBowling = false;
        StopBallRollingSFX ();
    }
        
    void OnCollisionEnter(Collision collision) 
    {
        HandleColliderEnter (collision.collider);
    }

    void OnCollisionExit(Collision collision) 
    {
        HandleColliderExit (collision.collider);
    }
        
    void HandleColliderEnter(Collider otherCollider)
    {
        if (otherCollider.gameObject.CompareTag ("Boards")) 
        {
            // No rolling sound within 2 units of the lane end; with EndZPos 9, any z above 7 is
            // skipped.
            if (transform.position.z > laneController.EndZPos - 2) 
            {
                return;
            }
            
            if (!ballRollingAudioSource.isPlaying) {
                PlayBallRollingSFX ();
            }
        }

        if (otherCollider.gameObject.CompareTag ("Gutters")) 
        {
            StopBallRollingSFX ();
        }
    }

    void HandleColliderExit(Collider otherCollider) 
    {
        // Guards against a collision that reports no collider before its tag is read.
        if (otherCollider == null)
            return;

        if (!otherCollider.gameObject.CompareTag ("Boards"))
            return;
        
        StopBallRollingSFX ();
    }
}
