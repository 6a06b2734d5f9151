// Stand-in for the Photon client library (ExitGames.Client.Photon.Protocol): writes and reads ints and floats in a
// byte array at an offset, big-endian (network order) as Photon's wire format is, moving the offset on.
using System;
using System.Buffers.Binary;

namespace ExitGames.Client.Photon
{
	public class Protocol
	{
		public static void Serialize(int value, byte[] target, ref int targetOffset)
		{
			BinaryPrimitives.WriteInt32BigEndian(target.AsSpan(targetOffset, 4), value);
			targetOffset += 4;
		}

		public static void Serialize(float value, byte[] target, ref int targetOffset)
		{
			BinaryPrimitives.WriteSingleBigEndian(target.AsSpan(targetOffset, 4), value);
			targetOffset += 4;
		}

		public static void Deserialize(out int value, byte[] source, ref int offset)
		{
			value = BinaryPrimitives.ReadInt32BigEndian(source.AsSpan(offset, 4));
			offset += 4;
		}

		public static void Deserialize(out float value, byte[] source, ref int offset)
		{
			value = BinaryPrimitives.ReadSingleBigEndian(source.AsSpan(offset, 4));
			offset += 4;
		}
	}
}
