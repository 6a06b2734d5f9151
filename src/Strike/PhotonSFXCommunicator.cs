using System.Collections.Generic;
using UnityEngine;

namespace Strike
{
	/// <summary>
	/// Sends the sound effects of the local player's throw to the other player of an online match, at most once per
	/// source in each interval (seconds) that the caller gives, and plays the other player's on its objects here.
	/// </summary>
	public static class PhotonSFXCommunicator
	{
		private static Dictionary<AudioSource, float> lastSentTimes = new Dictionary<AudioSource, float>();

		public static void PlayAudioSource(AudioSource source, float minInterval)
		{
			if (!PhotonNetwork.inRoom)
			{
				return;
			}

			float lastSentTime;
			if (lastSentTimes.TryGetValue(source, out lastSentTime) && Time.time - lastSentTime < minInterval)
			{
				return;
			}
			lastSentTimes[source] = Time.time;
			PhotonNetwork.RaiseEvent(StrikePhotonHelper.EventCode_SFX, PhotonSFXPacket.Create(source), true, null);
		}

		public static void StopAudioSource(AudioSource source)
		{
			if (!PhotonNetwork.inRoom)
			{
				return;
			}

			PhotonSFXPacket packet = PhotonSFXPacket.Create(source);
			packet.volume = 0f;
			PhotonNetwork.RaiseEvent(StrikePhotonHelper.EventCode_SFX, packet, true, null);
		}
	
		/// <summary>
		/// An event from the other player: the sound plays (or stops, at no volume) on its source of the same name and
		/// clip on the other player's lane.
		/// </summary>
		public static void EventReceived(byte eventCode, object content, int senderId)
		{
			PhotonSFXPacket packet = content as PhotonSFXPacket;
			if (eventCode != StrikePhotonHelper.EventCode_SFX || packet == null)
			{
				return;
			}

			foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
			{
				LaneController lane = source.GetComponentInParent<LaneController>();
				PhotonView laneView = lane == null ? null : lane.GetComponentInChildren<PhotonView>();
				if (laneView == null || laneView.ownerId != senderId || source.clip == null || PhotonSFXPacket.IdentifierForAudioSource(source).GetHashCode() != packet.hashID)
				{
					continue;
				}

				if (packet.volume <= 0f)
				{
					source.Stop();
					continue;
				}
				source.volume = packet.volume;
				source.pitch = packet.pitch;
				source.loop = packet.isLooping;
				source.Play();
				return;
			}
		}
	}
}
