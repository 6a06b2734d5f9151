using Strike;
using UnityEngine;

/// <summary>
/// The idea behind is to setup sync transform between master and client with client
/// trying to predict the movement by stopping incoming movements if a fixed timeout has
/// passed. This timeout is dynamically measured. If this avg time between receiving updates
/// is exceeded by TimeThreshold then the receiver will continue the movement of the object.
/// This will cause issues since we are using it for a physics object (ball) and any error can
/// cause noticeable icky artifacts in rolling/spinning the ball.
/// 
/// We modify it to use a additional timeout measure, and if either of the timeouts are exceeded then
/// we continue the movement (port code from StrikePhotonTransformView) The ball is to be spheric so precision
/// errors in getting the net position don't matter as long as we continuously make an attempt to correct the
/// movement to sync to the master computer.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class StrikePhotonTransformView : Photon.MonoBehaviour, IPunObservable
{
    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// How fast we are interpolating towards the last known position.
    /// </summary>
    private float speed;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// Used to read current time stamp in Update.
    /// </summary>
    private double prevTimeStamp = 0.0;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// Used to read current time stamp in Update.
    /// </summary>
    private double newTimeStamp;

    /// <summary>
    /// Used in Slerp function to set position.
    /// </summary>
    private float lerptime;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// used to track when we have received first packet. Then we can ignore "shouldInitGeom" variable
    /// </summary>
    private bool shouldInitGeom = false;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// initial position.
    /// </summary>
    private Vector3 prevPos;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// most recent position.
    /// </summary>
    private Vector3 newPos;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// boolean to check if we should update the position of the transform.
    /// </summary>
    private bool shouldUpdatePos;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// used in SLERP function to set rotation.
    /// </summary>
    private Quaternion prevRot = Quaternion.identity;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// used in SLERP function to set rotation.
    /// </summary>
    private Quaternion newRot = Quaternion.identity;

    /// <summary>
    /// Used to copy properties of angularVelocity and set angularVelocity for the ball
    /// </summary>
    private Vector3 angularVelDeg;

    /// <summary>
    /// *** Copied from Photon Transform View ***
    /// boolean to check if we should update the position of the transform.
    /// Used for ball's orientation
    /// </summary>
    private bool shouldUpdateRot;

    private Rigidbody _rigidBody = null;
    /// <summary>
    /// Cached on first use. OnPhotonSerializeView needs a Rigidbody on this object.
    /// </summary>
    public Rigidbody rigidBody
    {
        get
        {
            if (_rigidBody == null)
            {
                _rigidBody = GetComponent<Rigidbody>();
            }
            return _rigidBody;
        }
    }

    void OnEnable()
    {
        // Makes the first packet after enabling snap to the received pose instead of interpolating
        // from stale values.
        shouldInitGeom = true;
    }

    // update the position (called for each fixed time-step such as GetPhysicsUpdate)
    // Update sets the position of the new object.
    void FixedUpdate()
    {
        // The owner drives the object, so only remote copies are moved here.
        if (photonView == null || photonView.isMine)
        {
            // another way is to monitor all other objects not owned by me. but let's check this object instead.)
            return;
        }

        if (!PhotonNetwork.connected)
        {
            return;
        }

        // do not update if not receiving packet yet.

        // This is pretty much the interpolation and where the error correction is made.
        // To remove interpolation, update the position directly -> newPos
        if (this.shouldUpdatePos)
        {
            float distance = (Vector3.Distance(newPos, this.transform.position));
            // Beyond 5 units the gap is closed in one jump rather than interpolated.
            if (distance > 5.0f)
            {
                Debug.LogFormat("{0} Distance {1} too far to network pos, Jumping to new pos", this.name, distance);
                this.transform.position = newPos;
                this.shouldUpdatePos = false;
            }
            else
            {
                // speed is the distance between the last two received positions times the send
                // rate, so each gap is covered in about one send interval. For example, positions
                // 0.5 apart at 10 sends per second give a speed of 5, and with a 0.02 fixed step
                // the object moves 0.1 per step.
                float maxStep = speed * Time.fixedDeltaTime;
                // Zero speed (no movement between packets) or NaN snaps to newPos and stops
                // position updates.
                if (!float.IsNaN(maxStep) && maxStep > float.Epsilon)
                {
                    this.transform.position = Vector3.MoveTowards(this.transform.position, this.newPos, maxStep);
                }
                else
                {
                    this.transform.position = newPos;
                    this.shouldUpdatePos = false;
                }
            }
        }

        // Not sure of the lerp lifetime.. this can cause the the angularvelocity to happen after destination angle is achieved
        if (shouldUpdateRot)
        {
            // force stop when spin is very unexpectedly high
            if(angularVelDeg.sqrMagnitude > 180.0f*180.0f)   // half a turn around an axis per second
            {
                // Above 180 degrees per second the received angular velocity is applied directly.
                // For example, (0, 200, 0) turns 4 degrees about the world Y axis per 0.02 step.
                float stepAngle = angularVelDeg.magnitude * Time.fixedDeltaTime;
                transform.Rotate(angularVelDeg.normalized, stepAngle, Space.World);  // Rotation default is World axes so this is not effected by parenting
            }
            else
            {
                lerptime += Time.fixedDeltaTime;
                // Seconds between the last two packets.
                float timeDiff = (float)(newTimeStamp - prevTimeStamp);
                if (timeDiff < 2.0f) // censor if they wait too long between packets after a disconnect.
                {
                    // Quaternion.Slerp clamps t to 1, so after one packet interval the rotation
                    // holds at newRot until the next packet.
                    this.transform.rotation = Quaternion.Slerp(prevRot, newRot, lerptime / timeDiff);
                    return;
                }
                // A gap of 2 seconds or more snaps to newRot and stops rotation updates until the
                // next packet.
                transform.rotation = newRot;
                this.shouldUpdateRot = false;
            }
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)   // This doesn't matter unless objects are created and deleted http://doc-api.photonengine.com/en/pun/current/class_photon_stream.html
        {            
            prevTimeStamp = newTimeStamp;
            newTimeStamp = info.timestamp;
            lerptime = 0.0f;
            
            prevPos= newPos;
            newPos = this.transform.position;
            // The send order is position, rotation, angular velocity, and the receiving branch
            // must read in the same order.
            stream.SendNext(newPos);                // tell the receiving, what position this object has.

            prevRot = newRot;
            newRot = this.transform.rotation;

            // Sent in degrees per second because Rotate in FixedUpdate takes degrees, while
            // Rigidbody.angularVelocity is in radians.
            angularVelDeg = rigidBody.angularVelocity * Mathf.Rad2Deg;

            stream.SendNext(newRot);
            stream.SendNext(angularVelDeg);
        }
        else
        {
            prevTimeStamp = newTimeStamp;
            newTimeStamp = info.timestamp;            
            lerptime = 0.0f;
            shouldUpdatePos = true;

            prevPos = newPos;
            newPos = (Vector3)stream.ReceiveNext();
            // Distance per packet times packets per second gives units per second.
            speed = Vector3.Distance(newPos, prevPos) * PhotonNetwork.sendRateOnSerialize;

            shouldUpdateRot = true;

            prevRot = newRot;
            newRot = (Quaternion)stream.ReceiveNext();

            angularVelDeg = (Vector3)stream.ReceiveNext();                        
                        
            if (shouldInitGeom)
            {
                shouldInitGeom = false;
                // Kinematic so local physics doesn't fight the received pose. This is set only on
                // the first packet after enabling.
                rigidBody.isKinematic = true;
                this.transform.position = newPos;
                this.transform.rotation = newRot;
                // Cleared so FixedUpdate doesn't interpolate from the stale pose toward the one
                // just applied.
                this.shouldUpdatePos = false;
                this.shouldUpdateRot = false;
            }
        }
    }    
}
