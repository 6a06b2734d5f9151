/*
 * Identifies one pin by its type and number, parses it from short text such as "k3", turns it back
 * into that text, and stores it in a BitStore form or a 2-byte Photon form. Equality and hashing
 * use both type and number, while ordering uses the number only, so PinLayout sorts by number but
 * its set operations tell pin types apart.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using BitStore;


namespace Strike
{
    /**
      PinNumber identifies a pin by its type and its number.

      Head pin will be pin#1 always.

      Usage: 
          PinNumber pinNumber = new PinNumber(ePinType.KingPin, 123);
          pinNumber.ToString();
    
    */

    public class PinNumber : Serializable, System.IComparable<PinNumber>
    {
        private ePinType _type;
        private int _number;

        private const int serialBytesSize = 2;

        /// <summary>
        /// Photon deserialisation starts from this default and then overwrites both fields.
        /// </summary>
        public PinNumber()
        {
            _type = ePinType.Standard;
            _number = 0;
        }

        public PinNumber(ePinType Type, int Number)
        {
            _type = Type;
            _number = Number;
        }

        public PinNumber(string pinNumberDesc)
        {
            //Need match that one of these - #, g#, k#, d#, r#, c#
            string characters = Regex.Replace(pinNumberDesc, "[^g,k,d,r,c]", string.Empty);
            // Only a single type letter selects a type: "k3" gives KingPin, while "12" or mixed
            // letters such as "gk3" fall through to Standard.
            if (characters == "g")
            {
                _type = ePinType.Glass;
            }
            else if (characters == "k")
            {
                _type = ePinType.KingPin;
            }
            else if (characters == "d")
            {
                _type = ePinType.DuckPin;
            }
            else if (characters == "r")
            {
                _type = ePinType.RubberBandDuckPin;
            }
            else if (characters == "c")
            {
                _type = ePinType.CandlePin;
            }
            else
            {
                _type = ePinType.Standard;
            }

            // All the digits are joined, so "k12" gives 12; text without digits makes int.Parse
            // throw a FormatException.
            string number = Regex.Replace(pinNumberDesc, "[^0-9]", string.Empty);
            _number = int.Parse(number);
        }

        public PinNumber(Reader reader)
        {
            Restore(reader);
        } 

        public ePinType type {
            get {
                return _type;
            }
        }

        public int number {
            get {
                return _number;
            }
        }

        #region Serialise

        public void Serialize(Writer writer)
        {
            writer.WriteByteAlignedInteger(1, 1);			// version 1
            // 5 bits for the type and 8 for the number, which RestoreVersion1 reads back in the
            // same order.
            writer.WriteBits((ulong) type, 5);
            writer.WriteBits((ulong) number, 8);
        }

        public void Restore(Reader reader)
        {
            int versionBeingLoaded = (int)reader.ReadByteAlignedInteger(1);       // will determine how we restore from now on

            // Every version value is read with the version 1 layout.
            RestoreVersion1(reader, versionBeingLoaded);
        }

        private void RestoreVersion1(Reader reader, int versionBeingLoaded)
        {
            _type = (ePinType)reader.ReadBits(5);
            _number = (int)reader.ReadBits(8);
        }

        /// <summary>
        /// This class has its own shared buffer, separate from PinLayout's; the lock stops
        /// concurrent calls from sharing it mid-write.
        /// </summary>
        private static readonly byte[] serialBytes = new byte[serialBytesSize];

        public static short PhotonSerialize(ExitGames.Client.Photon.StreamBuffer outStream, object customObject)
        {
            PinNumber pinNumber = (PinNumber) customObject;

            lock (serialBytes)
            {
                // The byte casts keep only the low 8 bits of the type and the number.
                serialBytes[0] = (byte)pinNumber.type;
                serialBytes[1] = (byte)pinNumber.number;
                outStream.Write(serialBytes, 0, serialBytesSize);
            }

            // Always 2 bytes per pin, which PinLayout adds to its byte count.
            return serialBytesSize;
        }

        public static object PhotonDeserialize(ExitGames.Client.Photon.StreamBuffer inStream, short length)
        {
            PinNumber pinNumber = new PinNumber();
            lock (serialBytes)
            {
                inStream.Read(serialBytes, 0, serialBytesSize);

                pinNumber._type = (ePinType) serialBytes[0];
                pinNumber._number = serialBytes[1];
            }

            return pinNumber;
        }

        #endregion

        public override string ToString()
        {
            string value = string.Empty;

            // Standard pins get no prefix, so the text parses back through the string constructor:
            // KingPin 3 gives "k3" and standard 3 gives "3".
            switch (type)
            {
            case ePinType.Standard:
                break;
            case ePinType.KingPin:
                value += "k";
                break;
            case ePinType.Glass:
                value += "g";
                break;
            case ePinType.DuckPin:
                value += "d";
                break;
            case ePinType.RubberBandDuckPin:
                    value += "r";
                    break;
            case ePinType.CandlePin:
                value += "c";
                break;
            }

            value += this.number;

            return value;
        }

        public string Name()
        {
            string value = string.Empty;

            switch (type)
            {
            case ePinType.Standard:
                value += "Standard Pin";
                break;
            case ePinType.KingPin:
                value += "KingPin";
                break;
            case ePinType.Glass:
                value += "Glass Pin";
                break;
            case ePinType.DuckPin:
                value += "DuckPin";
                break;
            case ePinType.RubberBandDuckPin:
                    value += "RubberBank DuckPin";
                    break;
            case ePinType.CandlePin:
                value += "CandlePin";
                break;
            }

            // For example Glass 4 gives "Glass Pin 4".
            return string.Format("{0} {1}", value, number);
        }

        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to PinNumber return false.
            PinNumber p = obj as PinNumber;
            if ((object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            if (p.number != this.number)
            {
                return false;
            }

            if (p.type != this.type)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The type sits in the low bits and the number is shifted by 8, so equal pins hash
            // alike while k3 and 3 hash apart.
            return (int)this.type + (this.number<<8);
        }

        #region Sorting

        public int CompareTo(PinNumber numberB)
        {
            // A null argument sorts before any pin.
            if (numberB == null)
            {
                return 1;
            }
            else
            {
                // Only the numbers are compared, so pins with the same number and different types
                // rank as equal.
                return this.number.CompareTo(numberB.number);
            }
        }

        #endregion
    }
}
