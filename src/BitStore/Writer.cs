using System;
using System.Collections.Generic;

namespace BitStore
{
	/// <summary>
	/// Packs values into bytes, most significant bit first. A value wider than its bit or byte
	/// count keeps only its low bits.
	/// </summary>
	public class Writer
	{
		private readonly List<byte> _bytes = new List<byte>();
		private int _bitsUsedInLastByte = 0;	// 0 means the stream ends on a byte boundary

		public void WriteBits(ulong value, int bitCount)
		{
			if (bitCount < 0 || bitCount > 64)
				throw new ArgumentOutOfRangeException("bitCount", bitCount, "BitStore writes 0 to 64 bits at a time.");

			for (int bit = bitCount - 1; bit >= 0; --bit)
			{
				if (_bitsUsedInLastByte == 0)
					_bytes.Add(0);

				if (((value >> bit) & 1UL) != 0)
					_bytes[_bytes.Count - 1] |= (byte)(0x80 >> _bitsUsedInLastByte);

				_bitsUsedInLastByte = (_bitsUsedInLastByte + 1) % 8;
			}
		}

		/// <summary>
		/// Pads with zero bits to the next byte boundary, then writes byteCount bytes, big-endian.
		/// </summary>
		public void WriteByteAlignedInteger(ulong value, int byteCount)
		{
			if (byteCount < 0 || byteCount > 8)
				throw new ArgumentOutOfRangeException("byteCount", byteCount, "BitStore writes 0 to 8 bytes at a time.");

			_bitsUsedInLastByte = 0;

			for (int byteInd = byteCount - 1; byteInd >= 0; --byteInd)
				_bytes.Add((byte)(value >> (byteInd * 8)));
		}

		public byte[] ToArray()
		{
			return _bytes.ToArray();
		}
	}
}
