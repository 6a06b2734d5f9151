/*
 * Keeps string key/value user data together with the set of keys changed since the last clear, so
 * callers can upload only what changed. Progression values share the store under a Progress: key
 * prefix, which is added on the way in and stripped on the way out. Keys are never removed from
 * the store.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class PlayFabUserData
{
	private Dictionary<string, string> dataStore = new Dictionary<string, string>();

	private HashSet<string> modifiedKeys = new HashSet<string>();

	private static readonly string keyPrefixProgress = "Progress:";

	public void SetValue(string key, string value)
	{
		var oldValue = (dataStore.ContainsKey(key)) ? dataStore[key] : null;
		dataStore[key] = value;
		// Strings compare by value, so rewriting an identical value leaves the key unflagged. A
		// new key set to null is not flagged either.
		if (value != oldValue)
		{
			modifiedKeys.Add(key);
		}
	}

	public string GetValue(string key)
	{
		if (dataStore.ContainsKey(key))
		{
			return dataStore[key];
		}

		return null;
	}

	public Dictionary<string, string> AllData()
	{
		// Returns the live store itself, so changes made through it bypass modification tracking.
		return dataStore;
	}

	public bool HasModifiedData
	{
		get
		{
			return (modifiedKeys.Count > 0);
		}
	}

	public Dictionary<string, string> ModifiedData()
	{
		var data = new Dictionary<string, string>();
		foreach (var key in modifiedKeys)
		{
			data[key] = this.dataStore[key];
		}

		return data;
	}

	public void ClearModifiedData()
	{
		modifiedKeys.Clear();
	}

	public void ReadFromPlayFabPayLoad(GetPlayerCombinedInfoResultPayload payload)
	{
		var data = payload.UserData;

		foreach (var pair in data)
		{
			var value = pair.Value;
			this.SetValue(pair.Key, value.Value);
		}

		// Downloaded values count as already saved. This also drops any flags left over from edits
		// that were never sent.
		this.ClearModifiedData();
	}

	public void ReadFromProgression(Progression progression)
	{
		var dict = progression.WriteToDictAddingKeyPrefix(keyPrefixProgress);

		foreach (var kvp in dict)
		{
			this.SetValue(kvp.Key, kvp.Value);
		}
	}

	public void WriteToProgression(Progression progression)
	{
		var progDict = new Dictionary<string, string>();

		foreach (var kvp in this.dataStore)
		{
			var key = kvp.Key;
			// Matching keys keep their prefix here; the progression removes it when reading.
			if (key.StartsWith(keyPrefixProgress))
			{
				progDict[key] = kvp.Value;
			}
		}

		progression.ReadFromDictRemovingKeyPrefix(progDict, keyPrefixProgress);
	}
}
