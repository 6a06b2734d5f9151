/*
 * Represents a set of pins as a list of PinNumber plus the highest pin number the layout allows.
 * Layouts come from a comma-separated description, a pin type and count, a pin list, a copy, or a
 * BitStore or Photon stream. The non-stream constructors sort the pins by number and log an error
 * when a pin exceeds the allowed maximum, while the stream readers keep the stored order. Subtract
 * and Intersect return new layouts with the same maximum, and equality is judged on the ToString
 * text.
 */
using BitStore;
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Strike;


public class PinLayout : Serializable
{
    /// <summary>
    /// Ordered by PinNumber.CompareTo, which looks only at the number.
    /// </summary>
    private List<PinNumber> _pinNumbers = new List<PinNumber>();

    /**
    _maxPinNumberAllowed allows us for which positions are available for pins to be positioned

    */

    private int maxPinNumberAllowed;

    /// <summary>
    /// Header size of the Photon form: one byte for the maximum and one for the pin count.
    /// </summary>
    private const int serialBytesSize = 2;

    public PinLayout()
    {
    }

    public PinLayout(string Desc, int MaxPinNumber = 10)
    {
        maxPinNumberAllowed = MaxPinNumber;

        // For example "1,2,k3" gives standard pins 1 and 2 and king pin 3; empty entries, as in
        // "1,,2,", are skipped.
        string[] descriptions = Desc.Split(',');

        if (descriptions == null || descriptions.Length == 0)
        {
            return;
        }

        foreach (string description in descriptions)
        {
            if (description.Length == 0)
            {
                continue;
            }
            PinNumber pin = new PinNumber(description);
            _pinNumbers.Add(pin);
        }
        _pinNumbers.Sort();

        // An out-of-range pin is only logged; the layout keeps it.
        if (_pinNumbers.Count > 0 && HighestPinNumberPresent().number > MaxPinNumberAllowed)
        {
            Debug.LogError("HighestPinNumberPresent '" + HighestPinNumberPresent().number + "' must not be greater than MaxPinNumberAllowed '" + MaxPinNumberAllowed + "'");
        }
    }

    /**
     * Set TotalPins to TotalPins=10, MaxPinNumber=10 get used for traditional ten pin
     * Set TotalPins=1, MaxPinNumber=1, ePinType.KingPin will get used for armageddon game
    */
    public PinLayout(ePinType Type, int TotalPins, int MaxPinNumber)
    {
        maxPinNumberAllowed = MaxPinNumber;

        // Numbers run from 1 to TotalPins and are already ascending; TotalPins 0 gives an empty
        // layout.
        for (int i = 1; i <= TotalPins; i++)
        {
            PinNumber pin = new PinNumber(Type, i);

            _pinNumbers.Add(pin);
        }
          
        if (_pinNumbers.Count > 0 && HighestPinNumberPresent().number > MaxPinNumberAllowed)
        {
            Debug.LogError("HighestPinNumberPresent '" + HighestPinNumberPresent().number + "' must not be greater than MaxPinNumberAllowed '" + MaxPinNumberAllowed + "'");
        }
    }

    public PinLayout(List<PinNumber> PinNumbers, int MaxPinNumber)
    {
        _pinNumbers.AddRange(PinNumbers);

        maxPinNumberAllowed = MaxPinNumber;

        _pinNumbers.Sort();

        if (_pinNumbers.Count > 0 && HighestPinNumberPresent().number > MaxPinNumberAllowed)
        {
            Debug.LogError("HighestPinNumberPresent '" + HighestPinNumberPresent().number + "' must not be greater than MaxPinNumberAllowed '" + MaxPinNumberAllowed + "'");
        }
    }

