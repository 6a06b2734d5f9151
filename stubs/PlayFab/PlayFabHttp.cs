// Stand-in for the PlayFab SDK (PlayFab.Internal.PlayFabHttp): holds the client's session ticket, which every call
// but a login sends with its request. A login that succeeds sets it; ForgetClientCredentials clears it.
namespace PlayFab.Internal
{
	public static class PlayFabHttp
	{
		internal static string AuthKey { get; set; }

		// Replaces the session ticket: a value the service never issued makes the next calls fail as unauthorized.
		public static void SetAuthKey(string authKey)
		{
			AuthKey = authKey;
		}
	}
}
