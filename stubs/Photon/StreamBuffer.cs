// Stand-in for the Photon client library (ExitGames.Client.Photon.StreamBuffer): a growable in-memory byte buffer
// with a read/write position, as the custom-type serializers registered with PhotonPeer write into and read from.
using System;

namespace ExitGames.Client.Photon
{
	public class StreamBuffer
	{
		byte[] buffer;
		int length;
		int position;

		public StreamBuffer(int size = 0)
		{
			buffer = new byte[Math.Max(size, 0)];
		}

		// Wraps the bytes to read them; the position starts at 0.
		public StreamBuffer(byte[] buf)
		{
			buffer = buf ?? Array.Empty<byte>();
			length = buffer.Length;
		}

		public long Length
		{
			get { return length; }
		}

		public long Position
		{
			get { return position; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException(nameof(value));
				position = (int)value;
				if (position > length)
				{
					EnsureCapacity(position);
					length = position;
				}
			}
		}

		// The written bytes, from 0 to Length.
		public byte[] ToArray()
		{
			byte[] copy = new byte[length];
			Buffer.BlockCopy(buffer, 0, copy, 0, length);
			return copy;
		}

		public void Write(byte[] buffer, int srcOffset, int count)
		{
			EnsureCapacity(position + count);
			Buffer.BlockCopy(buffer, srcOffset, this.buffer, position, count);
			position += count;
			if (position > length)
				length = position;
		}

		public void WriteByte(byte value)
		{
			EnsureCapacity(position + 1);
			buffer[position++] = value;
			if (position > length)
				length = position;
		}

		// Copies up to count bytes from the position on; returns how many there were.
		public int Read(byte[] buffer, int dstOffset, int count)
		{
			int available = Math.Max(0, Math.Min(count, length - position));
			Buffer.BlockCopy(this.buffer, position, buffer, dstOffset, available);
			position += available;
			return available;
		}

		// The next byte, or -1 past the end.
		public int ReadByte()
		{
			if (position >= length)
				return -1;
			return buffer[position++];
		}

		void EnsureCapacity(int needed)
		{
			if (needed <= buffer.Length)
				return;
			byte[] grown = new byte[Math.Max(needed, Math.Max(16, buffer.Length * 2))];
			Buffer.BlockCopy(buffer, 0, grown, 0, length);
			buffer = grown;
		}
	}
}
