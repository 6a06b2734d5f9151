// Stand-in for Photon PUN (classic) PhotonView and Photon.MonoBehaviour: a networked object's view. A view with no view
// ID is not networked. Outside a room every view is the local player's own; in a room a view is its owner's, and a view
// with no owner is the master client's.
public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;

	public int ownerId;

	public bool isMine
	{
		get { return !PhotonNetwork.inRoom || (ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID); }
	}

	public void TransferOwnership(PhotonPlayer newOwner)
	{
		ownerId = newOwner.ID;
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
