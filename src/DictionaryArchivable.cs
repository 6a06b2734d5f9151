using System.Collections.Generic;

/// <summary>
/// An object that saves itself to, and restores itself from, a dictionary of strings (as held by
/// PlayerPrefs keys or PlayFab user data).
/// </summary>
public interface DictionaryArchivable
{
	Dictionary<string, string> WriteToDict();
	void ReadFromDict(Dictionary<string, string> dict);
}
