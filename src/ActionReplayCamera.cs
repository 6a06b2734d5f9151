/*
 * Plays this camera's replay animations: a short replay uses the clip chosen by the bowl angle
 * mode, and spare replays play the clips in a shuffled order at a given speed. The spare index
 * persists between calls, and the clips are reshuffled each time every clip has been played.
 */
using System;
using UnityEngine;

public class ActionReplayCamera : StrikeCamera
{
    private Animation camAnimation;

    private int curSpareReplayIndex;
    public AnimationClip[] spareReplayAnimClips;
    public AnimationClip normalShortReplayAnimClip;
    public AnimationClip followShortReplayAnimClip;

    // Use this for initialization
    private void Awake()
    {
        camAnimation = GetComponent<Animation>();
        // Starting at Length makes the first spare replay wrap to 0 and shuffle before any clip
        // plays.
        curSpareReplayIndex = spareReplayAnimClips.Length;
    }

    public void PlayShortActionReplay(eBowlAngleMode bowlAngleMode)
    {
        AnimationClip animClip = normalShortReplayAnimClip;
        switch (bowlAngleMode)
        {
            case eBowlAngleMode.Normal:
                animClip = normalShortReplayAnimClip;
                break;
            case eBowlAngleMode.Follow:
                animClip = followShortReplayAnimClip;
                break;
        }

        camAnimation.Play(animClip.name, PlayMode.StopAll);
    }

    public void PlaySpareActionReplayWithSpeed(float speed)
    {
        curSpareReplayIndex++;

        if (curSpareReplayIndex >= spareReplayAnimClips.Length)
        {
            curSpareReplayIndex = 0;
            // Each slot i swaps with a random slot from i to the end, because integer Range
            // excludes its maximum; with 3 clips, slot 0 draws from 0-2 and slot 1 from 1-2.
            for (int i = 0; i < spareReplayAnimClips.Length; i++)
            {
                int index = UnityEngine.Random.Range(i, spareReplayAnimClips.Length);
                if (index != i)
                {
                    AnimationClip temp = spareReplayAnimClips[i];
                    spareReplayAnimClips[i] = spareReplayAnimClips[index];
                    spareReplayAnimClips[index] = temp;
                }
            }
        }

        AnimationClip animClip = spareReplayAnimClips[curSpareReplayIndex];
        // The speed is set on the clip's animation state, so it stays in effect when that clip
        // plays again.
        camAnimation[animClip.name].speed = speed;
        camAnimation.Play(animClip.name, PlayMode.StopAll);
    }
}
