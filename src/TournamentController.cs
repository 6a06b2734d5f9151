/*
 * Defines a tournament as an editor asset (settings, access requirements and an ordered array of
 * match configs), its progress as a list with one MatchState per match started, and a single
 * controller that drives play. CreateInstance puts the controller on a new GameObject that
 * survives scene loads and sets its config. A launch method must then fill state. Launches and
 * restarts end by fading into the scene of the configured location. Progress is positional: the
 * match state at index i belongs to matchConfigs[i], so the count of states is both the current
 * round and the index of the next config.
 */
using System.Collections.Generic;
using System;
using BitStore;
using UnityEngine;

[CreateAssetMenu(menuName = "Tournament")]
public class TournamentConfig : ScriptableObject
{
	/// <summary>
	/// Keys the saved state and the autosave that ExitTournament and AutoSaveImmediately write, and
	/// the saved state that ExitTournament erases.
	/// </summary>
	public Strike.eTournament identifier;

	[Header("Settings")]
	[Tooltip("Whether the tournament can be saved and continued later")]
	public bool				canSaveGame;
	[Tooltip("Can player restart the current match?")]
	public bool				canRestartMatch;
	
	[Header("Access Requirements")]
	public bool				onlineRequired;
	public int				rankStarsRequired;
	
	[Header("Details")]
	public string			title;
	public string			subTitle;
	public string			description;
	public Strike.eLocation location;
	public Strike.eTrophy	trophy;
	/// <summary>
	/// The array order is the round order. NextLevelConfig, IsPlayingLastRound and LaunchNextMatch
	/// compare the count of match states against Length or index this array with it.
	/// </summary>
	public MatchConfig[]	matchConfigs;
	[Tooltip("Can player choose their ball?")]
	public bool				canChooseBall = true;

	/// <summary>
	/// NA falls back to the first match. Any other level is cast to its enum value and used as an
	/// index, so level value 2 reads matchConfigs[2]; the enum order must follow the array.
	/// </summary>
	private string GameScoreID(Strike.eLevel level=Strike.eLevel.NA)
	{
		if (level == Strike.eLevel.NA)
			return matchConfigs[0].bestScoreID;
		return matchConfigs[(int)level].bestScoreID;
	}
}

/// <summary>
/// Only the match list is written. tournamentName always comes from the config passed to the
/// constructor, including after a restore.
/// </summary>
public class TournamentState : Serializable
{
	public string				tournamentName;
	public List<MatchState>		matchesStates = new List<MatchState>();

	public TournamentState(TournamentConfig config)
	{
		tournamentName = config.title;
	}

	// -- Serialization -------------------------------

	public void Serialize(Writer writer)
	{
		// Layout is a version byte of 1, a one-byte match count, then each match state in list
		// order. The one-byte count holds at most 255 matches.
		writer.WriteByteAlignedInteger(1, sizeof(byte));
		writer.WriteByteAlignedInteger((ulong)matchesStates.Count, sizeof(byte));
		foreach (MatchState matchState in matchesStates)
			matchState.Serialize(writer);
	}

	public void Restore(Reader reader)
	{
		// The version byte must be consumed first so that the reader sits on the match count.
		int versionBeingLoaded = (int)reader.ReadByteAlignedInteger(sizeof(byte));
		RestoreVersion1(reader, versionBeingLoaded);
	}

	private void RestoreVersion1(Reader reader, int versionBeingLoaded)
	{
		int matchesCount = (int)reader.ReadByteAlignedInteger(sizeof(byte));
		// Clearing makes a restore replace the list rather than append to it.
		matchesStates.Clear();
		for (int matchesInd = 0; matchesInd < matchesCount; ++matchesInd)
		{
			MatchState matchState = new MatchState();
			matchState.Restore(reader);
			matchesStates.Add(matchState);
		}
	}

	private void RestoreVersion2(Reader reader, int versionBeingLoaded)
	{
		if (versionBeingLoaded < 2)
		{
			RestoreVersion1(reader, versionBeingLoaded);
			return;
		}
	}
}

public	class TournamentController : MonoBehaviour
{
	private static TournamentController _instance = null;

	public TournamentConfig config;
	public TournamentState state;
	/// <summary>
	/// The number of leading rounds a new launch treats as already started. With 2,
	/// LaunchNewTournament adds unplayed states for matches 0 and 1, and LaunchNextMatch then
	/// starts match 2.
	/// </summary>
	public int firstMatchIndex;

