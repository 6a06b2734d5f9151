/*
 * Fills the online match intro with each networked player's name, ball icon and stats, one slot
 * per player, in the order returned by the sorted-player helper.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineVersusIntroUIController : IntroUIController
{
	public Text[] nameLabels;
	public BallIcon[] ballIcons;
	public Text[] statsNameLabels;
	public OnlineStatsUI[] statsUI;

	// IntroUIController

	public override void Configure(MatchState matchState)
	{
		int index = 0;
		foreach(var photonPlayer in StrikePhotonHelper.SortedPlayers())
		{
			var profile = photonPlayer.TagObject as iOnlineProfile;

			nameLabels[index].text = profile.displayName;
			ballIcons[index].ConfigureWithProfile(profile);

			statsNameLabels[index].text = profile.displayName;
			statsUI[index].Configure(profile.stats);

			index++;
		}
	}
}
