// Stand-in for the Photon client library (ExitGames.Client.Photon.PhotonPeer): only the registry of custom types,
// each with its one-byte code and the methods that write it to and read it from a StreamBuffer. Nothing is sent.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public delegate short SerializeStreamMethod(StreamBuffer outStream, object customobject);

	public delegate object DeserializeStreamMethod(StreamBuffer inStream, short length);

	public class PhotonPeer
	{
		internal class CustomType
		{
			public Type type;
			public byte code;
			public SerializeStreamMethod serialize;
			public DeserializeStreamMethod deserialize;
		}

		internal static readonly Dictionary<Type, CustomType> TypesByType = new Dictionary<Type, CustomType>();
		internal static readonly Dictionary<byte, CustomType> TypesByCode = new Dictionary<byte, CustomType>();

		// False (and nothing changes) when the type or the code is registered already.
		public static bool RegisterType(Type customType, byte code, SerializeStreamMethod serializeMethod, DeserializeStreamMethod constructor)
		{
			lock (TypesByType)
			{
				if (TypesByType.ContainsKey(customType) || TypesByCode.ContainsKey(code))
					return false;
				CustomType entry = new CustomType { type = customType, code = code, serialize = serializeMethod, deserialize = constructor };
				TypesByType[customType] = entry;
				TypesByCode[code] = entry;
				return true;
			}
		}
	}
}
