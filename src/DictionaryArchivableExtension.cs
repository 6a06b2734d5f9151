using System.Collections.Generic;


/// <summary>
/// Useful extensions for DictionaryArchivable.
/// </summary>
public static class DictionaryArchivableExtension
{
	/// <summary>
	/// Writes the instance to a safe dictionary container that can be easily hashed
	/// but prepends a string to every key to avoid any collision with any other data that may
	/// be being hashed.
	/// </summary>
	public static Dictionary<string, string> WriteToDictAddingKeyPrefix(this DictionaryArchivable archivable, string prefix)
	{
		// Every key is prefixed, for example "Coins" with prefix "Offline:" becomes
		// "Offline:Coins".
		Dictionary<string, string> contents = archivable.WriteToDict();

		Dictionary<string, string> returnContents = new Dictionary<string,string>();
		foreach(KeyValuePair<string, string> each in contents)
		{
			returnContents[prefix + each.Key] = each.Value;
		}

		return returnContents;
	}

	/// <summary>
	/// Reads the instance from a safe dictionary container as created by WriteToDictAddingKeyPrefix()
	/// removing the prefix as it goes. Useful if the instance was saved with WriteToDictAddingKeyPrefix().
	/// </summary>
	public static void ReadFromDictRemovingKeyPrefix(this DictionaryArchivable archivable, Dictionary<string, string> input, string prefix)
	{
		// Keys without the prefix are passed through unchanged, so unprefixed and prefixed input
		// can be read together.
		Dictionary<string, string> returnContents = new Dictionary<string,string>();
		foreach(KeyValuePair<string, string> each in input)
		{
			// If two keys map to the same name after stripping, the one enumerated later wins.
			if(each.Key.StartsWith(prefix)) {
				returnContents[each.Key.Substring(prefix.Length)] = each.Value;
			} else {
				returnContents[each.Key] = each.Value;
			}
		}
		archivable.ReadFromDict(returnContents);
	}
}
