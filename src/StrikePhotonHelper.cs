/*
 * Holds the shared Photon setup and the per-player property helpers for the multiplayer game.
 * RegisterTypes must run before any of the listed types is sent, because it maps each type to a
 * one-byte code with its serializer pair. The other methods store and read a player's number and
 * ball ID as string custom properties, and return players in ID order.
 */
using ExitGames.Client.Photon;
using Photon;
using Strike;
using System.Collections.Generic;
using UnityEngine;

public static class StrikePhotonHelper
{
    public const string Version = "2";
    public const byte EventCode_SFX = 10;

    private static readonly string PlayerNumberKey = "PlayerNumber";
    private static readonly string BallIDKey = "BallID";
    private static bool _hasRegisteredTypes = false;

    public static void RegisterTypes()
    {
        // This guard makes repeated calls harmless.
        if (_hasRegisteredTypes) { return; }

        // Each type needs a distinct code, and every client needs the same mapping, because the
        // code identifies the type on the wire.
        PhotonPeer.RegisterType(typeof(PinNumber), (byte)'A', PinNumber.PhotonSerialize, PinNumber.PhotonDeserialize);
        PhotonPeer.RegisterType(typeof(PinLayout), (byte)'B', PinLayout.PhotonSerialize, PinLayout.PhotonDeserialize);
        PhotonPeer.RegisterType(typeof(PlayerThrowInfo), (byte)'C', PlayerThrowInfo.PhotonSerialize, PlayerThrowInfo.PhotonDeserialize);
        PhotonPeer.RegisterType(typeof(PlayerFrameInfo), (byte)'D', PlayerFrameInfo.PhotonSerialize, PlayerFrameInfo.PhotonDeserialize);
        PhotonPeer.RegisterType(typeof(PlayerGameInfo), (byte)'E', PlayerGameInfo.PhotonSerialize, PlayerGameInfo.PhotonDeserialize);
        PhotonPeer.RegisterType(typeof(PlayerMatchInfo), (byte)'F', PlayerMatchInfo.PhotonSerialize, PlayerMatchInfo.PhotonDeserialize);
        PhotonPeer.RegisterType(typeof(PhotonSFXPacket), (byte)'G', PhotonSFXPacket.SerializePacket, PhotonSFXPacket.DeserializePacket);

        _hasRegisteredTypes = true;
    }

    /// <summary>
    /// Sorts all players by ID, ascending and returns the results as an array
    /// </summary>
    public static PhotonPlayer[] SortedPlayers()
    {        
        List<PhotonPlayer> players = new List<PhotonPlayer>(PhotonNetwork.playerList);
        // Sorting by ascending ID gives every client the same sequence from the same player list.
        players.Sort(delegate(PhotonPlayer a, PhotonPlayer b)
        {
            if (a.ID < b.ID) { return -1; }
            else if (a.ID > b.ID) { return 1; }
            else { return 0; }
        });

        return players.ToArray();
    }

    public static void SetPlayerNumber(PhotonPlayer player, int playerNumber)
    {
        Hashtable customProps = new Hashtable(1);
        // Stored as a string; PlayerNumber parses it back.
        customProps[PlayerNumberKey] = string.Format("{0}", playerNumber);
        // Only this key is sent, so the player's other custom properties keep their values.
        player.SetCustomProperties(customProps);
    }

    public static int PlayerNumber(PhotonPlayer player)
    {
        Hashtable customProps = player.CustomProperties;
        string prop = customProps[PlayerNumberKey] as string;
        try
        {
            // A missing key yields null, and int.Parse throws on null or non-numeric text, so both
            // cases return 0.
            return int.Parse(prop);
        }
        catch
        {
            return 0;
        }
    }

    public static void SetBallID(PhotonPlayer player, eBallID ballID)
    {
        Hashtable customProps = new Hashtable(1);
        // The enum is stored as its integer value in string form; for example, value 3 becomes
        // "3".
        customProps[BallIDKey] = string.Format("{0}", (int)ballID);
        player.SetCustomProperties(customProps);
    }

    public static eBallID BallID(PhotonPlayer player)
    {
        Hashtable customProps = player.CustomProperties;
        if(!customProps.ContainsKey(BallIDKey))
        {
            Debug.LogWarningFormat("No ball id key found in player {0} props", player.NickName);
            return eBallID.UNDEFINED;
        }
        
        string prop = customProps[BallIDKey] as string;
        try
        {
            int ballID = int.Parse(prop);
            // The cast does not check the range, so an integer with no named eBallID member still
            // comes back as that value.
            return (eBallID)ballID;
        }
        catch
        {
            Debug.LogWarningFormat("Failed to parse ball id from props {0} for player {1}", prop, player.NickName);
            return eBallID.UNDEFINED;
        }
    }
}
