/*
 * Keeps one tournament autosave as JSON in PlayerPrefs: a tournament number and a state string.
 * Instance loads it lazily on first access and falls back to a fresh object. SetTournamentAutosave
 * and Clear each write it straight back. The save date is left out of the JSON, so after every
 * reload it reads DateTime.MinValue.
 */
using System;

using UnityEngine;
using Strike;

[Serializable]
public class AutoSave
{


	private static AutoSave instance;
	public static AutoSave Instance
	{
		get {
			if ( instance == null )
			{
				Load();

				// Load leaves instance null when no key exists. A fresh autosave is made instead,
				// and it is not stored until a setter or Clear runs.
				if (instance == null)
				{
					instance = new AutoSave();
				}
			}

			return instance;
		}
	}

	public const string keyAutosave = "Progression:local-autosave";
	private static void Load()
	{
		// Put autosave reload in here
		if ( PlayerPrefs.HasKey( keyAutosave ) )
			instance = JsonUtility.FromJson<AutoSave>( PlayerPrefs.GetString( keyAutosave ) );
	}	

	private static void Save()
	{
		PlayerPrefs.SetString( keyAutosave, JsonUtility.ToJson( instance ) );
	}
	public void Clear()
	{
		tournament = 0;
		state = string.Empty;
		_saveDate = DateTime.MinValue;
		Save();
	}

	[NonSerialized]
	private DateTime _saveDate = DateTime.MinValue;
	public DateTime saveDate => _saveDate;

	public int tournament;
	public string state;

	public void SetTournamentAutosave( eTournament tournament, string saveState )
	{
		this.tournament = (int)tournament;
		state = saveState;
		_saveDate = DateTime.Now;
		Save();
	}

	/// <summary>
	/// Check if we have a saved Autosave
	/// </summary>
	public eTournament SavedTournament()
	{
		// Zero or a negative value counts as no autosave. Clear sets it to 0, so a cleared save
		// returns INVALID.
		if ( tournament > 0 )
			return (eTournament)tournament;
		else
			return eTournament.INVALID;
	}

	/// <summary>
	/// Check for a valid string of the saved tournament state
	/// </summary>
	public string SavedTournamentState()
	{
		if ( state != null && state.Length > 0 )
			return state;
		else
			return null;
	}
}
