using System.Collections.Generic;
using UnityEngine;

namespace Strike
{
	/// <summary>
	/// Sends the sound effects of the local player's throw to the other player of an online match, at most once per
	/// source in each interval (seconds) that the caller gives.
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
	}
}
