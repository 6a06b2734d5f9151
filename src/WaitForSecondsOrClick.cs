using UnityEngine;

public class WaitForSecondsOrClick : CustomYieldInstruction
{
  // Callback support to provide specific conditions to bypass waiting.
  public delegate bool BypassDelayDelegate();
  public BypassDelayDelegate bypassDelay;
 
  private float expiryTime;

  public WaitForSecondsOrClick(float timeLimit, BypassDelayDelegate BypassDelay)
  {
    // Time.time is scaled game time, so with timeScale at 0 only the bypass ends the wait.
    this.expiryTime = Time.time + timeLimit;
    this.bypassDelay = BypassDelay;
  }

  public WaitForSecondsOrClick(float timeLimit)
  {
    this.expiryTime = Time.time + timeLimit;
    // The default bypass is a finished tap.
    this.bypassDelay = ShouldBypassDelay;
  }

  /// <summary>
  /// Unity polls this each frame. A bypass moves the expiry to now and still returns true, so the
  /// wait ends on the next poll.
  /// </summary>
  public override bool keepWaiting
  {
    get
    {
      // If we've elapsed the wait time, we're done waiting.
      if (Time.time >= expiryTime)
      {
        return false;
      }

      // Did this object let us know to stop waiting?
      if (bypassDelay())
      {
        expiryTime = Time.time;
      }

      return true;
    }
  }

  /*
  BYPASS DELEGATE
  */

  bool ShouldBypassDelay()
  {
    // Checks if screen is being touched
    if (Input.touchCount > 0)
    {
      // Get mobile touch
      Touch touch = Input.GetTouch(0);

      // Determines if it's a tap.
      if (touch.phase == TouchPhase.Ended)
      {
        // Only the first touch is checked, and only the frame it lifts counts.
        return true;
      }
    }

    return false;
  }


}
