/*
 * Plays a recorded ActionReplaySequence back onto replay objects and audio sources. PlaySequence
 * binds the sequence and objects, caches the audio sources its sound effects name, and applies the
 * first key frame. After that the owner calls InternalUpdate each tick; it advances the position
 * by elapsed time times speed, fetches the key frames around it, and has each object read its byte
 * range from one frame or blend two by weight, then starts or stops the sounds passed over. Status
 * is derived from the animating flag and whether a sequence and objects are bound, and Pause,
 * Resume and Stop switch between those states and notify playerDelegate.
 */
using UnityEngine;


using System.Collections.Generic;

using System.IO;



namespace QUAVITO.ActionReplay {
public class ActionReplayPlayer

{

	/// <summary>
	/// Derived, not stored: Playing while animating, Stopped when no sequence or objects are bound
	/// (before the first play and after Stop, which clears the objects), otherwise Paused.
	/// </summary>
	public eActionReplayPlayerStatus Status

	{

		get

		{

			if ( isAnimating ) 

				return eActionReplayPlayerStatus.Playing;

			

			if ( sequence == null || arObjects == null ) 

				return eActionReplayPlayerStatus.Stopped;

			

			return eActionReplayPlayerStatus.Paused;

		}

	}

	

	public ActionReplaySequence sequence;

	

	IActionReplayObject[] arObjects;

	

	/// <summary>
	/// Maps SFX identifiers to scene audio sources; filled by PlaySequence and kept across
	/// sequences, since Stop stops the sources but does not clear the map.
	/// </summary>
	Dictionary<string, AudioSource> audioSourceDict = new Dictionary<string, AudioSource>();

	

	float _playbackSpeed;

	public float playbackSpeed

	{

		get

		{

			return _playbackSpeed;

		}

	}

	

	float _playbackTimePos;

	public float playbackTimePos

	{

		get

		{

			return _playbackTimePos;

		}

	}

	

	bool pauseOnFinish;

	public bool PauseOnFinish

	{

		get

		{

			return pauseOnFinish;

		}

		

		set

		{

			pauseOnFinish = value;

		}

	}

	

	bool isAnimating;

	/// <summary>
	/// Real seconds spent playing, not scaled by speed; paused time does not count.
	/// </summary>
	float totalRunningTime;

	/// <summary>
	/// Overwritten from the sequence's maxDuration on every PlaySequence.
	/// </summary>
	public float maxRunningTime = 20.0f;

	

	/// <summary>
	/// Binds a sequence and starts playing. Ignored while already playing, but allowed when paused
	/// or stopped, replacing the bound sequence. The start position is clamped to 0..Duration, yet
	/// the first pose applied comes from the sequence's first key frame; updates then move on from
	/// the start position. Only objects with a data range in the sequence are started.
	/// </summary>
	public void PlaySequence ( ActionReplaySequence Sequence, IActionReplayObject[] ARObjects, AudioSource[] audioSources, float PlaybackSpeed = 1.0f, float timeInterval = 0 )

	{

		if ( Status == eActionReplayPlayerStatus.Playing ) 

		{

			return;

		}

		

		sequence = Sequence;

		arObjects = ARObjects;

		_playbackSpeed = PlaybackSpeed;

		

		isAnimating = true;

		_playbackTimePos = Mathf.Clamp ( timeInterval, 0.0f, sequence.Duration );

		totalRunningTime = 0.0f;

		maxRunningTime = sequence.maxDuration;

		

		foreach ( IActionReplayObject arObject in arObjects )

		{

			if ( !sequence.keyFrameDataSuppliers.ContainsKey ( arObject.Identifier () ) ) 

				continue;

			

			arObject.StartSequencePlayback ();

		}

		

		// Cache the audio sources

		foreach ( string sfxIdentifier in sequence.SFXIdentifiers() )

		{

			if ( audioSourceDict.ContainsKey( sfxIdentifier ) )

				continue;

			

			// Find the audiosource

			bool foundIt = false;

			// The first source whose identifier matches is cached; a missing one only logs here,
			// and its effects log a warning again when they fire.
			foreach ( AudioSource audioSource in audioSources )

			{

				if ( ActionReplaySFX.IdentifierForAudioSource ( audioSource ) == sfxIdentifier )

				{

					audioSourceDict.Add ( sfxIdentifier, audioSource );

					foundIt = true;

					break;

				}

			}

			

			if ( !foundIt )

			{

				Debug.LogWarningFormat ( "Failed to find audio source for Action ReplaySFX Identifier '{0}'", sfxIdentifier );

			}

		}

		

		// Listeners hear StartedPlayback before the first key frame is applied.
		if ( playerDelegate != null ) 

		{

			playerDelegate( this, eActionReplayPlayerMsg.StartedPlayback );

		}

		

		if ( sequence.FirstFrame != null ) 

		{

			NotifyKeyFrame ( sequence.FirstFrame );

		}

	}

	