	// -- Life Cycle ----------------------------------

	public static TournamentController instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// An existing controller is destroyed first, so instance always refers to the newest one.
	/// DontDestroyOnLoad keeps the controller alive through the scene loads the launch methods
	/// trigger. state stays null until a launch method runs.
	/// </summary>
	public static void CreateInstance(TournamentConfig newConfig)
	{
		if (_instance != null)
			DestroyInstance();
        
        GameObject controllerObject = new GameObject("Tournament Controller");
		controllerObject.tag = "TournamentController";
		_instance = controllerObject.AddComponent<TournamentController>();
		_instance.config = newConfig;

		DontDestroyOnLoad(controllerObject);
	}

	public static void DestroyInstance()
	{
		if (_instance != null)
		{
			GameObject.Destroy(_instance.gameObject);
			_instance = null;
		}
	}
		
	// -- Launch --------------------------------------

	public void LaunchNewTournament()
	{
		// Drops any pending autosave so that it cannot resume a previous run.
		AutoSave.Instance.Clear();
		state = new TournamentState(config);
		// The levels before the one picked stay unplayed, so that a save lines up with config.matchConfigs.
		while (state.matchesStates.Count < firstMatchIndex)
			state.matchesStates.Add(new MatchState(config, config.matchConfigs[state.matchesStates.Count]));
		LaunchNextMatch();
	}

	public void LaunchSavedTournament(string savedState)
	{
		state = new TournamentState(config);
		// Fills state.matchesStates from the saved string.
		Utility.RestoreFromString(state, savedState);

		// Each restored match gets the config at its own index. This requires no more saved
		// matches than matchConfigs has entries.
		for (int matchInd = 0; matchInd < state.matchesStates.Count; ++matchInd)
		{
			MatchConfig matchConfig = config.matchConfigs[matchInd];
			MatchState matchState = state.matchesStates[matchInd];
			matchState.RestoreNonSerialisedData(config, matchConfig);
		}

		// The chosen venue is not saved: such a tournament goes on in the standard alley.
		if (config.location == Strike.eLocation.UserChooses)
			config.location = Strike.eLocation.StandardAlley;

		Strike.LocationConfig locationConfig = Strike.eLocationExtension.LoadConfig(config.location);
		SceneFader.FadeOutAndLoadScene(locationConfig.scene);
	}

	/// <summary>
	/// Wipes every player's result and games but keeps the match state itself, so the round number
	/// is unchanged and the same match config is replayed.
	/// </summary>
	public void RestartCurrentMatch()
	{
		MatchState matchState = CurrentMatchState();
		foreach (PlayerMatchInfo matchInfo in matchState.matchInfos)
		{
			matchInfo.result = Strike.ePlayResult.StillPlaying;
			matchInfo.games.Clear();
		}

		Strike.LocationConfig locationConfig = Strike.eLocationExtension.LoadConfig(config.location);
		SceneFader.FadeOutAndLoadScene(locationConfig.scene);
	}

	public void LaunchNextMatch()
	{
		// The next index is the current count. With 3 states, matchConfigs[3] is used, so the
		// caller must ensure a config remains (IsNextLevelAvailable).
		int matchInd = state.matchesStates.Count;
		MatchConfig matchConfig = config.matchConfigs[matchInd];
		MatchState matchState = new MatchState(config, matchConfig);
		state.matchesStates.Add(matchState);

		Strike.LocationConfig locationConfig = Strike.eLocationExtension.LoadConfig(config.location);
		SceneFader.FadeOutAndLoadScene(locationConfig.scene);
	}

