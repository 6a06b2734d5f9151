using System;
using System.IO;

namespace BitStore
{
	/// <summary>
	/// Reads back what a Writer wrote, in the same order and with the same widths.
	/// Reading past the end throws EndOfStreamException.
	/// </summary>
	public class Reader
	{
		private readonly byte[] _bytes;
		private int _bitPosition = 0;

		public Reader(byte[] bytes)
		{
			if (bytes == null)
				throw new ArgumentNullException("bytes");

			_bytes = bytes;
		}

		public ulong ReadBits(int bitCount)
		{
			if (bitCount < 0 || bitCount > 64)
				throw new ArgumentOutOfRangeException("bitCount", bitCount, "BitStore reads 0 to 64 bits at a time.");

			if ((long)_bitPosition + bitCount > (long)_bytes.Length * 8)
				throw new EndOfStreamException(string.Format("BitStore: cannot read {0} bits at bit {1} of {2}.", bitCount, _bitPosition, _bytes.Length * 8));

			ulong value = 0;
			for (int bit = 0; bit < bitCount; ++bit)
			{
				ulong bitInByte = (ulong)(_bytes[_bitPosition / 8] >> (7 - _bitPosition % 8)) & 1UL;
				value = (value << 1) | bitInByte;
				++_bitPosition;
			}
			return value;
		}

		/// <summary>
		/// Skips to the next byte boundary, then reads byteCount bytes, big-endian.
		/// </summary>
		public ulong ReadByteAlignedInteger(int byteCount)
		{
			if (byteCount < 0 || byteCount > 8)
				throw new ArgumentOutOfRangeException("byteCount", byteCount, "BitStore reads 0 to 8 bytes at a time.");

			_bitPosition = (_bitPosition + 7) / 8 * 8;

			return ReadBits(byteCount * 8);
		}
	}
}