	/// <summary>
	/// Stops every bound object, including those without data in the sequence, stops all cached
	/// audio, rewinds to 0 and drops the objects so Status becomes Stopped; the sequence stays set.
	/// </summary>
	public void Stop ()

	{

		if ( Status == eActionReplayPlayerStatus.Stopped ) 

		{

			return;

		}

		

		isAnimating = false;

		

		foreach ( IActionReplayObject arObject in arObjects )

		{

			arObject.StopSequencePlayback ();

		}

		

		foreach ( AudioSource audioSource in audioSourceDict.Values )

		{

			audioSource.Stop ();

		}

		

		_playbackTimePos = 0;

		

		arObjects = null;

		sfxObjects.Clear ();

		

		if ( playerDelegate != null ) 

		{

			playerDelegate( this, eActionReplayPlayerMsg.StoppedPlayback );

		}

	}

	

	/// <summary>
	/// The position is kept, so Resume continues from the same time.
	/// </summary>
	public void Pause ()

	{

		if ( Status != eActionReplayPlayerStatus.Playing ) 

		{

			return;

		}

		

		isAnimating = false;

		

		foreach ( IActionReplayObject arObject in arObjects )

		{

			arObject.PauseSequencePlayback ();

		}

		

		if ( playerDelegate != null ) 

		{

			playerDelegate( this, eActionReplayPlayerMsg.PausedPlayback );

		}

	}

	

	/// <summary>
	/// Resume reports StartedPlayback; there is no separate resume message.
	/// </summary>
	public void Resume ()

	{

		if ( Status != eActionReplayPlayerStatus.Paused ) 

		{

			return;

		}

		

		isAnimating = true;

		

		foreach ( IActionReplayObject arObject in arObjects )

		{

			arObject.ResumeSequencePlayback ();

		}

		

		if ( playerDelegate != null ) 

		{

			playerDelegate( this, eActionReplayPlayerMsg.StartedPlayback );

		}

	}

	

	/// <summary>
	/// Scratch list reused each update for the effects found between the previous and new
	/// positions.
	/// </summary>
	List<ActionReplaySFX> sfxObjects = new List<ActionReplaySFX>();

	

	/// <summary>
	/// The position moves by deltaTime times playbackSpeed and is clamped between 0 and the last
	/// key frame's time, so a negative speed rewinds no further than 0.
	/// </summary>
	public void InternalUpdate ( float deltaTime ) 

