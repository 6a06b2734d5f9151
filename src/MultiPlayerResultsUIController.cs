/*
 * Shows end-of-match results for several players, with a scorecard, name, ball icon and result
 * label per slot. When there are more than two profiles, Configure reorders players by result. It
 * then fills slots in that order, while each player keeps the colours of their original slot,
 * found by looking the entry up in the unsorted matchInfos array. Slots beyond the player count
 * are hidden. Colours are captured from the scene on first read, which happens before any slot is
 * recoloured, and later Configure calls reuse the cached lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MultiPlayerResultsUIController : ResultsUIController
{
	public Text	subTitleLabel;

	public BaseScorecard[]	scorecards;
	public Text[]	nameLabels;
	public BallIcon[]	ballIcons;
	public Text[]	resultLabels;

	/// <summary>
	/// Background colours cached in slot order. They are indexed by a player's original position,
	/// so each colour follows its player after sorting.
	/// </summary>
	private List<Color> _scorecardColours;
	private List<Color> scorecardColours
	{
		get
		{
			if(_scorecardColours == null)
			{
				_scorecardColours = new List<Color>();
				foreach(var scorecard in scorecards)
				{
					_scorecardColours.Add(scorecard.GetComponent<Image>().color);
				}
			}
			return _scorecardColours;
		}
	}

	private List<Color> _nameLabelColours;
	private List<Color> nameLabelColours
	{
		get
		{
			if(_nameLabelColours == null)
			{
				_nameLabelColours = new List<Color>();
				foreach(var aLabel in nameLabels)
				{
					_nameLabelColours.Add(aLabel.color);
				}
			}
			return _nameLabelColours;
		}
	}

	private List<Color> _resultLabelColours;
	private List<Color> resultLabelColours
	{
		get
		{
			if(_resultLabelColours == null)
			{
				_resultLabelColours = new List<Color>();
				foreach(var aLabel in resultLabels)
				{
					_resultLabelColours.Add(aLabel.color);
				}
			}
			return _resultLabelColours;
		}
	}

	// ResultsUIController

	public override void Configure (MatchState matchState)
	{
		subTitleLabel.text = matchState.title;

		PlayerMatchInfo[] matchInfos;
		// With two or fewer profiles the original order is kept unchanged.
		if(matchState.profiles.Count > 2)
		{
			// sort the matchInfos to place the winners at the beginning and the losers at the end
			var sortedMatchInfos = new List<PlayerMatchInfo>(matchState.matchInfos);
			sortedMatchInfos.Sort(delegate(PlayerMatchInfo a, PlayerMatchInfo b)
			{
				// Sorts ascending by the integer value of the result enum, so lower values take
				// the first slots; equal values compare as 0.
				int ra = (int)a.result;
				int rb = (int)b.result;
				if(ra < rb)
				{
					return -1;
				}
				else if(ra > rb)
				{
					return 1;
				}
				return 0;
			});
			matchInfos = sortedMatchInfos.ToArray();
		}
		else
		{
			matchInfos = matchState.matchInfos;
		}

		ConfigureScorecards(matchState, matchInfos);
		ConfigureResultLabels(matchState, matchInfos);
	}

	// Private

	private void ConfigureScorecards(MatchState matchState, PlayerMatchInfo[] sortedMatchInfos)
	{
		for (int cardIdx = 0; cardIdx < scorecards.Length; cardIdx++)
		{
			BaseScorecard scorecard = scorecards[cardIdx];
			if(cardIdx >= sortedMatchInfos.Length)
			{
				// there is no matching match info - disable the scorecard
				scorecard.gameObject.SetActive(false);
				nameLabels[cardIdx].gameObject.SetActive(false);
				// ballIcons may be shorter than scorecards, so every icon access is
				// bounds-checked. Hiding the icon's parent hides the object that holds it.
				if(cardIdx < ballIcons.Length)
				{
					ballIcons[cardIdx].transform.parent.gameObject.SetActive(false);
				}
				continue;
			}

			PlayerMatchInfo	matchInfo = sortedMatchInfos[cardIdx];
			// Recovers the player's unsorted position, which indexes both profiles and the cached
			// colours. For example, if the third player wins, they appear in slot 0 using colour
			// index 2.
			int profileIdx = System.Array.IndexOf(matchState.matchInfos, matchInfo);

			scorecard.Configure(matchInfo.LastGame);
			scorecard.GetComponent<Image>().color = scorecardColours[profileIdx];

			iProfile profile = matchState.profiles[profileIdx];
			if(cardIdx < ballIcons.Length)
			{
				ballIcons[cardIdx].ConfigureWithProfile(profile);
			}

			nameLabels[cardIdx].text = profile.displayName;
			nameLabels[cardIdx].color = nameLabelColours[profileIdx];
		}
	}

	private void ConfigureResultLabels(MatchState matchState, PlayerMatchInfo[] sortedMatchInfos)
	{
		for (int resultIdx = 0; resultIdx < resultLabels.Length; resultIdx++)
		{
			if(resultIdx >= sortedMatchInfos.Length)
			{
				// there is no matching match info - disable the result label
				resultLabels[resultIdx].gameObject.SetActive(false);
			}
		}

		// Result labels are filled in sorted order, one per player, each coloured by that player's
		// original slot.
		int resultNumberIdx = 0;
		foreach(var matchInfo in sortedMatchInfos)
		{
			var resultLabel = resultLabels[resultNumberIdx];
			int profileIdx = System.Array.IndexOf(matchState.matchInfos, matchInfo);

            resultLabel.text = matchInfo.result.GetStringValue();
            resultLabel.color = resultLabelColours[profileIdx];
			// Only a Winner result keeps its label animation running.
			if(matchInfo.result != Strike.ePlayResult.Winner)
			{
				// Stop the animator from animating a non-winner
				var animator = resultLabel.GetComponent<Animator>();
				if(animator != null)
				{
					animator.enabled = false;
				}
			}

			resultNumberIdx++;
		}
	}
}
