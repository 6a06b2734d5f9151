/*
 * Reads, writes and clears one saved tournament state string per eTournament in PlayerPrefs, and
 * flushes to disk with PlayerPrefs.Save after each change.
 */
using System;
using UnityEngine;
using Strike;

public static class SaveGames
{
	// the progress keys should be formattet like this (constant prefix, tournament or party-id in the middle):
	// Progress:tournament-4
	// Progress:party-2
	private static readonly string keyPrefixLegacy = "Progress:";

	//
	// only tournament legacy code remains (deprecated)...
	//
    #region tournament
	private static string TournamentKey(eTournament tournament)
    {
        // Uses the enum's integer value, so changing a member's number points existing saves at
        // another tournament.
        return string.Format("{0}tournament-{1}", keyPrefixLegacy, (int)tournament);
    }
	public static bool HasSaveStateForTournament(eTournament tournament)
    {
		string key = TournamentKey(tournament);
		if (PlayerPrefs.HasKey(key)) {
			string state = PlayerPrefs.GetString(key);
			// An empty string counts as no save, which is what EraseSaveStateForTournament leaves
			// behind.
			return state.Length > 0;
		}
        return false;
    }
	public static void SetSaveStateForTournament(eTournament tournament, string state)
    {
        string key = TournamentKey(tournament);
		PlayerPrefs.SetString(key, state);
		PlayerPrefs.Save();
    }
	public static string GetSaveStateForTournament(eTournament tournament)
    {
		string key = TournamentKey(tournament);
		if (PlayerPrefs.HasKey(key)) {
			string state = PlayerPrefs.GetString(key);
			return state;
		}
        return null;
    }
	public static void EraseSaveStateForTournament(eTournament tournament)
    {
        string key = TournamentKey(tournament);
		// Erasing writes an empty string instead of deleting the key, so GetSaveStateForTournament
		// then returns an empty string, not null.
		PlayerPrefs.SetString(key, string.Empty);
		PlayerPrefs.Save();
    }
    #endregion
}
