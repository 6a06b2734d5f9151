// Stand-in for Photon PUN (classic) PhotonStream, PhotonMessageInfo and IPunObservable: what a view's observed
// components write when the view is the local player's own, and read, in the same order, on the other players' copies.
using System.Collections.Generic;

public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public class PhotonStream
{
	readonly List<object> values = new List<object>();
	int readIndex;

	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		if (incomingData != null)
			values.AddRange(incomingData);
	}

	public bool isWriting { get; private set; }

	public int Count
	{
		get { return values.Count; }
	}

	internal IEnumerable<object> Values
	{
		get { return values; }
	}

	public void SendNext(object obj)
	{
		values.Add(obj);
	}

	public object ReceiveNext()
	{
		return readIndex < values.Count ? values[readIndex++] : null;
	}
}

// The time the sender wrote the stream, by its clock.
public struct PhotonMessageInfo
{
	public readonly double timestamp;

	public PhotonMessageInfo(double time)
	{
		timestamp = time;
	}
}
