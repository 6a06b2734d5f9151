/*
 * Builds the runtime state of one match from a tournament config and a match config, chooses the
 * players for the game type, and saves or restores a compact bit-packed form of that state. The
 * two-config constructor first copies the config fields through RestoreNonSerialisedData, because
 * the profile switch reads the gameType that call sets. It then creates one PlayerMatchInfo per
 * profile. Serialize stores only the lane conditions, the profile kinds, the CPU identifiers and
 * each player's match info. A state built from a Reader gets its titles, rules, materials and
 * scenes only when RestoreNonSerialisedData is called with the configs.
 */
using System.Collections.Generic;
using UnityEngine;
using Strike;

using BitStore;

using UnityEngine.Purchasing;

using PlayFab;
using PlayFab.ClientModels;


public class MatchState : Serializable
{
    /// <summary>
    /// Each player is written as a 3-bit tag, so the numeric values of these members are part of
    /// the saved format.
    /// </summary>
    private enum ProfileType
    {
        NONE,
        LoggedInHuman,
        PredefinedCPU
    }

    public string           guid;
    public string			title;
    public string			subTitle;

    public string       rulesDescription;                   // Player is informed of special rules before a match start
    public eGameType	gameType;
    public eGameRules	gameRules;
    public string       bestScoreID;

    public eTournament  tournamentID;

    public bool         hasThrowTimeLimit;
    public Material[]	pinMaterials;
    public Material 	headerMaterial;

    public eSceneID     introUIScene;
    public eSceneID     resultsUIScene;
    public eSceneID     gameUIScene;
    public eSceneID     pauseUIScene;

    public List<iProfile> profiles;

    public eLevel           level;
    public int              totalAttempts;                  // Based Level Game Rules
    public int              totalContinues;                 // Based Level Game Rules

    public string[]		framesPinLayoutDesc;

    public string[]		mcSuccesQuotes;
    
    public bool				isLaneConditionsEnabled;		// Did the player see and opt into playing with Oil
    public float			laneWetness;					// Oil level contained here when isLaneConditionsEnabled==true

    public PlayerMatchInfo[] matchInfos;

    /// <summary>
    /// One-based position of the local player among profiles; only the online case changes it from
    /// 1.
    /// </summary>
    public int localLaneNumber = 1;
    public  int totalGames = 1;

    /// <summary>
    /// Copied from MatchConfig.TotalFrames; the TotalFrames property still prefers the frame layout
    /// count when one is set.
    /// </summary>
    private int totalFrames = 10;

    public MatchState()
    {

    }

    public MatchState(Reader reader)
    {
        Restore(reader);
    }

    public MatchState(TournamentConfig tournamentConfig, MatchConfig matchConfig)
    {
        RestoreNonSerialisedData(tournamentConfig, matchConfig);
        isLaneConditionsEnabled = matchConfig.isLaneConditionsEnabled;
        laneWetness = matchConfig.laneWetness;

        profiles = new List<iProfile>();
        // Each game type fills profiles differently; a type with no case leaves the list empty,
        // which gives a zero-length matchInfos.
        switch (gameType) 
        {
        case eGameType.OpenPlay:
            profiles.Add (ProfileManager.mainProfile);
            break;
        case eGameType.MultiPlayer_HotSwap:
            for (int i = 0; i < matchConfig.totalVersusLocalPlayers; i++)
            {
                profiles.Add(LocalProfile.CreateProfile(i + 1));
            }
                
            break;
        case eGameType.MultiPlayer_Online:
            
            //	make sure players appear in their photon defined order
            foreach (PhotonPlayer photonPlayer in StrikePhotonHelper.SortedPlayers()) 
            {
                iProfile onlineProfile = photonPlayer.TagObject as iProfile;
                profiles.Add(onlineProfile);
                
                if (photonPlayer.IsLocal)
                {
                    Debug.Log ("Local profile is player number " + profiles.Count);
                    // profiles.Count right after the add is this player's one-based position, so
                    // the second sorted player gets lane 2.
                    localLaneNumber = profiles.Count;
                }
                else
                {
                    Debug.Log ("Online Opponent profile is player number " + profiles.Count);
                }
                    
            }
            break;
        case eGameType.Skillz:
            profiles.Add (SkillzProfile.CreateProfile());
            break;
        }


        // matchInfos runs parallel to profiles: index p holds the progress of profiles[p].
        matchInfos = new PlayerMatchInfo[profiles.Count];
        for (int i = 0; i < matchInfos.Length; i++)
        {
            matchInfos[i] = new PlayerMatchInfo();
        }
    }

