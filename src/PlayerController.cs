using System;
using UnityEngine;

public enum ePlayerState
{
	Wait,
	Look,
	SetPos,
	SetDir,
	Swing,
	LaunchedBall,
	PinsToppled
}

/// <summary>
/// Where the ball was at one moment of a swing.
/// </summary>
public class SwingInputSample
{
	public float timeStamp;
	public Vector3 position;
	public Quaternion rotation;
	public float spinAngle;
}

/// <summary>
/// A bowler on a lane: keeps its match info from game to throw, holds its ball between throws and launches it.
/// Subclasses read the input that aims and swings the ball.
/// </summary>
public class PlayerController : Photon.MonoBehaviour, IPunObservable
{
	public int playerNumber = 1;
	public PlayerMatchInfo matchInfo;
	public LaneController laneController;
	public CameraDirector camDirector;

	public AudioSource audioSource;
	public AudioClip grabSFXClip;
	public AudioClip throwSFXClip;

	protected BallController _ball;
	public BallController ball
	{
		get { return _ball; }
	}

	public ePlayerState state { get; set; }

	private void OnEnable()
	{
		LaneGutters.BallLandedInGutter += OnBallLandedInGutter;
	}

	private void OnDisable()
	{
		LaneGutters.BallLandedInGutter -= OnBallLandedInGutter;
	}

	/// <summary>
	/// The bowler holds a ball of the given kind, made from its asset's model.
	/// </summary>
	public void UseBall(Strike.eBallID ballID)
	{
		_ball = Instantiate(Strike.eBallIDExtension.LoadConfig(ballID).model).GetComponent<BallController>();
		_ball.transform.SetParent(transform, false);
	}

	public void AssignLane(LaneController lane)
	{
		laneController = lane;
	}

	public virtual void NewGame(PlayerGameInfo gameInfo)
	{
		matchInfo.AddGame(gameInfo);
		state = ePlayerState.Wait;
	}

	public void NewFrame()
	{
		matchInfo.LastGame.AddFrame();
	}

	public void StartTurn()
	{
		ball.gameObject.SetActive(true);
	}

	public virtual void FinishTurn()
	{
		state = ePlayerState.Wait;
		ball.gameObject.SetActive(false);
	}

	/// <summary>
	/// The ball comes back to the bowler's hand, held still until it is launched.
	/// </summary>
	public virtual void NewThrow(PinLayout startingPinLayout)
	{
		matchInfo.LastFrame.AddThrow(startingPinLayout);
		ball.Reset();
		ball.transform.localPosition = Vector3.zero;
		ball.transform.localRotation = Quaternion.identity;
		state = ePlayerState.Wait;
	}

	public virtual void StartThrow()
	{
		state = ePlayerState.Look;
	}

	protected void LaunchBall(Vector3 linearVelocity, Vector3 angularVelocity)
	{
		ball.Launch(linearVelocity);
		ball.Spin(angularVelocity);
		state = ePlayerState.LaunchedBall;
	}

	public void PinNumbersToppledOver(PinLayout toppled)
	{
		matchInfo.LastThrow.ToppledPinLayout = toppled;
		state = ePlayerState.PinsToppled;
	}

	public virtual void FinishThrow()
	{
		ball.FinishThrow();
		state = ePlayerState.Wait;
	}

	private void OnBallLandedInGutter(object sender, EventArgs e)
	{
		if (state == ePlayerState.LaunchedBall && ((LaneGutters)sender).laneController == laneController)
		{
			matchInfo.LastThrow.ballLandedInGutter = true;
		}
	}

	/// <summary>
	/// Online, the bowler's match info goes to the other player's copy of this bowler, while the match is being played.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(matchInfo);
			return;
		}

		PlayerMatchInfo received = (PlayerMatchInfo)stream.ReceiveNext();
		if (matchInfo.result == Strike.ePlayResult.StillPlaying && received.result == Strike.ePlayResult.StillPlaying)
		{
			matchInfo = received;
			TournamentController.instance.CurrentMatchState().matchInfos[playerNumber - 1] = received;
		}
	}
}
