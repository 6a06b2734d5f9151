/*
 * Shows the main profile on a UI card: name, join month, member ID, ball icon and stats. It
 * redraws on enable and whenever ProfileManager raises its update event. It subscribes to that
 * event only while enabled, and blanks every field when there is no profile.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;

public class PlayerCard : MonoBehaviour
{
	[Header("Name")]
	public Text displayNameLabel;

	[Header("Ball")]
	public BallIcon ballIcon;

	[Header("Profile Info")]
	public Text membershipNoLabel;

	public Text joinDateLabel;

	[Header("Stats")]
	public OnlineStatsUI statsUI;

	public Text rankingName;
	public Image[] rankingStars;


	// Unity Methods

	public void Start()
	{
		// not currently used
		rankingName.gameObject.SetActive(false);
		foreach (var ranking in rankingStars)
		{
			ranking.gameObject.SetActive(false);
		}

		ConfigureCardWithMainProfile(ProfileManager.mainProfile);
	}

	public void OnEnable()
	{
		ProfileManager.profileUpdatedEvent += ProfileUpdated;

		ConfigureCardWithMainProfile(ProfileManager.mainProfile);
	}

	public void OnDisable()
	{
		ProfileManager.profileUpdatedEvent -= ProfileUpdated;
	}

	// Event Handlers

	private void ProfileUpdated(object sender, EventArgs e)
	{
		// ProfileManager sends the current main profile as sender. Any sender that is not an
		// iMainProfile becomes null and clears the card.
		ConfigureCardWithMainProfile(sender as iMainProfile);
	}

	// Other Methods

	private void ClearCard()
	{
		joinDateLabel.text = string.Empty;
		displayNameLabel.text = string.Empty;
		membershipNoLabel.text = string.Empty;
		ballIcon.ConfigureWithBallID(Strike.eBallID.BlueHouseBall);
		statsUI.Clear();
		rankingName.text = string.Empty;
		foreach (var rankingStar in rankingStars)
		{
			rankingStar.gameObject.SetActive(false);
		}
	}

	private void ConfigureCardWithMainProfile(iMainProfile profile)
	{
		if (profile == null)
		{
			ClearCard();
			return;
		}

		joinDateLabel.text = string.Format("Joined {0:MMMM yyyy}", profile.firstLoginTime);
		displayNameLabel.text = profile.displayName;

		// Offline profiles show OFFLINE in place of an ID.
		if (profile is OfflineMainProfile)
		{
			membershipNoLabel.text = "OFFLINE";
		}
		else
		{
			membershipNoLabel.text = string.Format("Member ID {0}", FormatMemberId(profile.membershipId));
		}

		ballIcon.ConfigureWithProfile(profile);
		statsUI.Configure(profile.stats);
	}

	private string FormatMemberId(string rawId)
	{
		if (string.IsNullOrEmpty(rawId))
			return string.Empty;

		// Working from the right, a space goes before each four-character group that does not
		// begin the string. For example, 12345678 becomes 1234 5678, and 123456789 becomes 1 2345
		// 6789.
		return Regex.Replace(rawId, "(?!^).{4}", " $0",
			RegexOptions.RightToLeft);
	}
}