    public int TotalLanes
    {
        get {
            // Online play shows two lanes and every other type shows one.
            return gameType == eGameType.MultiPlayer_Online ? 2 : 1;
        }
    }
        


    public int TotalFrames {
        get {
            if (framesPinLayoutDesc != null && framesPinLayoutDesc.Length > 0)
            {
                return framesPinLayoutDesc.Length;
            }
            return totalFrames;
        }
    }
        
    public string LaneConditionsDescription()
    {
        // laneWetness is a 0 to 1 fraction: 0.5 gives "Oil 50%", and the int cast drops any
        // remainder, so 0.499 gives 49%.
        return "Oil " + (int)(laneWetness * 100) + "%";
    }

    public void Serialize(Writer writer)
    {
        writer.WriteByteAlignedInteger (1, 1);			// version 1

        // Wetness is stored as one byte only when lane conditions are on: 0.5 becomes 127, which
        // restores as 127/255, about 0.498.
        writer.WriteBits ((ulong) (isLaneConditionsEnabled ? 1 : 0), 1);
        if (isLaneConditionsEnabled)
        {
            writer.WriteBits ((ulong) (laneWetness * 255), 8);
        }

        // The 3-bit count limits a saved match to 7 players. profiles is read at the matchInfos
        // positions, so the two lists must line up.
        writer.WriteBits ((ulong) matchInfos.Length, 3);
        for (int p = 0; p < matchInfos.Length; p++)
        {
            iProfile profile = profiles[p];

            // iMainProfile is tested first; a profile that is neither kind is tagged NONE and gets
            // no match info written.
            ProfileType profileType = profile is iMainProfile ? ProfileType.LoggedInHuman : profile is CPUProfile ? ProfileType.PredefinedCPU : ProfileType.NONE;

            writer.WriteBits ((ulong) profileType, 3);

            switch (profileType)
            {
            case ProfileType.NONE:
                break;

            case ProfileType.LoggedInHuman:
                matchInfos[p].Serialize(writer);
                break;

            case ProfileType.PredefinedCPU:
                CPUProfile cpuProfile = profile as CPUProfile;
                // CPU players are saved by their 10-bit restoration identifier (0 to 1023) and
                // rebuilt from config on restore.
                writer.WriteBits ((ulong) cpuProfile.restorationIdentifier, 10);
                matchInfos[p].Serialize(writer);
                break;
            }
        }
    }

    public void Restore(Reader reader)
    {
        int versionBeingLoaded = (int) reader.ReadByteAlignedInteger(1);		// will determine how we restore from now on

        // Every version value goes to the version 1 reader.
        RestoreVersion1 (reader, versionBeingLoaded);
    }

