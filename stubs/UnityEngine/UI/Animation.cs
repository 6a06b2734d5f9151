// Stand-in for the Unity engine (UnityEngine.Animation, legacy): plays named clips for their length in scaled time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	/// <summary>One named clip of an Animation. Its time runs with Time.time times speed while it plays.</summary>
	public sealed class AnimationState
	{
		internal readonly AnimationClip clip;
		internal readonly string stateName;

		float m_Speed = 1f;
		float m_BaseTime;
		float m_Stamp;
		bool m_Running;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			stateName = name;
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Rebase();
				m_Speed = value;
			}
		}

		internal bool running
		{
			get { return m_Running; }
		}

		internal float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		internal float CurrentTime()
		{
			return m_Running ? m_BaseTime + (Time.time - m_Stamp) * m_Speed : m_BaseTime;
		}

		internal bool Finished()
		{
			float t = CurrentTime();
			return (m_Speed > 0f && t >= length) || (m_Speed < 0f && t <= 0f);
		}

		internal void Run()
		{
			m_Running = true;
			m_Stamp = Time.time;
		}

		internal void StopAndRewind()
		{
			m_Running = false;
			m_BaseTime = 0f;
		}

		void Rebase()
		{
			m_BaseTime = CurrentTime();
			m_Stamp = Time.time;
		}
	}

	/// <summary>Only one clip plays at a time (there are no layers or blending). The pose is applied whenever it is
	/// looked at (isPlaying, IsPlaying, or the CanvasGroup alpha it animates), and the end pose when the clip ends.</summary>
	public sealed class Animation : Behaviour
	{
		[SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
		[SerializeField] List<string> m_ClipNames = new List<string>();

		[NonSerialized] Dictionary<string, AnimationState> m_States;
		[NonSerialized] AnimationState m_Playing;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return States().TryGetValue(name ?? "", out state) ? state : null;
			}
		}

		public bool isPlaying
		{
			get
			{
				Evaluate();
				return m_Playing != null;
			}
		}

		public bool IsPlaying(string name)
		{
			Evaluate();
			return m_Playing != null && m_Playing.stateName == name;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips.Add(clip);
			m_ClipNames.Add(newName);
			m_States = null;
		}

		/// <summary>Starts the named clip; one that is already playing goes on without rewinding, as in Unity.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Animation.Play: cannot play a disabled animation (" + name + ")");
				return false;
			}
			Evaluate();
			if (m_Playing == state)
				return true;
			if (m_Playing != null)
				m_Playing.StopAndRewind();
			m_Playing = state;
			state.StopAndRewind();
			state.Run();
			return true;
		}

		/// <summary>Stops and rewinds; the object keeps the pose reached so far.</summary>
		public void Stop()
		{
			Evaluate();
			if (m_Playing != null)
				m_Playing.StopAndRewind();
			m_Playing = null;
		}

		void OnDisable()
		{
			if (m_Playing != null)
				m_Playing.StopAndRewind();
			m_Playing = null;
		}

		/// <summary>Applies the playing clip at its current time; a clip that has run past its end is sampled at the
		/// end and stops.</summary>
		internal void Evaluate()
		{
			AnimationState state = m_Playing;
			if (state == null || state.clip == null)
				return;
			if (state.Finished())
			{
				m_Playing = null;
				float end = state.speed < 0f ? 0f : state.length;
				state.StopAndRewind();
				state.clip.SampleAnimation(gameObject, end);
				return;
			}
			state.clip.SampleAnimation(gameObject, state.CurrentTime());
		}

		Dictionary<string, AnimationState> States()
		{
			if (m_States == null)
			{
				m_States = new Dictionary<string, AnimationState>();
				int count = Math.Min(m_Clips.Count, m_ClipNames.Count);
				for (int i = 0; i < count; i++)
				{
					if (m_Clips[i] != null && m_ClipNames[i] != null)
						m_States[m_ClipNames[i]] = new AnimationState(m_Clips[i], m_ClipNames[i]);
				}
			}
			return m_States;
		}
	}
}
