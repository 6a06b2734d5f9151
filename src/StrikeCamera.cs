using UnityEngine;

/// <summary>
/// Base of the cameras that watch a bowler's throw on a lane: the lane, its pin setter and the bowler to follow, and
/// the weights that place a camera between the bowler and the pins from the ball's position.
/// </summary>
public class StrikeCamera : MonoBehaviour
{
	public LaneController laneController;
	public PinSetter pinSetter;

	public PlayerController targetBowler { get; set; }

	[SerializeField] private Camera _cam;
	public Camera cam
	{
		get
		{
			if (_cam == null)
			{
				_cam = GetComponent<Camera>();
			}
			return _cam;
		}

		set
		{
			_cam = value;
		}
	}

	/// <summary>
	/// 0 while the ball is with the bowler, 1 once it reaches the head pin.
	/// </summary>
	protected float NormalWeightForBallPosition(Vector3 ballPosition)
	{
		return Mathf.InverseLerp(targetBowler.transform.position.z, pinSetter.headPinPos.z, ballPosition.z);
	}

	/// <summary>
	/// 0 until the ball crosses the foul line, 1 once it reaches the head pin.
	/// </summary>
	protected float FollowWeightForBallPosition(Vector3 ballPosition)
	{
		return Mathf.InverseLerp(laneController.FoulLineZPos, pinSetter.headPinPos.z, ballPosition.z);
	}

	/// <summary>
	/// The cubic Bézier curve through control values p0..p3 at t (0..1).
	/// </summary>
	protected float BezierPointForFloat(float p0, float p1, float p2, float p3, float t)
	{
		float u = 1.0f - t;
		return u * u * u * p0 + 3.0f * u * u * t * p1 + 3.0f * u * t * t * p2 + t * t * t * p3;
	}
}