    private void RestoreVersion1(Reader reader, int versionBeingLoaded)
    {
        // Fields are read in exactly the order Serialize wrote them; laneWetness keeps its current
        // value when the flag is 0.
        isLaneConditionsEnabled = reader.ReadBits (1) == 1;
        if (isLaneConditionsEnabled) 
        {
            laneWetness = reader.ReadBits (8) / 255f;
        }

        int totalProfiles = (int) reader.ReadBits (3);
        List<PlayerMatchInfo> playerMatchInfos = new List<PlayerMatchInfo>();
        profiles = new List<iProfile>();
        for (int p = 0; p < totalProfiles; p++)
        {
            // Get the token that will identify what type each restored profiles was.
            ProfileType profileType = (ProfileType) reader.ReadBits (3);

            // A NONE tag matches no case, so no profile and no match info are added for that slot.
            switch (profileType)
            {
            case ProfileType.LoggedInHuman:

                // A saved human slot is restored as the current main profile, not as whatever
                // profile was saved.
                profiles.Add (ProfileManager.mainProfile);
                playerMatchInfos.Add (new PlayerMatchInfo (reader));
                break;

            case ProfileType.PredefinedCPU:

                eCPUProfileID restorationIdentifier = (eCPUProfileID) reader.ReadBits (10);

                CPUProfile cpuProfile = CPUProfileExtension.LoadConfig (restorationIdentifier);
                profiles.Add (cpuProfile);
                playerMatchInfos.Add (new PlayerMatchInfo (reader));

                break;
            }
        }

        matchInfos = playerMatchInfos.ToArray ();
    }

    public void RestoreNonSerialisedData(TournamentConfig tournamentConfig, MatchConfig matchConfig)
    {
        // Single-match tournaments and matches without a level show the tournament's own title and
        // subtitle. Otherwise a tournament title "Cup" and subtitle "Final" become "Cup Final",
        // with the match title shown beneath.
        if (tournamentConfig.matchConfigs.Length == 1 || matchConfig.level == eLevel.NA) 
        {
            title = tournamentConfig.title;
            subTitle = tournamentConfig.subTitle;
        }
        else 
        {
            title = string.Format ("{0} {1}", tournamentConfig.title, tournamentConfig.subTitle);
            subTitle = matchConfig.title;
        }
            
        rulesDescription = matchConfig.rulesDescription;
        gameType = matchConfig.gameType;
        gameRules = matchConfig.gameRules;
        bestScoreID = matchConfig.bestScoreID;

        tournamentID = tournamentConfig.identifier;

        headerMaterial = matchConfig.headerMaterial;
        pinMaterials = matchConfig.pinMaterials;
        totalGames = matchConfig.totalGames;
        totalFrames = matchConfig.TotalFrames;
        hasThrowTimeLimit = matchConfig.hasThrowTimeLimit;

        introUIScene = matchConfig.introUIScene;
        // More than two local versus players, for example 3 or 4, switch to the VS34 results and
        // game scenes.
        resultsUIScene = matchConfig.totalVersusLocalPlayers <=2 ? matchConfig.resultsUIScene : matchConfig.resultVS34UIScene;
        gameUIScene = matchConfig.totalVersusLocalPlayers <= 2 ? matchConfig.gameUIScene : matchConfig.gameVS34UIScene;
        pauseUIScene = matchConfig.pauseUIScene;

        level = matchConfig.level;
        totalAttempts = matchConfig.totalAttempts;
        totalContinues = matchConfig.totalContinues;
        framesPinLayoutDesc = matchConfig.framesPinLayoutDesc;
        mcSuccesQuotes = matchConfig.mcSuccesQuotes;
    }

    public int CurrentGameIndex
    {
        get {
            // Reads the first player's game list: 3 started games give index 2, and no players or
            // no games give 0.
            if (matchInfos != null && matchInfos.Length > 0 && matchInfos[0].games.Count > 0)
            {
                return matchInfos [0].games.Count - 1;
            }
            return 0;
        }
    }
    
    public Material PinMaterialForCurrentGame()
    {
        // An empty material list gives null.
        if (pinMaterials.Length == 0)
        {
            return null;
        }

        // Clamps into the array so later games reuse the last material: game index 4 with 3
        // materials picks index 2.
        int materialIndex = Mathf.Min(CurrentGameIndex, pinMaterials.Length - 1);
        materialIndex = Mathf.Max(materialIndex, 0);

        return pinMaterials[materialIndex];
    }
}