	public void ExitTournament()
	{
		bool playerWonTournament = false;

		iMainProfile mainProfile = ProfileManager.mainProfile;
		// A win, a save or an erase is recorded only when the main profile is the first player of
		// the current match.
		if (mainProfile != null && CurrentMatchState().profiles[0] == mainProfile)
		{ 
			// playerWonTournament is set only here, by the judicator, and later picks the trophy
			// scene over the title scene.
			if (IsTournamentFinished() && CurrentMatchState().matchInfos[0].result == Strike.ePlayResult.Winner)
			{
				BestScoreJudicator.WonTournament(config, mainProfile, out playerWonTournament);
			}

			if (config.canSaveGame)
			{ 
				// A finished tournament loses its save. An unfinished one is stored so that
				// LaunchSavedTournament can continue it.
				if (IsTournamentFinished())
					SaveGames.EraseSaveStateForTournament(config.identifier);
				else
					SaveGames.SetSaveStateForTournament(config.identifier, Utility.SerializeToString(state));
			}
		}

		// Runs on every exit, whether or not progress was saved.
		AutoSave.Instance.Clear();

		if (mainProfile != null)
            mainProfile.SaveData((result) => { if (result != eMainProfileSaveResult.NoChanges) { ProfileManager.ProfileUpdated(mainProfile); }}, 3);

		MatchState matchState = CurrentMatchState();
		// A Skillz match in progress reports the first player's last-game score instead of loading
		// a scene. Otherwise the title scene loads. Either way the controller is destroyed.
		if (matchState.gameType == Strike.eGameType.Skillz)
		{
			// -- Dispose of the tournament controller.
			if (SkillzCrossPlatform.IsMatchInProgress())
			{
				int tournamentScore = GameRulesJudicator.CurrentScore(matchState.matchInfos[0].LastGame);
				SkillzCrossPlatform.ReportFinalScore(tournamentScore);
			}
            else
            {
                SceneFader.FadeOutAndLoadScene(Strike.eSceneID.Title);
            }

			DestroyInstance();
		}
		else
		{
			// Other modes drop any Photon connection before leaving for the trophy or title scene.
			if (PhotonNetwork.connected)
				PhotonNetwork.Disconnect();

			if (playerWonTournament == true)
				SceneFader.FadeOutAndLoadScene(Strike.eSceneID.TournamentTrophy);
			else
				SceneFader.FadeOutAndLoadScene(Strike.eSceneID.Title);

			DestroyInstance();
		}
	}

	/// <summary>
	/// Aborts a running Skillz match, or else loads the eSports title by its scene name string. The
	/// controller is destroyed in both cases.
	/// </summary>
	public void AbortSkillzTournament()
	{
		// -- Dispose of the tournament controller.
		if (SkillzCrossPlatform.IsMatchInProgress())
		{
			SkillzCrossPlatform.AbortMatch();
		}
        else
        {
            SceneFader.FadeOutAndLoadScene(Strike.eSceneID.eSports_Title.GetStringValue());
        }

		DestroyInstance();
	}

	// -- Access Methods ------------------------------

	public MatchConfig NextLevelConfig()
	{
		// With 5 configs and 5 started matches, the index 5 is out of range and null is returned.
		int nextMatchInd = state.matchesStates.Count;
		if (nextMatchInd < config.matchConfigs.Length)
			return config.matchConfigs[nextMatchInd];
		return null;
	}

	public bool IsNextLevelAvailable()
	{
		return NextLevelConfig() != null;
	}

	/// <summary>
	/// Null before any launch or when no match has been started; otherwise the most recently added
	/// match.
	/// </summary>
	public MatchState CurrentMatchState()
	{
		if (state == null)
			return null;

		if (state.matchesStates == null)
			return null;

		if (state.matchesStates.Count == 0)
			return null;
		
		return state.matchesStates[state.matchesStates.Count-1];
	}

	public bool IsPlayingLastRound()
	{
		// True once every configured round has a state. With 3 configs and 3 states, the third
		// match is current. Reads state without a null check, so a launch must come first.
		return state.matchesStates.Count >= config.matchConfigs.Length;
	}

	public bool IsTournamentFinished()
	{
		MatchState currentMatchState = CurrentMatchState();
		if (currentMatchState == null)
			return false;

		if (IsPlayingLastRound())
		{
			return GameRulesJudicator.IsMatchFinished(currentMatchState);
		}

		return false;
	}

	/// <summary>
	/// Skipped unless the tournament is saveable and the main profile is the first player of the
	/// current match.
	/// </summary>
	public void AutoSaveImmediately()
	{
		if (!config.canSaveGame)
			return;

		MatchState matchState = CurrentMatchState();
		if (matchState.profiles[0] != ProfileManager.mainProfile)
			return;

		// Autosaves are throttled to once every 30 seconds after the last save.
		DateTime thirtySecondsFromLastSave = AutoSave.Instance.saveDate.AddSeconds(30);
		// If the last save was at time t, calls before t + 30 s return without saving.
		if (thirtySecondsFromLastSave > DateTime.Now)
			return;

		AutoSave.Instance.SetTournamentAutosave(config.identifier, Utility.SerializeToString(state));
	}
}
