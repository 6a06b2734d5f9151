/*
 * Pairs a string value with the time it was set, which TimeStampedDict.Merge compares to choose
 * between entries. JsonUtility does not serialize DateTime, so the timestamp is kept as a long
 * Windows file time that the serialization callbacks convert to and from the DateTime field.
 */
using System;
using UnityEngine;

[Serializable]
public struct TimeStampedValue : ISerializationCallbackReceiver
{
    public string value;

    [NonSerialized]
    public DateTime timeStamp;
    [SerializeField]
    private long _timeStampBinary;

    public TimeStampedValue(string newValue, DateTime newTimeStamp)
    {
        value = newValue;
        timeStamp = newTimeStamp;
        _timeStampBinary = timeStamp.ToFileTimeUtc();
    }
    /// <summary>
    /// Ints are stored as their decimal text and read back through IntValue.
    /// </summary>
    public TimeStampedValue(int newValue, DateTime newTimeStamp)
    {
        value = newValue.ToString();
        timeStamp = newTimeStamp;
        _timeStampBinary = timeStamp.ToFileTimeUtc();
    }
    public TimeStampedValue(TimeStampedValue otherValue)
    {
        value = otherValue.value;
        timeStamp = otherValue.timeStamp;
        // The file time is recomputed from the copied DateTime rather than copied.
        _timeStampBinary = timeStamp.ToFileTimeUtc();
    }

    public int IntValue
    {
        get
        {
            // Null, empty or unparsable text gives 0; for example, "42" gives 42 and "4.2" gives
            // 0.
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            else
            {
                int result = 0;
                if (int.TryParse(value, out result))
                {
                    return result;
                }
                else
                {
                    return 0;
                }
            }
        }
    }

    #region ISerializationCallbackReceiver
    public void OnBeforeSerialize()
    {
        _timeStampBinary = timeStamp.ToFileTimeUtc();
    }
    public void OnAfterDeserialize()
    {
        // Tries the file time first, read as local time, then the DateTime.ToBinary format, and finally tick 0, which
        // loses every timestamp comparison in a merge.
        try
        {
            timeStamp = DateTime.FromFileTime(_timeStampBinary);
        }
        catch (Exception)
        {
            try
            {
                Debug.LogWarning("failed to read TimwStamedValue's timestamp as UTC.  Trying as legacy binary...");
                timeStamp = DateTime.FromBinary(_timeStampBinary);
            }
            catch (Exception)
            {
                Debug.LogWarning("failed to read TimwStamedValue's timestamp as Binart.  Setting to early date...");
                timeStamp = new DateTime(0L);
            }
        }
        // Clamping stops a stored time that is ahead of this device's clock from outranking, in a
        // merge, entries written later.
        if (timeStamp > DateTime.Now)
        {
            Debug.LogWarning("TimeStamp for value '" + value + "' is later than Now, clamping to Now...");
            timeStamp = DateTime.Now;
        }
    }
    #endregion
}
