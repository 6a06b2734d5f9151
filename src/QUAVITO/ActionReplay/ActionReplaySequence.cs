/*
 * Stores one recorded replay as an ordered list of keyframes, a list of timed sound-effect records
 * and a table of named bookmark times. Frames are appended in order, and the last frame's
 * timeInterval serves as the sequence duration. KeyFramesAtTimeInterval finds the pair of frames
 * around a playback time so the caller can blend between them. SFXIdentifiers caches the distinct
 * sound identifiers, and AddSFX clears that cache. The name-to-range map and its total size are
 * set together through SetKeyFrameDataSuppliers and are only held here.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace QUAVITO.ActionReplay {
	public class ActionReplaySFX {
		public string identifier;
		public float timeStamp;
		public float volume;
		public float pitch;
		public bool isLooping;

		public ActionReplaySFX () {

		}

		/// <summary>
		/// Joins the object name and the clip name with a hyphen, so one source playing two clips
		/// gets two identifiers; the source must have a clip assigned.
		/// </summary>
		public static string IdentifierForAudioSource (AudioSource audioSource) {
			return string.Format ("{0}-{1}", audioSource.name, audioSource.clip.name);
		}
	}

	public class ActionReplaySequence {
		public readonly string guid;

		public Dictionary<string, DataRange> keyFrameDataSuppliers = new Dictionary<string, DataRange> ();
		private List<ActionReplayFrame> keyFrames = new List<ActionReplayFrame> ();
		private List<ActionReplaySFX> sfxObjects = new List<ActionReplaySFX> ();
		private Dictionary<string, float> bookmarksDict = new Dictionary<string, float> ();
        int keyFrameDataSize;

        public struct DataRange {
            public int location;
            public int length;
        }

        public readonly float maxDuration;
        public bool isComplete;

        /// <summary>
        /// Null means the cache is stale and SFXIdentifiers must rebuild it.
        /// </summary>
        HashSet<string> _sfxIdentifiers;

		public ActionReplaySequence (float MaxDuration) {
			this.guid = Guid.NewGuid ().ToString ();
			maxDuration = MaxDuration;
		}

		public ActionReplaySequence (string GUID, float MaxDuration) {
			guid = GUID;
			maxDuration = MaxDuration;
		}

        public int KeyFrameDataSize {
            get { return keyFrameDataSize; }
        }

        /// <summary>
        /// Keeps the caller's dictionary reference itself, so later changes the caller makes to it
        /// show up here.
        /// </summary>
        public void SetKeyFrameDataSuppliers (Dictionary<string, DataRange> KeyFrameDataSuppliers, int KeyFrameDataSize) {
            keyFrameDataSuppliers = KeyFrameDataSuppliers;
            keyFrameDataSize = KeyFrameDataSize;
        }

        public void AddKeyFrame (ActionReplayFrame keyFrame) {
			keyFrames.Add (keyFrame);
		}

        public ActionReplayFrame FirstFrame {
            get { return keyFrames.Count == 0 ? null : keyFrames [0]; }
        }

        public ActionReplayFrame LastFrame {
            get { return keyFrames.Count == 0 ? null : keyFrames [keyFrames.Count - 1]; }
        }

        public int TotalFrames {
            get { return keyFrames.Count; }
        }

        public float Duration {
            get { return keyFrames.Count == 0 ? 0 : LastFrame.timeInterval; }
        }

		/// <summary>
		/// Needs at least one frame, because keyFrames[0] throws on an empty list; a null frame2
		/// means frame1 is used alone (a single frame, or a time before the first or after the last
		/// frame).
		/// </summary>
		public void KeyFramesAtTimeInterval (out ActionReplayFrame frame1, out ActionReplayFrame frame2, float timeInterval) {
            frame1 = keyFrames [0];
            frame2 = null;

            if (keyFrames.Count == 1)
                return;

            if (timeInterval <= frame1.timeInterval)
                return;

            frame2 = LastFrame;

            if (timeInterval >= frame2.timeInterval) {
                frame1 = frame2;
                frame2 = null;
                return;
            }

            // Guesses the index as if frames were evenly spaced, then corrects it by walking; e.g.
            // five frames at 0,1,2,3,8 and time 4 give t=0.5 and index 2, then the forward walk
            // moves to frames 3 and 8.
            float t = timeInterval / Duration;
            float range = keyFrames.Count-1;
            
            float frameNum = range * t;

			int lastFrameIndex = Mathf.FloorToInt (range);
			int index = Mathf.FloorToInt (frameNum);

			// A guess landing on the last frame would leave no next frame, so it steps back one to
			// keep index+1 in range.
			if (index == lastFrameIndex)
				--index;

            frame1 = keyFrames [index];
            frame2 = keyFrames [index + 1];

            while(frame1.timeInterval > timeInterval) {
                if (--index < 0)
                    break;
                
                frame1 = keyFrames[index];
                frame2 = keyFrames[index + 1];
            }

            // Stopping at lastFrameIndex keeps index+1 inside the list.
            while(frame2.timeInterval < timeInterval) {
                if (++index >= lastFrameIndex)
                    break;

                frame1 = keyFrames[index];
                frame2 = keyFrames[index + 1];
            }
		}
			
		/// <summary>
		/// The window is half-open, so back-to-back windows never return the same effect twice; the
		/// parameter hides the field, hence this.sfxObjects.
		/// </summary>
		public void SFXObjectsBetweenTimeIntervals (ref List<ActionReplaySFX> sfxObjects, float startTime, float endTime) {
			sfxObjects.Clear ();

			foreach (ActionReplaySFX sfx in this.sfxObjects) {
				if (sfx.timeStamp >= startTime && sfx.timeStamp < endTime)
					sfxObjects.Add (sfx);
			}
		}

		public HashSet<string> SFXIdentifiers () {
			if (_sfxIdentifiers == null) {
				_sfxIdentifiers = new HashSet<string> ();
				_sfxIdentifiers.UnionWith (sfxObjects.Select (x => x.identifier));
			}

			return _sfxIdentifiers;
		}

		public void AddSFX (ActionReplaySFX sfx) {
			sfxObjects.Add (sfx);
			_sfxIdentifiers = null;
		}

		public void SetBookmark (string bookmarkName, float timeInterval) {
			// Setting an existing name overwrites its time.
			bookmarksDict[bookmarkName] = timeInterval;
		}

		public float TimeIntervalForBookmark (string bookmarkName) {
			// Throws KeyNotFoundException for an unknown name; check DoesBookmarkExist first.
			return bookmarksDict[bookmarkName];
		}

		public bool DoesBookmarkExist (string bookmarkName) {
			return bookmarksDict.ContainsKey (bookmarkName);
		}
	}
}