	{

		if ( !isAnimating ) 

			return;

		

		totalRunningTime += deltaTime;

		// Cap on real time: with a 20 s cap and speed 0.5, a 15 s sequence would need 30 s and is
		// stopped at 20 s.
		if ( totalRunningTime > maxRunningTime )

		{

			Debug.LogWarning ( "ActionReplayPlayer totalRunningTime '" + totalRunningTime + "' has exceeded maxRunningTime '" + maxRunningTime + "', stopping playback." );

			totalRunningTime = maxRunningTime;

			Stop ();

			return;

		}

		

		// With no key frames nothing is applied, though running time still counts toward the cap.
		if ( sequence.TotalFrames == 0 ) 

			return;

		

		float previousPlayBackPosition = _playbackTimePos;

		

		// Update

		_playbackTimePos += deltaTime * _playbackSpeed;

		_playbackTimePos = Mathf.Clamp( _playbackTimePos, 0, sequence.LastFrame.timeInterval );

		

		// Frame notification

		ActionReplayFrame firstFrame, secondFrame;

		sequence.KeyFramesAtTimeInterval ( out firstFrame, out secondFrame, playbackTimePos );

		

		if ( secondFrame == null ) 

		{

			NotifyKeyFrame ( firstFrame );

		}

		else 

		{

			// Blend weight is the position's fraction between the two frame times: frames at 1.0
			// and 1.2 with position 1.05 give 0.25.
			float weight = Mathf.InverseLerp ( firstFrame.timeInterval, secondFrame.timeInterval, playbackTimePos );

			

			NotifyKeyFrames ( firstFrame, secondFrame, weight );

		}

		

		// SFX

		if ( _playbackTimePos > previousPlayBackPosition )

		{

			// Effects fire only when the position moved forward, so rewinding or resting at the
			// clamp plays nothing.
			sequence.SFXObjectsBetweenTimeIntervals ( ref sfxObjects, previousPlayBackPosition, playbackTimePos );

			

			foreach ( ActionReplaySFX sfxObject in sfxObjects )

			{

				if ( audioSourceDict.ContainsKey ( sfxObject.identifier ) ) 

				{

					AudioSource audioSource = audioSourceDict[sfxObject.identifier];

					

					// Update

					

					if ( sfxObject.volume > 0.0f )

					{

						audioSource.volume = sfxObject.volume;

						// Pitch follows playback speed but its factor never drops below half:
						// speed 0.25 plays at pitch × 0.5, speed 2 at pitch × 2.
						audioSource.pitch = sfxObject.pitch * Mathf.Max ( 0.5f, playbackSpeed );

						audioSource.loop = sfxObject.isLooping;

						audioSource.Play ();

					}

					else

					{

						// A zero-volume entry, as recorded by StopSFX, stops the source.
						audioSource.Stop ();

					}

				}

				else

				{

					Debug.LogWarningFormat ( "No Audio Source for sfx '{0}'", sfxObject.identifier );

				}

			}

		}

		

		// Only a complete sequence ends; one still being recorded holds at its latest key frame.
		// PauseOnFinish chooses between keeping the objects bound (Pause) and releasing them
		// (Stop).
		if ( sequence.isComplete && _playbackTimePos >= sequence.LastFrame.timeInterval ) 

		{

			if ( PauseOnFinish ) 

			{

				Pause ();

			}

			else 

			{

				Stop ();

			}

		}

	}

	

	/// <summary>
	/// Each object seeks to its own offset in the frame buffer before reading, so neither the order
	/// of objects nor how much each reads affects the others.
	/// </summary>
	void NotifyKeyFrame ( ActionReplayFrame keyFrame )

	{

		MemoryStream frame1Stream = new MemoryStream(keyFrame.data, false);

		BinaryReader frame1Reader = new BinaryReader(frame1Stream);

		foreach ( IActionReplayObject arObject in arObjects )

		{

			if ( !sequence.keyFrameDataSuppliers.ContainsKey ( arObject.Identifier () ) ) 

				continue;

			

			// Seek stream to position of data range

			ActionReplaySequence.DataRange dataRange = sequence.keyFrameDataSuppliers[arObject.Identifier()];

			frame1Stream.Position = dataRange.location;

			

			arObject.ReadActionReplayFrameData ( frame1Reader );

		}

	}

	

	/// <summary>
	/// Both frames share one layout, so the same offset is used in each stream and the object
	/// blends the two by weight.
	/// </summary>
	void NotifyKeyFrames ( ActionReplayFrame keyFrame1, ActionReplayFrame keyFrame2, float weight ) 

	{

		MemoryStream frame1Stream = new MemoryStream(keyFrame1.data, false);

		BinaryReader frame1Reader = new BinaryReader(frame1Stream);

		

		MemoryStream frame2Stream = new MemoryStream(keyFrame2.data, false);

		BinaryReader frame2Reader = new BinaryReader(frame2Stream);	

			

		foreach ( IActionReplayObject arObject in arObjects )

		{

			if ( !sequence.keyFrameDataSuppliers.ContainsKey ( arObject.Identifier () ) ) 

				continue;

			

			// Seek both streams to position of data range

			ActionReplaySequence.DataRange dataRange = sequence.keyFrameDataSuppliers[arObject.Identifier()];

			frame1Stream.Position = dataRange.location;

			frame2Stream.Position = dataRange.location;

			

			arObject.ReadActionReplayFrameData ( frame1Reader, frame2Reader, weight );

		}

	}

	

	#region Notifications

	

	/// <summary>
	/// Messages sent by this class are StartedPlayback, PausedPlayback and StoppedPlayback.
	/// </summary>
	public delegate void PlayerDelegate ( ActionReplayPlayer player, eActionReplayPlayerMsg msg );

	public PlayerDelegate playerDelegate;

	

	#endregion

}

}
