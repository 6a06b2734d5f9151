/*
 * Showing or revealing one medal plays Vanish on every other icon in siblingMedalIcons, while
 * hiding plays Hide only on the first listed sibling and makes the rest vanish.
 */
using UnityEngine;

public class AchievementMedalIcon : AchievementIcon
{
  public AchievementMedalIcon[] siblingMedalIcons;

  public override void Show(bool activate)
  {
    if (activate)
    {
      foreach(AchievementMedalIcon sibling in siblingMedalIcons)
      {
        if(sibling == this)
        {
          continue;
        }
        sibling.Vanish();
      }
      base.Show(true);
    }
    else
    {
      // siblingMedalIcons must hold at least one entry, or this index throws.
      if(this == siblingMedalIcons[0])
      {
        base.Show(false);
      }
      else
      {
        Vanish();
      }
    }
  }

  public override void Reveal(System.Action onCompletion)
  {
    foreach (AchievementMedalIcon sibling in siblingMedalIcons)
    {
      if (sibling == this)
      {
        continue;
      }
      sibling.Vanish();
    }
    base.Reveal(onCompletion);
  }

  public void Vanish()
  {
    SetTrigger("Vanish");
  }

  protected override void ResetAllTriggers()
  {
    base.ResetAllTriggers();
    // Vanish is cleared too, so SetTrigger leaves only one pending trigger.
    animator.ResetTrigger("Vanish");
  }
}
