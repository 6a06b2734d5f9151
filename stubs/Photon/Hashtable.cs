// Stand-in for the Photon client library (ExitGames.Client.Photon.Hashtable): the key/value table of custom
// properties. Reading a missing key gives null, as in Photon, instead of throwing.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable()
		{
		}

		public Hashtable(int capacity) : base(capacity)
		{
		}

		public new object this[object key]
		{
			get
			{
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}
	}
}
