/*
 * Runs an endless single-player bowling loop for testing throws and action replays. Start sets up
 * the player on the lane for a classic ten-pin game and starts MainLoop. Each pass sets the pins
 * from pinLayoutDesc, starts a throw, waits through ProcessToEndOfThrow, then plays a replay or
 * pauses. ProcessToEndOfThrow hands the toppled pins to the player and finishes the throw on both
 * the player and the replay controller.
 */
using System.Collections;
using Strike;
using UnityEngine;

public class Bowling_Test : MonoBehaviour
{
    public StrikeActionReplayController actionReplayController;
    public FirstPersonCamera mainCamera;
    public PlayerController player;
    public LaneController lane;
    public PinSetter pinSetter;

    public eActionReplayType replayType;
    public string pinLayoutDesc = "1,2,3,4,5,6,7,8,9,10";
    public bool showReplay = true;

    private void Awake()
    {
		// Fixes the frame rate at 60 and keeps the screen from sleeping while the loop runs.
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
    
    void Start()
    {
        player.AssignLane(lane);
        player.transform.parent = lane.transform;
        player.matchInfo = new PlayerMatchInfo();
        player.NewGame(new PlayerGameInfo(eGameRules.ClassicTenPin, 10, eLevel.NA));
        player.NewFrame();
        player.StartTurn();
        mainCamera.targetBowler = player;
        actionReplayController.NewGame();
        StartCoroutine(MainLoop());
    }

    IEnumerator MainLoop()
    {
        while (true)
        {
            // The layout is rebuilt from the same description on every pass, so each throw faces
            // the same pins rather than what the previous throw left standing.
            var pinLayout = new PinLayout(pinLayoutDesc, 10);
            pinSetter.ArrangePins(pinLayout);
            player.NewThrow(pinLayout);
            actionReplayController.NewThrow(player.matchInfo.LastThrow);
            player.StartThrow();
            mainCamera.StartThrow(player.matchInfo.LastThrow);

            yield return StartCoroutine(ProcessToEndOfThrow());

            // A replay is polled every 0.1 real seconds until it ends; when no replay plays, the
            // loop pauses two real seconds before the next throw.
            if (showReplay && actionReplayController.CanPlayActionReplayForThrow(replayType, player.matchInfo.LastThrow))
            {
                actionReplayController.PlayActionReplayForThrow(replayType, player.matchInfo.LastThrow);
                while (actionReplayController.IsPlayingReplay)
                {
                    yield return new WaitForSecondsRealtime(.1f);
                }
            }
            else
            {
                yield return new WaitForSecondsRealtime(2.0f);
            }
        }
    }

    IEnumerator ProcessToEndOfThrow()
    {
        bool isThrowOver = false;
        var timeStamp = 0.0f;
        var ballTransform = player.ball.transform;
        var ballStartPos = ballTransform.position;

		// Wait for first launch
        while (ballTransform.position == ballStartPos)
        {
            yield return new WaitForSeconds(.1f);
        }

        // A launch counts only after the ball has moved from its start position and then passed
        // the lane's launched line.
        while (ballTransform.position.z < lane.LaunchedLineZPos)
        {
            yield return new WaitForSeconds(.1f);
        }

		// Launched
        actionReplayController.BallLaunched(player.ball);

		// Wait to reach end of lane
        timeStamp = Time.time;
        // Allows 20 seconds for the ball to reach the lane end; on timeout isThrowOver is set,
        // which also skips the pin wait below after its fixed one-second pause.
        while (ballTransform.position.z < lane.EndZPos && !isThrowOver)
        {
            if (Time.time - timeStamp > 20.0f)
            {
                Debug.Log("Time limit expired for ball to reach end of lane");
                isThrowOver = true;
            }

            yield return new WaitForSeconds(.1f);
        }

		// Wait for pins to topple
        timeStamp = Time.time;
        yield return new WaitForSeconds(1.0f);
        while (!pinSetter.IsPinActivityFinished() && !isThrowOver)
        {
            if (Time.time - timeStamp > 5.0f)
            {
                if (Debug.isDebugBuild) Debug.Log("Time limit expired for checking toppled pins");
                isThrowOver = true;
            }

            yield return new WaitForSeconds(.1f);
        }

        // The toppled layout is read only after a final 0.2-second pause and is given to the
        // player before either finish call.
        yield return new WaitForSeconds(.2f);
        player.PinNumbersToppledOver(pinSetter.ToppledPinLayout);
        player.FinishThrow();
        actionReplayController.FinishThrow(player.matchInfo.LastThrow);
    }
}
