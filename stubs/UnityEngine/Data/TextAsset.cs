// Stand-in for the Unity engine (UnityEngine.TextAsset): the bytes of a text or data file found by Resources.
using System;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		[NonSerialized] byte[] data;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			data = Encoding.UTF8.GetBytes(text ?? string.Empty);
		}

		internal TextAsset(byte[] bytes, string name)
		{
			data = bytes ?? Array.Empty<byte>();
			this.name = name;
		}

		public string text
		{
			get
			{
				// A UTF-8 byte order mark is not part of the text.
				if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
					return Encoding.UTF8.GetString(data, 3, data.Length - 3);
				return Encoding.UTF8.GetString(data);
			}
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public long dataSize
		{
			get { return data.Length; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
