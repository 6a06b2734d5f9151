/*
 * Sets up one pin and reports its state. Awake sets the pin's sleep threshold, spin cap and
 * lowered centre of mass, and picks its audio sources by clip name. Reset puts the pin upright at
 * layoutPos, and on a connected client that does not own it, makes it kinematic with its colliders
 * off. Ball and pin collisions play a sound chosen by pin type. isToppledOver and
 * IsStillAbleToToppleOverOtherPins say whether the pin is down and whether it can still move other
 * pins.
 */
using UnityEngine;
using Strike;

public class PinController : Photon.MonoBehaviour
{
    const float kMaxRPMDeg = 210.0f;
    /// <summary>
    /// 210 rpm in radians per second: 210 / 60 * 2π ≈ 21.99.
    /// </summary>
    const float kMaxSpinSpeedRad = 21.99115f;

    [SerializeField] private ePinType type;

    [UnityEngine.HideInInspector]
    public Vector3 layoutPos;

    private AudioSource pinToPinSource;
    private AudioSource ballToPinSource;
    private AudioSource glassPinSmashSource;

    [SerializeField] private Vector3 centreOfGravity = new Vector3(0, -0.0431626f, 0);
    public float height = 0.38f;
    /// <summary>
    /// Used only in IsStillAbleToToppleOverOtherPins, where 0.8 × 0.063 ≈ 0.05 is the height below
    /// which a resting pin counts as lying on the lane.
    /// </summary>
    [SerializeField] private float fatRadius = 0.063f;

    private Rigidbody _rigidBody;
    public Rigidbody rigidBody
    {
        get
        {
            if (_rigidBody == null) {
                _rigidBody = GetComponent<Rigidbody> ();
            }
            return _rigidBody;
        }
    }

    /// <summary>
    /// Does not play the source; callers call Play first, then this sends the play to the network
    /// and the replay recorder.
    /// </summary>
    private void SafeRecordAudioSource(AudioSource audioSource)
    {
        PhotonSFXCommunicator.PlayAudioSource (audioSource, 0.4f);
        StrikeActionReplayController.RecordSFX (audioSource);
    }

    void Awake()
    {
        rigidBody.sleepThreshold = 0.01f;
        rigidBody.maxAngularVelocity = kMaxSpinSpeedRad;
        rigidBody.centerOfMass = centreOfGravity;

        // Sources are matched by exact clip name. If two sources share a name, the last one wins;
        // one whose clip matches no name stays unassigned.
        var pinSources = GetComponents<AudioSource>();
        foreach (AudioSource pinSource in pinSources)
        {
            if (pinSource.clip.name.Equals("pin_to_pin"))
            {
                pinToPinSource = pinSource;
            } 
            else if (pinSource.clip.name.Equals("ball_to_pin"))
            {
                ballToPinSource = pinSource;
            }
            else if (pinSource.clip.name.Equals("glass_pin_smash"))
            {
                glassPinSmashSource = pinSource;
            }
        }
    }

    public void Reset(PinNumber pinNumber)
    {
        rigidBody.isKinematic = false;
        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;

        transform.localPosition = layoutPos;
        transform.localRotation = Quaternion.identity;

        // The pin is placed first, then on a non-owning networked client it stops simulating and
        // cannot be hit. This method never turns colliders back on.
        if (PhotonNetwork.connected && !photonView.isMine)
        {
            rigidBody.isKinematic = true;

            foreach (var col in gameObject.GetComponentsInChildren<Collider>())
            {
                col.enabled = false;
            }
        }
    }

    public void OnDestroy()
    {
		Renderer pinRenderer = GetComponent<Renderer>();
		// Renderer.material refers to this pin's own instance, which is destroyed with the pin.
		Material pinMaterial = pinRenderer.material;

        if (pinMaterial != null) 
        {
            Destroy (pinMaterial);
        }
    }

    void OnCollisionEnter(Collision collision) 
    {
        if (collision.gameObject.CompareTag("Ball")) 
        {
            ProcessBallCollision (collision);
            return;
        }

        if (collision.gameObject.CompareTag ("Pin")) 
        {
            ProcessPinCollision (collision);
            return;
        }
    }

