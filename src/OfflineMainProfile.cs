/*
 * Implements the main profile entirely on the device through PlayerPrefs, with no online account.
 * Display name, ball ids and first login time sit under fixed keys and are saved on each set.
 * Progress lives in a Progression object whose root keys are stored with an OfflineMainProfile:
 * prefix. Load reads whichever of those keys exist into the Progression, and SaveData writes it
 * back. ResetData deletes every key, replaces the Progression and reloads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Strike;

public class OfflineMainProfile : iMainProfile
{
	static readonly string keyDisplayName = "DisplayName";
	static readonly string keyBallsIDs = "BallIDs";
	static readonly string keyFirstLoginTime = "FirstLoginTime";
	static readonly string keyPrefixOfflineProfile = "OfflineMainProfile:";
	
	Progression _progress = new Progression();
	
	#region iProfile
	public string displayName
	{
		get {
			if(PlayerPrefs.HasKey(keyDisplayName)) {
				return PlayerPrefs.GetString(keyDisplayName);
			}
			return string.Empty;
		}
		set {
			PlayerPrefs.SetString(keyDisplayName, value);
			PlayerPrefs.Save();
		}
	}
	
	[Serializable]
	private class BallIDs
	{
		public eBallID[] data;
	}
	public eBallID[] ballIDs
	{
		get{
			if(PlayerPrefs.HasKey(keyBallsIDs)) {
				string jsonData = PlayerPrefs.GetString(keyBallsIDs);
				BallIDs ballIDsContainer = JsonUtility.FromJson<BallIDs>(jsonData);
				// A list that is stored but empty falls through to the default ball.
				if(ballIDsContainer.data.Length > 0) {
					return ballIDsContainer.data;
				}
			}
			return new[]{eBallID.BlueHouseBall};
		}
		set{
			// NOTE: It isn't safe to just serialise an array (or elements of type enum)
			// So wrap it in a container.
			var container = new BallIDs();
			container.data = value;
			PlayerPrefs.SetString(keyBallsIDs, JsonUtility.ToJson(container));
			PlayerPrefs.Save();
		}
	}
	#endregion

	#region iMainProfile
	
	public DateTime firstLoginTime
	{
		get {
			if(PlayerPrefs.HasKey(keyFirstLoginTime)) {
				string timeString = PlayerPrefs.GetString(keyFirstLoginTime);
				DateTime time;
				// The value is written with DateTime.ToString and read back with TryParse. A
				// missing or unparsable value gives the current time, which differs on each read.
				if(DateTime.TryParse(timeString, out time)) {
					return time;
				}
			}
			
			// Otherwise return current time
			return DateTime.Now;
		}
		set {
			string timeString = value.ToString();
			PlayerPrefs.SetString(keyFirstLoginTime, timeString);
			PlayerPrefs.Save();
		}
	}

	public string membershipId
	{
		get{
			return "OFFLINE";
		}
	}
	
	public eRank rank
	{
		get{
			return eRank.New;
		}
	}

	public OnlineStats stats
	{
		get{
			return null;
		}
	}
	
	public bool IsDisplayNameSetForOnlinePlay
	{
		get{
			return false;
		}
	}

	/// <summary>
	/// Gets or sets the coins.
	/// </summary>
	/// <value>The coins.</value>
	public int coins
	{
		get{
			// Offline coins always read as -1, and the setter ignores writes.
			return -1;
		}
		set{
		}
	}

	/// <summary>
	/// Refreshs the balance.
	/// </summary>
	public void RefreshBalance()
	{
		// do nothing
	}

   /// <summary>
   /// Gets the inventory.
   /// </summary>
   /// <value>The inventory.</value>
	public Inventory inventory
	{
		get {
			return null;
		}
	}

   /// <summary>
   /// Gets the progress.
   /// </summary>
   /// <value>The progress.</value>
	public iProgression progress
	{
		get {
			return _progress;
		}
	}
	#endregion

	#region iMainProfile implementation
	
	public void Load()
	{
		// On OfflineMainProfile start load up our progress.
		Dictionary<string, string> saveContent = new Dictionary<string, string>();
		foreach(var key in Progression.AllRootKeys())
		{
			// A root key k is looked up as OfflineMainProfile:k, and keys that were never saved
			// are left out of the dictionary.
			var fullKey = keyPrefixOfflineProfile + key;
			if(PlayerPrefs.HasKey(fullKey))
			{
				saveContent[fullKey] = PlayerPrefs.GetString(fullKey);
			}
		}
		// The prefix is stripped again before Progression reads the dictionary, so it sees its own
		// root keys.
		_progress.ReadFromDictRemovingKeyPrefix(saveContent, keyPrefixOfflineProfile);
	}

	public void SaveData(Action<eMainProfileSaveResult> completion = null, int retryCount = 3)
	{
		var saveContent = _progress.WriteToDictAddingKeyPrefix(keyPrefixOfflineProfile);
		
		foreach(var item in saveContent)
		{
			PlayerPrefs.SetString(item.Key, item.Value);
		}
		PlayerPrefs.Save();
		
		if(completion != null) {
			// Reports Success as soon as PlayerPrefs is saved; the completion callback is
			// optional.
			completion(eMainProfileSaveResult.Success);
		}
	}
	
	public void ResetData()
	{
		Debug.Log("Resetting OfflineMainProfile data...");
		PlayerPrefs.DeleteKey(keyDisplayName);
		PlayerPrefs.DeleteKey(keyBallsIDs);
		PlayerPrefs.DeleteKey(keyFirstLoginTime);
		
		foreach(string key in Progression.AllRootKeys())
		{
			PlayerPrefs.DeleteKey(keyPrefixOfflineProfile + key);
		}
		
		// The Progression is replaced before Load because, after the deletions above, Load finds
		// no stored keys to read.
		_progress = new Progression();
		
		PlayerPrefs.Save();
		Load();
	}
	#endregion
}
