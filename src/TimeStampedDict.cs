/*
 * Maps string keys to TimeStampedValue in a form Unity's JsonUtility can save: before
 * serialization its entries are copied into two parallel lists, and after deserialization the
 * dictionary is rebuilt from them. Merge combines two dictionaries entry by entry and keeps the
 * newer timestamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TimeStampedDict : Dictionary<string, TimeStampedValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    private List<string> keys = new List<string>();
    [SerializeField]
    private List<TimeStampedValue> values = new List<TimeStampedValue>();

    // save the dictionary to lists
    public void OnBeforeSerialize()
    {
        keys.Clear();
        values.Clear();
        foreach (KeyValuePair<String, TimeStampedValue> kvp in this)
        {
            keys.Add(kvp.Key);
            values.Add(kvp.Value);
        }
    }

    // load dictionary from lists
    public void OnAfterDeserialize()
    {
        this.Clear();

        // Lists of unequal length cannot be paired back into entries, so loading fails instead.
        if (keys.Count != values.Count)
        {
            string excMsg = string.Format("There are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count);
            throw new Exception(excMsg);
        }

        for (int i = 0; i < keys.Count; i++)
        {
            // Add throws on a duplicate key, so saved data with a repeated key also fails to load.
            this.Add(keys[i], values[i]);
        }
    }

    // this = this <<< otherDict
    public void Merge(TimeStampedDict otherDict)
    {
        
        foreach (String key in otherDict.Keys)
        {
            if (this.ContainsKey(key))
            {
                TimeStampedValue currentValue = this[key];
                TimeStampedValue otherValue = otherDict[key];
                // Only a strictly newer entry replaces this one; on equal timestamps the current
                // value stays.
                if (otherValue.timeStamp > currentValue.timeStamp)
                {
                    this[key] = new TimeStampedValue(otherValue);
                }
            }
            else
            {
                this[key] = otherDict[key];
            }
        }
    }
    /// <summary>
    /// Builds a new dictionary from the entries of dictA and merges dictB into it, leaving both
    /// inputs unchanged.
    /// </summary>
    static private TimeStampedDict Merged(TimeStampedDict dictA, TimeStampedDict dictB)
    {
        TimeStampedDict outputDict = new TimeStampedDict();
        foreach (String key in dictA.Keys)
        {
            outputDict[key] = dictA[key];
        }
        outputDict.Merge(dictB);
        return outputDict;
    }
}
