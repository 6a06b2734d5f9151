/*
 * An automated player. Awake builds a ball from the chosen config and parents it to this object.
 * StartThrow runs a coroutine that re-aims every frame from standingBoard and aimingBoard until
 * autoBowl is set or the left mouse button is held. Bowl then turns the facing direction,
 * throwSpeed and spinSpeedRPM into the velocities passed to LaunchBall. Boards 1..39 span the lane
 * width, with board 1 at +width/2 and board 39 at -width/2.
 */
using UnityEngine;

public class RobotPlayer : PlayerController
{
    public GameObject inputGuide;

    [Range(-350f, 350f)]
    public int spinSpeedRPM;

    public bool autoBowl;

    public Strike.eBallID ballID = Strike.eBallID.BlueHouseBall;

    [Range(1f, 39f)]
    public int standingBoard = 20;

    [Range(1f, 39f)]
    public int aimingBoard = 20;

    [Range(4f, 16f)]
    public int throwSpeed = 6;

    protected void Awake()
    {
        CreateBall(Strike.eBallIDExtension.LoadConfig(ballID));
    }

    private void CreateBall(Strike.BallConfig config)
    {
        var ballObject = Instantiate(config.model);
        _ball = ballObject.GetComponent<BallController>();
        // Passing false keeps the prefab's local position and rotation under this object.
        ball.transform.SetParent(transform, false);
    }

    public override void StartThrow()
    {
        base.StartThrow();


        StartCoroutine(PerformThrow());
    }

    private System.Collections.IEnumerator PerformThrow()
    {
        inputGuide.SetActive(true);
        var finishedSettingPos = false;
        // With autoBowl set, the loop runs once; otherwise it repeats each frame until the mouse
        // button is held.
        while (!finishedSettingPos)
        {
            PositionBall();
            if (autoBowl) 
            {
                finishedSettingPos = true;
            }
            else
            {
                finishedSettingPos = Input.GetMouseButton(0);
            }
            yield return new WaitForEndOfFrame();
        }

        inputGuide.SetActive(false);
        Bowl();
    }

    private void PositionBall()
    {
        var newPos = transform.position;
        // Example with width 1.05: board 20 gives t = 19/38 = 0.5 and x = 0, while board 1 gives x
        // = 0.525.
        var newPosT = Mathf.InverseLerp(1f, 39f, standingBoard);
        newPos.x = Mathf.Lerp(laneController.Width *  0.5f, laneController.Width * -0.5f, newPosT);
        transform.position = newPos;

        var aimAtT = Mathf.InverseLerp(1f, 39f, aimingBoard);
        var aimAtPos = Vector3.zero;
        aimAtPos.x = Mathf.Lerp(laneController.Width *  0.5f, laneController.Width * -0.5f, aimAtT);
        // Because t is doubled and Lerp clamps, board 1 aims at z -4.8, and every board from 20 up
        // aims at -4.05.
        aimAtPos.z = Mathf.Lerp(-4.8f, -4.05f, aimAtT * 2f);

        var direction = (aimAtPos - newPos).normalized;
        transform.rotation = Quaternion.LookRotation(direction);
    }

    private void Bowl()
    {
        // Throw Velocity
        var rawLinearVelocity = transform.forward;
        // The upward part is halved and then raised to at least 0.1 before normalizing, so every
        // throw leaves with a small upward component.
        rawLinearVelocity.y *= 0.5f;
        rawLinearVelocity.y = Mathf.Max(0.1f, rawLinearVelocity.y);
        rawLinearVelocity.Normalize();

        var linearVelocity = rawLinearVelocity * throwSpeed;

        // Spin Velocity
        var angularSpin = (spinSpeedRPM / 60f) * (2f * Mathf.PI);
        var spinAxisDir = new Vector3(0.3f, 0f, 1f);
        spinAxisDir.Normalize();
        if (angularSpin < 0f)
        {
            // For negative spin, x is flipped and the whole axis is then scaled by a negative
            // number. For example, -60 rpm (-2π rad/s) gives about (1.80, 0, -6.02): x keeps its
            // sign and z reverses.
            spinAxisDir.x *= -1f;
        }

        var angularVelocity = spinAxisDir * angularSpin;

        LaunchBall(linearVelocity, angularVelocity);
    }
}
