/*
 * Keeps a single music player across scene loads: the first Awake claims Instance, later copies
 * destroy themselves, and the static methods do nothing while no instance exists.
 */
using UnityEngine;

namespace QUAVITO
{
	/// <summary>
	/// Plays the background music across scenes at up to maxVolume.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class MusicPlayer : MonoBehaviour
	{
		public static MusicPlayer Instance { get; private set; }

		[SerializeField] private float _maxVolume = 0.35f;

		public float maxVolume
		{
			get { return _maxVolume; }
			set
			{
				_maxVolume = value;
				GetComponent<AudioSource>().volume = value;
			}
		}

		private void Awake()
		{
			if (Instance != null)
			{
				Destroy(gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
			GetComponent<AudioSource>().volume = _maxVolume;
		}

		public static void PlayMusic()
		{
			// A maxVolume of zero keeps the music from starting, and the isPlaying check stops a
			// repeat call from restarting the track.
			if (Instance != null && Instance.maxVolume > 0.0f && !Instance.GetComponent<AudioSource>().isPlaying)
			{
				Instance.GetComponent<AudioSource>().Play();
			}
		}

		public static void StopMusic()
		{
			if (Instance != null)
			{
				Instance.GetComponent<AudioSource>().Stop();
			}
		}
	}
}
