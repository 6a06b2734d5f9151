using ExitGames.Client.Photon;

/// <summary>
/// Whether a player of an online match wants a rematch, kept in the player's custom properties so that the other
/// player sees it.
/// </summary>
public static class OnlineRematchHandler
{
	private const string WantsRematchKey = "WantsRematch";

	public static bool WantsRematch(PhotonPlayer player)
	{
		object wants = player.CustomProperties[WantsRematchKey];
		return wants != null && (bool)wants;
	}

	public static void SetWantsRematch(PhotonPlayer player, bool wants)
	{
		Hashtable properties = new Hashtable();
		properties[WantsRematchKey] = wants;
		player.SetCustomProperties(properties);
	}
}