    public PinLayout(PinLayout otherPinLayout)
    {
        // The copy gets its own list, which holds the same PinNumber objects; those expose no
        // setters.
        _pinNumbers.AddRange(otherPinLayout._pinNumbers);

        maxPinNumberAllowed = otherPinLayout.MaxPinNumberAllowed;

        _pinNumbers.Sort();

        if (_pinNumbers.Count > 0 && HighestPinNumberPresent().number > MaxPinNumberAllowed)
        {
            Debug.LogError("HighestPinNumberPresent '" + HighestPinNumberPresent().number + "' must not be greater than MaxPinNumberAllowed '" + MaxPinNumberAllowed + "'");
        }
    }
    public PinLayout(Reader reader)
    {
        Restore(reader);
    }

    public void Serialize(Writer writer)
    {
        writer.WriteByteAlignedInteger(1, 1);			// version 1

        // A version byte comes first, then an 8-bit maximum and an 8-bit count, so both must fit
        // in 0 to 255, then each pin in list order.
        writer.WriteBits((ulong)maxPinNumberAllowed, 8);
        writer.WriteBits((ulong)_pinNumbers.Count, 8);
        foreach (PinNumber pinNumber in _pinNumbers)
        {
            pinNumber.Serialize(writer);
        }
    }

    public void Restore(Reader reader)
    {
        int versionBeingLoaded = (int)reader.ReadByteAlignedInteger(1);       // will determine how we restore from now on

        RestoreVersion1(reader, versionBeingLoaded);
    }

    private void RestoreVersion1(Reader reader, int versionBeingLoaded)
    {
        // Reads in the order Serialize wrote; the pins keep their stored order and are not
        // re-sorted or range-checked.
        maxPinNumberAllowed = (int)reader.ReadBits(8);
        _pinNumbers = new List<PinNumber>();
        int count = (int)reader.ReadBits(8);
        for (int i = 0; i < count; ++i)
        {
            _pinNumbers.Add(new PinNumber(reader));
        }
    }

    /// <summary>
    /// One static buffer is shared by all PinLayout Photon calls; the lock keeps concurrent calls
    /// from overwriting each other's bytes.
    /// </summary>
    private static readonly byte[] serialBytes = new byte[serialBytesSize];

    public static short PhotonSerialize(StreamBuffer outStream, object customObject)
    {
        // Counts the bytes written: the 2-byte header plus 2 per pin, so 10 pins report 22.
        short i = 0;
        PinLayout value = (PinLayout)customObject;

        lock (serialBytes)
        {
            // The byte casts keep only the low 8 bits of the maximum and the count.
            serialBytes[0] = (byte)value.maxPinNumberAllowed;
            serialBytes[1] = (byte)value._pinNumbers.Count;
            outStream.Write(serialBytes, 0, serialBytesSize);
            i += serialBytesSize;

            foreach (PinNumber pinNumber in value._pinNumbers)
            {
                i += PinNumber.PhotonSerialize(outStream, pinNumber);
            }
        }

        return i;
    }

    public static object PhotonDeserialize(StreamBuffer inStream, short length)
    {
        PinLayout value = new PinLayout();

        lock (serialBytes)
        {
            // Expects the layout that PhotonSerialize writes: the header first, then pinCount
            // two-byte pins.
            inStream.Read(serialBytes, 0, serialBytesSize);

            value.maxPinNumberAllowed = serialBytes[0];
            short pinCount = serialBytes[1];

            for (int i = 0; i < pinCount; i++)
            {
                PinNumber pinNumber = (PinNumber) PinNumber.PhotonDeserialize(inStream, length);
                value._pinNumbers.Add(pinNumber);
            }
        }

        return value;
    }

    public PinNumber[] pinNumbers {
        get {
            // Returns a new array on each call, so changes to it do not reach the layout.
            return _pinNumbers.ToArray();
        }
    }

    public bool Contains(PinNumber pinNumber)
    {
        return _pinNumbers.Contains(pinNumber);
    }

    #region Properties

    public int MaxPinNumberAllowed
    {
        get { return maxPinNumberAllowed; }
    }