    private void ProcessBallCollision(Collision collision)
    {
        if (collision.relativeVelocity.sqrMagnitude < 0.05f) {
            return;
        }

        // The first contact with a normal speed above 0.1 decides the sound. Standard-style pins
        // use volume = speed / 5, so 2.5 gives 0.5. Below 0.5 the volume is under 0.1, and the
        // loop tries the next contact instead of returning. KingPin always plays at full volume
        // with a low pitch of 0.4–0.5, and Glass plays the smash clip.
        foreach (var contact in collision.contacts) 
        {
            var velAlongNormal = Vector3.Dot(collision.relativeVelocity, contact.normal);

            if (velAlongNormal > 0.1f) 
            {
                switch (type) {
                case ePinType.Standard:
                case ePinType.DuckPin:
                case ePinType.RubberBandDuckPin:
                case ePinType.CandlePin:
                    var volume = Mathf.Clamp01 (velAlongNormal / 5f);
                    if (volume < 0.1f) 
                    {
                        continue;
                    }
                    ballToPinSource.volume = volume;
                    ballToPinSource.pitch = Random.Range (0.9f, 1.1f);
                    ballToPinSource.Play();
                    SafeRecordAudioSource (ballToPinSource);
                    break;
                case ePinType.KingPin:
                    ballToPinSource.volume = 1;
                    ballToPinSource.pitch = Random.Range (0.4f, 0.5f);
                    ballToPinSource.Play();
                    SafeRecordAudioSource (ballToPinSource);
                    break;
                case ePinType.Glass:
                    glassPinSmashSource.volume = 1;
                    glassPinSmashSource.pitch = Random.Range (0.9f, 1.1f);
                    glassPinSmashSource.Play();
                    SafeRecordAudioSource (glassPinSmashSource);
                    break;
                }

                return;
            }
        }
    }

    private void ProcessPinCollision(Collision collision)
    {
        if (collision.relativeVelocity.sqrMagnitude < 0.05f) {
            return;
        }

        foreach (var contact in collision.contacts) 
        {
            var velAlongNormal = Vector3.Dot(collision.relativeVelocity, contact.normal);

            if (velAlongNormal > 0.1f) 
            {
                switch (type) {
                case ePinType.Standard:
                case ePinType.DuckPin:
                case ePinType.RubberBandDuckPin:
                case ePinType.CandlePin:
                    var volume = Mathf.Clamp01 (velAlongNormal / 5f);
                    if (volume < 0.1f) 
                    {
                        continue;
                    }
                    pinToPinSource.volume = volume;
                    pinToPinSource.pitch = Random.Range (0.9f, 1.1f);
                    pinToPinSource.Play();
                    SafeRecordAudioSource (pinToPinSource);
                    break;
                case ePinType.KingPin:
                    pinToPinSource.volume = 1;
                    pinToPinSource.pitch = Random.Range (0.4f, 0.5f);
                    pinToPinSource.Play();
                    SafeRecordAudioSource (pinToPinSource);
                    break;
                case ePinType.Glass:
                    // Volume is not set here, so the glass sound keeps whatever volume its source
                    // last had.
                    glassPinSmashSource.pitch = Random.Range (0.9f, 1.1f);
                    glassPinSmashSource.Play();
                    SafeRecordAudioSource (glassPinSmashSource);
                    break;
                }

                return;
            }
        }
    }

    public bool isToppledOver()
    {
        // Euler angles run 0–360, so a tilt about x or z between 15° and 345° counts as down. For
        // example, x = 350 is a 10° tilt and still counts as standing.
        var lieDownThreshold = 15.0f;
        var rot = rigidBody.rotation.eulerAngles;

        if (rot.x > lieDownThreshold && rot.x < 360 - lieDownThreshold)
        {
            return true;
        }

        if (rot.z > lieDownThreshold && rot.z < 360 - lieDownThreshold)
        {
            return true;
        }

        // Calculate diff from reset pos
        float lieDownBelowY = 0.015f;
        // The pin also counts as down if it has dropped more than 0.015 below its layout height.
        float pinLiesDownIfPosBelowY = layoutPos.y - lieDownBelowY;

        if (rigidBody.position.y < pinLiesDownIfPosBelowY)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Inactive or sleeping pins return false. Speed above 0.5 (squared 0.25) returns true. A
    /// slower pin returns true only while its y is at or above 0.8 × fatRadius.
    /// </summary>
    public bool IsStillAbleToToppleOverOtherPins()
    {
        if (!gameObject.activeSelf)
            return false;

        if (rigidBody.IsSleeping()) 
        {
            return false;
        }

        var velSquareMag = rigidBody.velocity.sqrMagnitude;

        if (velSquareMag > 0.25f)
        {
            return true;
        }

        if (transform.position.y < fatRadius * 0.8f) 
        {
            return false;
        }

        return true;
    }
}
