using UnityEngine;


public class AchievementIcon : MonoBehaviour
{
  // Each icon instance needs to be configured to show itself in 
  // the UI if unlocked by the player.
  public Strike.eAchievement achievement;

  protected Animator animator;
  private System.Action completionCallback;

  void Awake()
  {
    animator = GetComponentInChildren<Animator>();
    // Clears triggers left set in the Animator so no stale transition fires on the first frame.
    ResetAllTriggers();
  }

  public virtual void Show(bool activate)
  {
    if (activate)
    {
      SetTrigger("Show");
    }
    else
    {
      SetTrigger("Hide");
    }
  }

  public virtual void Reveal(System.Action onCompletion)
  {
    // A new Reveal replaces any pending callback; the earlier one never runs.
    completionCallback = onCompletion;
    SetTrigger("Reveal");
  }

  /// <summary>
  /// Animation event called to indicate animation has completed.
  /// </summary>
  public void FinishedReveal()
  {
    if (completionCallback != null)
    {
      // Cleared before the call so the callback runs at most once per Reveal, and a callback that
      // starts another Reveal keeps its new callback.
      System.Action action = completionCallback;
      completionCallback = null;
      action();
    }
  }

  /*
   * INTERNAL
   */

  protected virtual void ResetAllTriggers()
  {
    animator.ResetTrigger("Show");
    animator.ResetTrigger("Hide");
    animator.ResetTrigger("Reveal");
  }

  protected void SetTrigger(string name)
  {
    // Resetting first leaves only the newest trigger pending.
    ResetAllTriggers();

    animator.SetTrigger(name);
  }
}
