/*
 * Test harness whose public methods drive achievement alert cards. Most methods show a card for
 * one fixed achievement at once, without touching the profile. ProcessAchievement instead goes
 * through the main profile's progress counts and the alert queue. ProcessAlertBoxQueue then drains
 * that queue, so the earning methods produce cards only after the queue is processed.
 */
using UnityEngine;
using Strike;

public class AchievementsCard_Test : MonoBehaviour
{
	private void Start()
	{

	}

    public void ShowCard()
    {
		CardAlertBox.Show();
	}

	public void ShowNewAchievement_5Bagger()
	{
		CardAlertBox.ShowNewAchievement(eAchievement._5Bagger);
	}

	public void ShowNewAchievement_Spare()
	{
		CardAlertBox.ShowNewAchievement(eAchievement.Spare);
	}

	public void EarnSingleAchievement()
	{
		ProcessAchievement(eAchievement.SeriesPlayed);
	}

	/// <summary>
	/// On a profile with no earlier counts, all four achievements reach a count of 1 and are
	/// queued; a second call queues nothing.
	/// </summary>
	public void EarnMultipleAchievements()
	{
		ProcessAchievement(eAchievement.Strike);
		ProcessAchievement(eAchievement.Split);
		ProcessAchievement(eAchievement._7_10Split);
		ProcessAchievement(eAchievement._250Game);
	}

    public void ShowNewAchievement_MiniGameSparesEasy()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.SparesEasy);
	}
	public void ShowNewAchievement_MiniGameSparesMedium()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.SparesMedium);
	}
	public void ShowNewAchievement_MiniGameSparesHard()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.SparesHard);
	}
	public void ShowNewAchievement_MiniGameSparesExpert()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.SparesExpert);
	}

    public void ShowNewAchievement_MiniGameSplitsEasy()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.SplitsEasy);
	}
	public void ShowNewAchievement_MiniGameSplitsMedium()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.SplitsMedium);
	}
	public void ShowNewAchievement_MiniGameSplitsHard()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.SplitsHard);
	}
	public void ShowNewAchievement_MiniGameSplitsExpert()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.SplitsExpert);
	}

    public void ShowNewAchievement_MiniGameKingPinEasy()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.KingPinEasy);
	}
	public void ShowNewAchievement_MiniGameKingPinMedium()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.KingPinMedium);
	}
	public void ShowNewAchievement_MiniGameKingPinHard()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.KingPinHard);
	}
	public void ShowNewAchievement_MiniGameKingPinExpert()
    {
		CardAlertBox.ShowNewAchievement(eAchievement.KingPinExpert);
	}
	
	/// <summary>
	/// Counts the achievement on the main profile and queues an alert only when the count becomes
	/// exactly 1, so only the first earn shows a card; a count going from 0 to 1 queues, and one
	/// going from 1 to 2 does not.
	/// </summary>
	public void ProcessAchievement(eAchievement achievement)
	{
		var progression = ProfileManager.mainProfile.progress;
		progression.IncrementCountForAchievement(achievement);
		if (progression.CountForAchievement(achievement) == 1)
		{
			AlertBoxQueue.QueueAchievement(achievement);
		}
	}

	public void ProcessAlertBoxQueue()
	{
		AlertBoxQueue.ProcessAllItems(()=>
		{
			Debug.Log("All items in alertbox queue processed");			
		});
	}
}
