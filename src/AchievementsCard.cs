using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsCard : MonoBehaviour
{
  public Text totalLabel;

  private Dictionary<Strike.eAchievement, AchievementIcon> icons;
  private List< Strike.eAchievement > newAchievements;
  private System.Action completionCallback;

  /// <summary>
  /// OnEnable runs before Start. Its first configure returns early because icons is still null, so
  /// Start applies the initial state.
  /// </summary>
  void Start()
  {
    icons = new Dictionary<Strike.eAchievement, AchievementIcon>();
    AchievementIcon[] foundIcons = GetComponentsInChildren<AchievementIcon>();
    foreach (AchievementIcon icon in foundIcons)
    {
      Strike.eAchievement iconAchievement = icon.achievement;
      // A later icon with the same achievement replaces the earlier one.
      icons[iconAchievement] = icon;
    }

    // Set initial status.
    ConfigureWithMainProfile(ProfileManager.mainProfile);
  }

   public void OnEnable()
  {
    ConfigureWithMainProfile(ProfileManager.mainProfile);
    // Balanced by the unsubscribe in OnDisable, so a disabled card ignores profile changes.
    ProfileManager.profileUpdatedEvent += ProfileUpdated;
  }

  public void OnDisable()
  {
    ProfileManager.profileUpdatedEvent -= ProfileUpdated;
  }

  private void ProfileUpdated(object sender, System.EventArgs e)
  {
    // A sender that isn't an iMainProfile clears the card.
    ConfigureWithMainProfile(sender as iMainProfile);
  }

  /*
   * INTERNAL
   */

  private void ConfigureWithMainProfile(iMainProfile mainProfile)
  {
    if (mainProfile != null)
    {
      ConfigureWithProgression(mainProfile.progress);
    }
    else
    {
      ClearCard();
    }
  }

  private void ClearCard()
  {
    ConfigureWithProgression(null);
  }

  private void ConfigureWithProgression(iProgression progression)
  {
    if (icons == null)
    {
      return;
    }

    int unlockedCount = 0;
    foreach( Strike.eAchievement achievement in System.Enum.GetValues(typeof(Strike.eAchievement)))
    {
      // Every other enum value must have an icon here, or the lookup throws KeyNotFoundException.
      if( achievement == Strike.eAchievement.UNDEFINED || achievement == Strike.eAchievement.RatedTheGame)
      {
        continue;
      }

      AchievementIcon icon = icons[achievement];

      bool show = false;
      
      // OK to have a null progression
      if (progression != null)
      {
        if (progression.CountForAchievement(achievement) > 0)
        {
          show = true;
          // Queued achievements stay hidden and uncounted until revealed. Revealing removes them
          // from the list, so the next configure counts them.
          if (newAchievements != null && newAchievements.Contains(achievement))
          {
            show = false;
          }
        }
        if (show)
        {
          unlockedCount++;
        }
      }
      icon.Show(show);
    }

    // The total is the number of icons, for example "3 of 12 Achievements".
    totalLabel.text = string.Format("{0} of {1} Achievements", unlockedCount, icons.Count);
  }

  // Public so we can call this once we've got some data to reveal after hitting
  // the welcome page.
  public void QueueNewAchievements(Strike.eAchievement[] achievements)
  {
    // Queue the icons so they can be revealed -- but don't say unlocked until
    // it has been shown to the user.
    newAchievements = new List<Strike.eAchievement> (achievements);
    foreach( Strike.eAchievement achievement in newAchievements)
    {
      // Every queued achievement must have an icon.
      icons[achievement].Show(false);
    }
  }

  public void RevealNewAchievements(System.Action onCompletion = null)
  {
    // Called when we're ready to show off the new achievements to the user.
    // Should only be called once per game session.
    completionCallback = onCompletion;
    // QueueNewAchievements must have run first, since newAchievements is otherwise null.
    ProcessNextAchievement();
  }

  public void ProcessNextAchievement()
  {
    // Reveals run one at a time in queue order. Each next one starts from the previous icon's
    // FinishedReveal animation event.
    if (newAchievements.Count > 0 )
    {
      Strike.eAchievement achievement = newAchievements[0];
      newAchievements.RemoveAt(0);
      AchievementIcon icon = icons[achievement];
      icon.Reveal(OnIconRevealCompletion);
    }
    else if (completionCallback != null)
    {
      // Runs once after the queue empties and is then cleared.
      completionCallback();
      completionCallback = null;
    }
  }

  private void OnIconRevealCompletion()
  {
    ProcessNextAchievement();
  }
}
