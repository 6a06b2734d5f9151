// Stand-in for Photon PUN (classic) PhotonPlayer: a player of a room, held in memory. Custom properties are merged
// in place (string keys only; a null value removes its key).
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	// Anything the game hangs on the player (Strike keeps its iProfile here).
	public object TagObject;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		IsLocal = isLocal;
		ID = actorID;
		NickName = name;
		CustomProperties = new Hashtable();
	}

	public int ID { get; internal set; }

	public bool IsLocal { get; private set; }

	public string NickName { get; set; }

	public string UserId { get; set; }

	public Hashtable CustomProperties { get; private set; }

	// In a room the change goes to the other players, and OnPhotonPlayerPropertiesChanged follows here too.
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
			return;
		MergeProperties(propertiesToSet);
		if (PhotonNetwork.inRoom)
			PhotonNetwork.SendProperties(this, propertiesToSet);
	}

	internal void MergeProperties(Hashtable propertiesToSet)
	{
		foreach (var pair in propertiesToSet)
		{
			if (!(pair.Key is string))
				continue;
			if (pair.Value == null)
				CustomProperties.Remove(pair.Key);
			else
				CustomProperties[pair.Key] = pair.Value;
		}
	}
}
