using System;

namespace BitStore
{
	/// <summary>
	/// Turns a Serializable into a Base64 string that PlayerPrefs can hold, and back.
	/// </summary>
	public static class Utility
	{
		public static string SerializeToString(Serializable obj)
		{
			Writer writer = new Writer();
			obj.Serialize(writer);
			return Convert.ToBase64String(writer.ToArray());
		}

		/// <summary>
		/// Throws FormatException for a string that is not Base64, and EndOfStreamException when
		/// the data ends before target has read all it expects.
		/// </summary>
		public static void RestoreFromString(Serializable target, string data)
		{
			Reader reader = new Reader(Convert.FromBase64String(data));
			target.Restore(reader);
		}
	}
}
