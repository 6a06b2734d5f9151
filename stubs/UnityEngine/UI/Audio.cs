// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip): "playing" for the clip's length, no sound.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_Length;

		AudioClip()
		{
		}

		/// <summary>Length in seconds.</summary>
		public float length
		{
			get { return m_Length; }
		}

		/// <summary>A silent clip of lengthSamples / frequency seconds (the blank clip for scenes and tests).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (frequency <= 0)
				throw new ArgumentException("Frequency must be greater than zero.");
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	/// <summary>Playback time runs on the unscaled clock (audio ignores Time.timeScale), at |pitch| times real speed.</summary>
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] bool m_BypassEffects;
		[SerializeField] bool m_BypassListenerEffects;
		[SerializeField] bool m_BypassReverbZones;

		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_Position;
		[NonSerialized] float m_Stamp;
		[NonSerialized] float m_OneShotsUntil = float.NegativeInfinity;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set
			{
				Rebase();
				m_Pitch = Mathf.Clamp(value, -3f, 3f);
			}
		}

		/// <summary>A looping source plays until stopped.</summary>
		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public bool bypassEffects
		{
			get { return m_BypassEffects; }
			set { m_BypassEffects = value; }
		}

		public bool bypassListenerEffects
		{
			get { return m_BypassListenerEffects; }
			set { m_BypassListenerEffects = value; }
		}

		public bool bypassReverbZones
		{
			get { return m_BypassReverbZones; }
			set { m_BypassReverbZones = value; }
		}

		/// <summary>True while the clip (or a one-shot) has not run to its end.</summary>
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !m_Loop && (m_Clip == null || Position() >= m_Clip.length))
					m_Playing = false;
				return m_Playing || Time.unscaledTime < m_OneShotsUntil;
			}
		}

		/// <summary>Plays the clip from the start.</summary>
		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (m_Clip == null)
				return;
			m_Playing = true;
			m_Position = 0f;
			m_Stamp = Time.unscaledTime;
		}

		/// <summary>Stops the clip and any one-shots.</summary>
		public void Stop()
		{
			m_Playing = false;
			m_Position = 0f;
			m_OneShotsUntil = float.NegativeInfinity;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		/// <summary>Plays the clip over whatever is playing, without touching the source's own clip.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
				return;
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			float speed = Math.Abs(m_Pitch);
			float until = speed > 0f ? Time.unscaledTime + clip.length / speed : float.PositiveInfinity;
			m_OneShotsUntil = Math.Max(m_OneShotsUntil, until);
		}

		void OnEnable()
		{
			if (m_PlayOnAwake && m_Clip != null)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}

		// Position in the clip, in clip seconds.
		float Position()
		{
			return m_Playing ? m_Position + (Time.unscaledTime - m_Stamp) * Math.Abs(m_Pitch) : m_Position;
		}

		void Rebase()
		{
			m_Position = Position();
			m_Stamp = Time.unscaledTime;
		}
	}
}
