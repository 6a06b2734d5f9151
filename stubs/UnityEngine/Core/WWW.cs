// Stand-in for the Unity engine (UnityEngine.WWW): only URL escaping, with spaces as '+'.
using System.Net;

namespace UnityEngine
{
	public class WWW
	{
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
