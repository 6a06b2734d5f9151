/*
 * Packs an audio source's playback settings into a 13-byte Photon custom type so sound effects can
 * be sent over the network. Create samples the source; SerializePacket writes three 4-byte values
 * through a shared scratch buffer and then a loop-flag byte; DeserializePacket reads them back in
 * the same order.
 */
using ExitGames.Client.Photon;
using UnityEngine;

namespace Strike
{
    public class PhotonSFXPacket
    {
        public int hashID;
        public float volume;
        public float pitch;
        public bool isLooping;

        private const int memSFXSize = 12;
        private static readonly byte[] memSFX = new byte[memSFXSize];

        public static PhotonSFXPacket Create(AudioSource audioSource)
        {
            return new PhotonSFXPacket
            {
                hashID = IdentifierForAudioSource(audioSource).GetHashCode(),
                volume = audioSource.volume,
                pitch = audioSource.pitch,
                isLooping = audioSource.loop
            };
        }

        public static string IdentifierForAudioSource(AudioSource audioSource)
        {
            // Requires a clip; an object named Ball with clip Roll gives "Ball-Roll".
            return string.Format("{0}-{1}", audioSource.name, audioSource.clip.name);
        }

        public static short SerializePacket(StreamBuffer outStream, object customobject)
        {
            short written = 0;
            PhotonSFXPacket packet = (PhotonSFXPacket)customobject;
            // The static buffer is shared by every call, so the lock keeps concurrent
            // serializations from overwriting each other.
            lock (memSFX)
            {
                byte[] bytes = memSFX;
                int index = 0;
                Protocol.Serialize(packet.hashID, bytes, ref index);
                Protocol.Serialize(packet.volume, bytes, ref index);
                Protocol.Serialize(packet.pitch, bytes, ref index);
                outStream.Write(bytes, 0, memSFXSize);
                // That is 12 bytes for the three values plus one for the flag, so the returned
                // length is 13.
                written += memSFXSize;

                outStream.WriteByte((byte)(packet.isLooping ? 1 : 0));
                written++;
            }
            return written;
        }

        public static object DeserializePacket(StreamBuffer inStream, short length)
        {
            PhotonSFXPacket packet = new PhotonSFXPacket();
            lock (memSFX)
            {
                inStream.Read(memSFX, 0, memSFXSize);
                int index = 0;
                Protocol.Deserialize(out packet.hashID, memSFX, ref index);
                Protocol.Deserialize(out packet.volume, memSFX, ref index);
                Protocol.Deserialize(out packet.pitch, memSFX, ref index);
                // Any byte other than 1 reads as false.
                packet.isLooping = inStream.ReadByte() == 1;
            }
            return packet;
        }
    }
}
