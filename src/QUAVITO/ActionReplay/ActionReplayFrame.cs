/*
 * Holds one recorded key frame: its time in the sequence and the byte buffer of object data.
 */
using UnityEngine;




namespace QUAVITO.ActionReplay {
public class ActionReplayFrame

{

	public float timeInterval;

	public byte[] data;

	

	public ActionReplayFrame ( float TimeInterval, byte[] Data ) 

	{

		timeInterval = TimeInterval;

		data = Data;

	}

}

}
