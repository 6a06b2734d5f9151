// Stand-in only, not part of Photon: the wire format between the PUN client stand-in and the relay server
// (PhotonRelayServer). Each message is one line of JSON, an object with an "op". Values in properties, events and view
// streams are written as [tag, value]: "s" string, "b" bool, "v3" Vector3 [x,y,z], "q" Quaternion [x,y,z,w], and "c" a
// custom type registered with PhotonPeer.RegisterType, as [code, base64 of the bytes its serialize method wrote].
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Photon.StandIn
{
	public static class PhotonWire
	{
		// The relay's address and port: STRIKE_PHOTON_SERVER as host:port, this machine's port 5055 when it is not set.
		public static (string host, int port) Endpoint()
		{
			string setting = Environment.GetEnvironmentVariable("STRIKE_PHOTON_SERVER");
			if (string.IsNullOrEmpty(setting))
				return ("localhost", 5055);
			int colon = setting.LastIndexOf(':');
			return colon < 0 ? (setting, 5055) : (setting.Substring(0, colon), int.Parse(setting.Substring(colon + 1)));
		}

		public static JToken Write(object value)
		{
			switch (value)
			{
				case null: return JValue.CreateNull();
				case string s: return new JArray("s", s);
				case bool b: return new JArray("b", b);
				case Vector3 v: return new JArray("v3", new JArray(v.x, v.y, v.z));
				case Quaternion q: return new JArray("q", new JArray(q.x, q.y, q.z, q.w));
			}
			PhotonPeer.CustomType type;
			lock (PhotonPeer.TypesByType)
			{
				if (!PhotonPeer.TypesByType.TryGetValue(value.GetType(), out type))
					throw new ArgumentException("Photon can't serialize a " + value.GetType() + "; register it with PhotonPeer.RegisterType");
			}
			StreamBuffer buffer = new StreamBuffer();
			type.serialize(buffer, value);
			return new JArray("c", new JArray((int)type.code, Convert.ToBase64String(buffer.ToArray())));
		}

		public static object Read(JToken token)
		{
			if (token == null || token.Type == JTokenType.Null)
				return null;
			JToken value = token[1];
			switch ((string)token[0])
			{
				case "s": return (string)value;
				case "b": return (bool)value;
				case "v3": return new Vector3((float)value[0], (float)value[1], (float)value[2]);
				case "q": return new Quaternion((float)value[0], (float)value[1], (float)value[2], (float)value[3]);
				case "c":
					PhotonPeer.CustomType type;
					lock (PhotonPeer.TypesByType)
					{
						if (!PhotonPeer.TypesByCode.TryGetValue((byte)(int)value[0], out type))
							throw new ArgumentException("Photon got custom type " + value[0] + ", which is not registered");
					}
					byte[] bytes = Convert.FromBase64String((string)value[1]);
					return type.deserialize(new StreamBuffer(bytes), (short)bytes.Length);
			}
			throw new ArgumentException("Photon can't read " + token);
		}

		// Custom properties, string keys only.
		public static JObject WriteProperties(Hashtable properties)
		{
			JObject json = new JObject();
			foreach (var pair in properties)
			{
				if (pair.Key is string)
					json[(string)pair.Key] = Write(pair.Value);
			}
			return json;
		}

		public static Hashtable ReadProperties(JToken json)
		{
			Hashtable properties = new Hashtable();
			if (json is JObject obj)
			{
				foreach (var pair in obj)
					properties[pair.Key] = Read(pair.Value);
			}
			return properties;
		}

		public static JArray WriteAll(IEnumerable<object> values)
		{
			return new JArray(values.Select(Write));
		}
	}
}
