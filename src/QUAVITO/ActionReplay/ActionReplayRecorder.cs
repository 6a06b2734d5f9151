/*
 * Records replay objects and sound effects into an ActionReplaySequence. StartRecording gives each
 * object a slice of the per-frame byte buffer, registers that layout with the sequence, notifies
 * the audio sources and writes the first key frame. The owner then calls InternalUpdate each tick;
 * it accumulates time and writes a key frame whenever a capture period has passed, until
 * StopRecording or the sequence's maximum duration writes a last frame and marks the sequence
 * complete. RecordSFX and StopSFX append sound events stamped with the current time, and like the
 * update they do nothing unless recording.
 */
using UnityEngine;


using System.Collections.Generic;

using System.IO;



namespace QUAVITO.ActionReplay {
public class ActionReplayRecorder

{

	public ActionReplaySequence sequence;

	public bool isRecording;

	/// <summary>
	/// Current recording time in seconds; it starts at the sequence's Duration so new frames follow
	/// any already there.
	/// </summary>
	public float timeInterval;

	

	IActionReplayObject[] arObjects;

	AudioSource[] audioSources;

	

	public float captureFrameRate = 15.0f;

	public float CaptureFrameRate

	{

		get

		{

			return captureFrameRate;

		}

		// Floors the rate at 1 per second, so the capture period 1/rate in InternalUpdate is at
		// most one second.
		set

		{

			captureFrameRate = Mathf.Max ( 1, value );

		}

	}

	

	public void StartRecording ( ActionReplaySequence Sequence, IActionReplayObject[] ARObjects, AudioSource[] AudioSources )

	{

		sequence = Sequence;

		timeInterval = sequence.Duration;

		

		arObjects = ARObjects;

		audioSources = AudioSources;

		

		// Determine how much space is required for each keyframe.

		Dictionary<string,ActionReplaySequence.DataRange> dataSuppliers = new Dictionary<string,ActionReplaySequence.DataRange>();
		ActionReplaySequence.DataRange dataRange = new ActionReplaySequence.DataRange();

		// Objects reporting a positive size get consecutive slices of the frame buffer in array
		// order; sizes 12, 0 and 8 put the first at offset 0 and the third at 12. Zero-size
		// objects get no slice and are skipped when frames are written.
		foreach ( IActionReplayObject arObject in arObjects )

		{

			int dataSize = arObject.DataSizeInActionReplayFrame();

			if ( dataSize > 0 )

			{

				dataRange.length = dataSize;

				dataSuppliers[arObject.Identifier()] = dataRange;

				dataRange.location += dataRange.length;

			}

		}

		

		sequence.SetKeyFrameDataSuppliers ( dataSuppliers, dataRange.location + dataRange.length );

		

		// Notify audio sources

		foreach ( AudioSource audioSource in audioSources )

		{

			// DontRequireReceiver lets sources without the handler ignore the message.
			audioSource.SendMessage ( "OnStartedRecordingActionReplay", this, SendMessageOptions.DontRequireReceiver );

		}

		

		isRecording = true;

		// The first key frame is written at the start time, after any frames the sequence holds.
		RecordKeyFrame ( timeInterval );

	}

	

	/// <summary>
	/// Ignored unless recording. Writes a last key frame at the current time and marks the sequence
	/// complete, which lets a player end on it.
	/// </summary>
	public void StopRecording ()

	{

		if ( !isRecording )

			return;

		

		isRecording = false;

		

		RecordKeyFrame ( timeInterval );

		sequence.isComplete = true;

		

		// Notify audio sources

		foreach ( AudioSource audioSource in audioSources )

		{

			audioSource.SendMessage( "OnFinishedRecordingActionReplay", this, SendMessageOptions.DontRequireReceiver );

		}

		

		arObjects = null;

		audioSources = null;

	}

	

	public void InternalUpdate( float deltaTime )

	{

		if ( !isRecording )

			return;

		

		timeInterval += deltaTime;

		

		// Reaching maxDuration clamps the time and stops, so the closing frame lands exactly on
		// maxDuration.
		if (timeInterval >= sequence.maxDuration) 

		{

			Debug.LogWarning ( "Action replay recorder timeInterval (" + timeInterval + ") is beyond max duration (" + sequence.maxDuration + ").  Finishing recording." );

			timeInterval = sequence.maxDuration;

			StopRecording ();

			return;

		}

		

		// A key frame is written once the time is a full capture period past the sequence's
		// Duration; at the default 15 per second that is about 0.067 s. At most one frame is
		// written per update.
		if ((timeInterval - sequence.Duration) >= 1.0f / captureFrameRate) 

		{

			RecordKeyFrame ( timeInterval );

		}

	}

	

	void RecordKeyFrame( float interval ) 

	{

		// The stream starts with capacity KeyFrameDataSize; each object seeks to its own offset
		// and writes there.
		MemoryStream frameStream = new MemoryStream(sequence.KeyFrameDataSize);

		BinaryWriter frameWriter = new BinaryWriter(frameStream);

		foreach ( IActionReplayObject arObject in arObjects )

		{

			if ( !sequence.keyFrameDataSuppliers.ContainsKey ( arObject.Identifier () ) ) 

				continue;

			

			// Seek stream to position of data and write object data

			ActionReplaySequence.DataRange dataRange = sequence.keyFrameDataSuppliers[arObject.Identifier()];

			frameWriter.Seek( dataRange.location, SeekOrigin.Begin );

			arObject.WriteActionReplayFrameData ( frameWriter );

		}

		

		// GetBuffer hands over the stream's underlying array without copying; its length is the
		// capacity, which can exceed the bytes written.
		byte[] data = frameStream.GetBuffer();

		ActionReplayFrame keyFrame = new ActionReplayFrame ( interval, data );

		

		sequence.AddKeyFrame ( keyFrame );

	}

	

	#region SFX

	

	public void RecordSFX ( AudioSource audioSource ) 

	{

		if ( !isRecording )

			return;

		

		// Sources quieter than 0.01 volume are not recorded.
		if ( audioSource.volume < 0.01f )

			return;

		

		ActionReplaySFX sfx = new ActionReplaySFX();

		sfx.timeStamp = timeInterval;

		sfx.identifier = ActionReplaySFX.IdentifierForAudioSource ( audioSource );

		sfx.volume = audioSource.volume;

		sfx.pitch = audioSource.pitch;

		sfx.isLooping = audioSource.loop;

		

		sequence.AddSFX ( sfx );

	}

	

	/// <summary>
	/// Records a zero-volume entry, which playback treats as stopping that source.
	/// </summary>
	public void StopSFX ( AudioSource audioSource ) 

	{

		if ( !isRecording )

			return;

		

		ActionReplaySFX sfx = new ActionReplaySFX();

		sfx.timeStamp = timeInterval;

		sfx.identifier = ActionReplaySFX.IdentifierForAudioSource ( audioSource );

		sfx.volume = 0;

		sfx.pitch = 0;

		sfx.isLooping = audioSource.loop;

		

		sequence.AddSFX ( sfx );

	}

	

	#endregion

	

	/// <summary>
	/// Bookmarks the current recording time; this does not check isRecording.
	/// </summary>
	public void SetBookmarkAtCurrentTimeInterval ( string bookmarkName )

	{

		sequence.SetBookmark ( bookmarkName, timeInterval );

	}

}

}
