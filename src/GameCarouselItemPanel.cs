using System.Collections;
using System.Collections.Generic;
using BitStore;
using Strike;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The levels of a game item: one button per match of its single-player tournament, then of its versus tournament.
/// A press starts that tournament from that match, or goes on with its saved match there, and opens the carousel that
/// launches it. Selected for controller input, it hands the selection on to its first button; the remote's menu goes
/// back to the game's item in the carousel.
/// </summary>
public class GameCarouselItemPanel : CarouselItemPanel, ISelectHandler, ITVMenuHandler
{
	public CarouselNavController navController;
	public CarouselGameButton gameButtonTemplate;

	private List<CarouselGameButton> gameButtons = new List<CarouselGameButton>();

	public override void ConfigureWithItem(iCarouselItem item)
	{
		base.ConfigureWithItem(item);

		GameCarouselItem gameItem = item as GameCarouselItem;
		foreach (CarouselGameButton button in gameButtons)
		{
			Destroy(button.gameObject);
		}
		gameButtons.Clear();

		AddButtons(gameItem.singleTournamentConfig);
		AddButtons(gameItem.versusTournamentConfig);
		gameButtonTemplate.gameObject.SetActive(false);
	}

	private void AddButtons(TournamentConfig config)
	{
		if (config == null)
		{
			return;
		}

		iMainProfile profile = ProfileManager.mainProfile;
		bool tournamentLocked = profile.rank.TotalStars() < config.rankStarsRequired;
		for (int index = 0; index < config.matchConfigs.Length; index++)
		{
			// A level opens once the level before it has been played.
			bool isLocked = tournamentLocked || (index > 0 && profile.progress.BestScoreForGame(config.matchConfigs[index - 1].bestScoreID) < 0);

			CarouselGameButton button = Instantiate(gameButtonTemplate);
			button.transform.SetParent(gameButtonTemplate.transform.parent, false);
			button.gameObject.SetActive(true);
			button.ConfigureWithMatchConfig(config.matchConfigs[index], isLocked);

			int matchIndex = index;
			button.GetComponent<Button>().onClick.AddListener(() => GameButtonPushed(config, matchIndex));
			gameButtons.Add(button);
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		StartCoroutine(SelectFirstGameButton());
	}

	private IEnumerator SelectFirstGameButton()
	{
		// A selection cannot change while it is being made, so it moves on the next frame.
		yield return null;
		EventSystem.current.SetSelectedGameObject(gameButtons[0].gameObject);
	}

	public void OnTVMenu(BaseEventData eventData)
	{
		// The carousel's focus replayed: this panel hidden, the item's select panel shown, the navigation selected.
		navController.RefreshTopCarousel();
	}

	private void GameButtonPushed(TournamentConfig config, int matchIndex)
	{
		TournamentController.CreateInstance(Instantiate(config));

		// A level left mid-match with Save & Exit goes on where it was left.
		if (SaveGames.HasSaveStateForTournament(config.identifier))
		{
			string savedState = SaveGames.GetSaveStateForTournament(config.identifier);
			TournamentState saved = new TournamentState(config);
			Utility.RestoreFromString(saved, savedState);
			if (saved.matchesStates.Count == matchIndex + 1 && saved.matchesStates[matchIndex].matchInfos[0].result == ePlayResult.StillPlaying)
			{
				TournamentController.instance.LaunchSavedTournament(savedState);
				return;
			}
		}

		TournamentController.instance.firstMatchIndex = matchIndex;
		navController.NavigateToCarousel(config.location == eLocation.UserChooses ? eCarouselStageID.Locations : eCarouselStageID.Balls);
	}
}