    /// <summary>
    /// Rows needed for a triangular rack: 10 pins gives 4 since 4*5/2 = 10. The loop stops once the
    /// triangle number reaches the maximum, so it returns 4 for 10 and 5 for 11.
    /// </summary>
    public int MaxRows
    {
        get
        {
            int rackLimit = 0;
            int i = 0;
            // A maximum of 0 or less skips the loop and gives 0 rows.
            while (rackLimit < MaxPinNumberAllowed)
            {
                ++i;
                rackLimit = i * (i + 1) / 2;
            }
            return i;
        }
    }

    public int TotalPins
    {
        get { return _pinNumbers.Count; }
    }

    #endregion

    #region Methods

    public override string ToString()
    {
        string value = string.Empty;

        foreach (PinNumber pinNumber in _pinNumbers)
        {
            value += pinNumber.ToString();
            value += ",";
        }

        // Drops the trailing comma: pins 1 and k3 give "1,k3", and no pins give an empty string.
        value = value.TrimEnd(',');

        return value;
    }

    public bool Equals(PinLayout pinLayout)
    {
        // Compares the text, so pin types and order both count: "1,k3" differs from "1,3" and from
        // "k3,1".
        return ToString().Equals(pinLayout.ToString());
    }

    public bool NumberEquals(PinLayout pinLayout)
    {
        // Strips everything except digits and commas so type letters are ignored: "1,k3" and
        // "1,g3" both become "1,3".
        string pattern = "[^0-9,]";
        string value1 = Regex.Replace(ToString(), pattern, string.Empty);
        string value2 = Regex.Replace(pinLayout.ToString(), pattern, string.Empty);

        return value1.Equals(value2);
    }

    public PinLayout Subtract(PinLayout otherPinLayout)
    {
        if (otherPinLayout == null)
        {
            return new PinLayout(this);
        }

        // The hash sets match pins by type and number: {1,2,3} minus {2} gives {1,3}, but
        // subtracting a king pin 2 removes nothing. A null argument returns a copy.
        HashSet<PinNumber> s1 = new HashSet<PinNumber>(_pinNumbers);
        HashSet<PinNumber> s2 = new HashSet<PinNumber>(otherPinLayout._pinNumbers);

        IEnumerable<PinNumber> difference = s1.Except(s2);

        return new PinLayout(difference.ToList(), maxPinNumberAllowed);
    }

    public PinLayout Intersect(PinLayout otherPinLayout)
    {
        if (otherPinLayout == null)
        {
            return new PinLayout(this);
        }

        HashSet<PinNumber> s1 = new HashSet<PinNumber>(_pinNumbers);
        HashSet<PinNumber> s2 = new HashSet<PinNumber>(otherPinLayout._pinNumbers);

        // Keeps pins present in both layouts with the same type and number; the list constructor
        // re-sorts the result.
        IEnumerable<PinNumber> common = s1.Intersect(s2);

        return new PinLayout(common.ToList(), maxPinNumberAllowed);
    }

    /**
    Used On
        SP - Versus A.I - To show/hide Head Pin Light in MiniGame May Dog UI.
        SP - Missed Result Animation

    **/
    public bool isHeadPinPresent()
    {
        // Any pin numbered 1 counts, whatever its type.
        foreach (PinNumber pinNumber in _pinNumbers)
        {
            if (pinNumber.number == 1)
            {
                return true;
            }
        }
        return false;
    }

    public PinNumber HighestPinNumberPresent()
    {
        // An empty layout gives null. The loop scans the whole list rather than relying on sort
        // order, and the first of equal numbers wins.
        if (_pinNumbers.Count == 0)
        {
            return null;
        }

        PinNumber highestPinNumber = _pinNumbers[0];

        foreach (PinNumber pinNumber in _pinNumbers)
        {
            if (pinNumber.number > highestPinNumber.number)
            {
                highestPinNumber = pinNumber;
            }
        }

        return highestPinNumber;
    }

    public bool IsFullRack()
    {
        // Compares the pin count, not which positions are filled, so 10 pins against a maximum of
        // 10 counts as full.
        return TotalPins == MaxPinNumberAllowed;
    }

    #endregion
}
