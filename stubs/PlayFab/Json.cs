// Stand-in for the PlayFab SDK (PlayFab.Json): JsonWrapper hands on to Newtonsoft.Json; JsonObject is the
// dictionary a JSON object is read into.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PlayFab.Json
{
	public static class JsonWrapper
	{
		public static string SerializeObject(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public static T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}

	public class JsonObject : Dictionary<string, object>
	{
	}
}
