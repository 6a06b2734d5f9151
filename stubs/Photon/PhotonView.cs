// Stand-in for Photon PUN (classic) PhotonView and Photon.MonoBehaviour: a networked object's view. Offline there is no
// other client, so every view is the local player's own.
public class PhotonView : UnityEngine.MonoBehaviour
{
	public bool isMine
	{
		get { return true; }
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}
}
