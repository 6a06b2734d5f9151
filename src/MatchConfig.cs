using System;
using UnityEngine;
using Strike;


/// <summary>
/// Authored match settings; MatchState copies these fields when a match is built or restored from a
/// save.
/// </summary>
[Serializable]
public class MatchConfig
{
    [Header("Details")]
    public string title;
    public eGameType gameType;
    public eGameRules gameRules;
    public string	bestScoreID;

    [Header("Appearance")]
    public Material[]			pinMaterials;
    public Material 			headerMaterial;

    /// <summary>
    /// Used instead of the classic scenes when totalVersusLocalPlayers is above 2.
    /// </summary>
    public eSceneID resultVS34UIScene;
    public eSceneID gameVS34UIScene;

    public bool				hasThrowTimeLimit;				// Will there be a timeout waiting to make a throw?

    [HideInInspector]
    public bool				isLaneConditionsEnabled;		// Did the player see and opt into playing with Oil
    [HideInInspector]
    public float				laneWetness;					// Oil level contained here when isLaneConditionsEnabled==true

    public string				rulesDescription;					// Player is informed of special rules before a match start

    [Header("Contents")]
    public string[]		framesPinLayoutDesc;
    
    public string[]		mcSuccesQuotes;

    [Header("Career Settings")]
    public CPUProfile[] opponents;

    [Header("UI")]
    public eSceneID     introUIScene = eSceneID.UIObject_Intro;
    public eSceneID     resultsUIScene = eSceneID.UIObject_Results_Classic;
    public eSceneID     gameUIScene = eSceneID.UIObject_GameUI_Classic;
    public eSceneID     pauseUIScene = eSceneID.UIObject_Pause;

    [Header("Settings")]
    public int totalVersusLocalPlayers = 1;
    public int totalGames = 1;

    [SerializeField]
    private int totalFrames = 10;

    [Header("Mini Game Settings")]
    public eLevel   level = eLevel.NA;
    [Range(1, 15)]
    public int      totalAttempts = 5;
    [Range(0, 15)]
    public int      totalContinues = 3;

    /// <summary>
    /// A non-empty per-frame layout list wins over totalFrames, so three layout strings give three
    /// frames whatever totalFrames holds.
    /// </summary>
    public int TotalFrames {
        get {
            if (framesPinLayoutDesc != null && framesPinLayoutDesc.Length > 0)
            {
                return framesPinLayoutDesc.Length;
            }
            return totalFrames;
        }
    }
}
