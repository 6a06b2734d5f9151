/*
 * Stands in for the player's main profile, online profile, inventory and progression in one scene
 * component, with its values taken from fields that can be edited in the Inspector. Awake installs
 * it in ProfileManager only when no main profile exists. The inventory and progress getters return
 * this same object, so callers reach the same fields whichever interface they use. Achievement
 * counts live in one int field per achievement, and two switch statements that must stay in step
 * map them. Saving, balance refresh, item ownership and best scores either do nothing or return
 * fixed results.
 */
using UnityEngine;
using Strike;
using System;

public class ProfilePlaceholder : MonoBehaviour, iMainProfile, Inventory, iProgression
{
	/// <summary>
	/// Sample profile class for local testing of new player profile customization features.
	/// </summary>   

    [Header("Profile Info")]
	public Texture2D _pictureTexture;
	/// <summary>
	/// Empty by default, which keeps IsDisplayNameSetForOnlinePlay false until a name is entered.
	/// </summary>
	public string _displayName = string.Empty;
	public eBallID[] _ballIDs;
	public eRank _rank;

    [Header("Online Profile Info")]
	public string _membershipId = "123456890123456";
	/// <summary>
	/// Offset in hours from the current time that firstLoginTime adds on every read, so -12 gives a
	/// moment twelve hours before now.
	/// </summary>
	public float _firstLoginRelativeTime = -12.0f;
	/// <summary>
	/// Private and not marked for serialization, so it does not appear in the Inspector; stats
	/// returns this same instance.
	/// </summary>
	private OnlineStats _stats = new OnlineStats();

    [Header("Main Profile Info")]
    public int _coins = 100;

    [Header("Trophies")]
    public int wonClub = 0;
    
    [Header("Achievements")]
    public int _5baggerAchievement = 0;
    public int _275Game = 0;
    public int sparesEasy = 0;
    public int _7_10Split = 0;
    public int _200Game = 0;
    public int _300Game = 0;
    public int seriesGame = 0;
    public int closedGame = 0;
    public int spare = 0;
    public int turkey = 0;
    public int split = 0;
    public int DoubleStrike = 0;
    public int _225Game = 0;
    public int splitsEasy = 0;
    public int closed10th = 0;
    public int completedMegaLane = 0;
    public int kingPinEasy = 0;
    public int strike = 0;
    public int _10bagger = 0;
    public int _250Game = 0;
    public int spareStrike = 0;
    public int noScoreFrame = 0;
    public int sleeperPin = 0;
    public int gutterBall = 0;

	private void Awake()
	{
		// A test scene started on its own has no main profile; this one stands in for it.
		if (ProfileManager.mainProfile == null)
		{
			// Assigned in Awake so the profile is in place before the Start methods of objects
			// loaded with it ask ProfileManager for it.
			ProfileManager.mainProfile = this;
		}
	}

    #region iProfile
    public Texture2D picture { get { return _pictureTexture; } }
    public string displayName { get { return _displayName; } }
    public eBallID[] ballIDs { get { return _ballIDs; } set { _ballIDs = value; } }
    #endregion

    #region iOnlineProfile
    public string membershipId { get { return _membershipId; } }
    /// <summary>
    /// Recomputed from DateTime.Now on each read, so two reads a moment apart differ; the empty
    /// setter drops assigned values.
    /// </summary>
    public DateTime firstLoginTime { get { return DateTime.Now.AddHours(_firstLoginRelativeTime); } set { } }
    /// <summary>
    /// Both getters return this component, so ownsItemId and the achievement methods below answer
    /// for them.
    /// </summary>
    public Inventory inventory { get { return this; } }
    public iProgression progress { get { return this; } }
    public eRank rank { get { return _rank; } }
    public OnlineStats stats { get { return _stats; } }
    #endregion

    #region iMainProfile
    public int coins { get { return _coins; } set { _coins = value; } }
    #endregion

    #region iOnlineProfileCreation
    /// <summary>
    /// True once displayName is neither null nor empty, so a name made only of spaces still counts
    /// as set.
    /// </summary>
    public bool IsDisplayNameSetForOnlinePlay { get { return !String.IsNullOrEmpty(this.displayName); } }
    #endregion

    #region iMainProfileSyncronization
    public void RefreshBalance() { }
    /// <summary>
    /// Stores nothing; a given completion callback is invoked at once with Success, before SaveData
    /// returns.
    /// </summary>
    public void SaveData(Action<eMainProfileSaveResult> completion = null, int retryCount = 3)
    {
        if (completion != null)
        {
            completion(eMainProfileSaveResult.Success);
        }
    }
    #endregion

    #region Inventory
    /// <summary>
    /// Every item id counts as owned.
    /// </summary>
    public bool ownsItemId(string id) { return true; }
    #endregion

    #region iProgression
    /// <summary>
    /// Returns -1 for every scoreID, the value Progression uses for no recorded score, and the
    /// setter keeps nothing.
    /// </summary>
    public int    BestScoreForGame(string scoreID) { return -1; }
    public void   SetBestScoreForGame(int score, string scoreID) { }
    /// <summary>
    /// Every trophy reports 0 wins, the Club case included.
    /// </summary>
    public int    WonCountForTrophy(eTrophy trophy)
    {
        switch (trophy)
        {
            case eTrophy.Club: return 0;
            default: return 0;
        }
    }
    public int CountForAchievement(eAchievement achievement)
    {
        switch (achievement)
        {
            case eAchievement._5Bagger: return _5baggerAchievement;
            case eAchievement._275Game: return _275Game;
            case eAchievement.SparesEasy: return sparesEasy;
            case eAchievement._7_10Split: return _7_10Split;
            case eAchievement._200Game: return _200Game;
            case eAchievement._300Game: return _300Game;
            case eAchievement.SeriesPlayed: return seriesGame;
            case eAchievement.ClosedGame: return closedGame;
            case eAchievement.Spare: return spare;
            case eAchievement.Turkey: return turkey;
            case eAchievement.Split: return split;
            case eAchievement.DoubleStrike: return DoubleStrike;
            case eAchievement._225Game: return _225Game;
            case eAchievement.SplitsEasy: return splitsEasy;
            case eAchievement.Closed10th: return closed10th;
            case eAchievement.MegaLaneCompleted: return completedMegaLane;
            case eAchievement.KingPinEasy: return kingPinEasy;
            case eAchievement.Strike: return strike;
            case eAchievement._10Bagger: return _10bagger;
            case eAchievement._250Game: return _250Game;
            case eAchievement.SpareStrike: return spareStrike;
            case eAchievement.NoScoreFrame: return noScoreFrame;
            case eAchievement.SleeperPin: return sleeperPin;
            case eAchievement.GutterBall: return gutterBall;
            // Achievements without a case report 0.
            default: return 0;
        }
    }
    /// <summary>
    /// Adds one to the matching field, so counts edited in the Inspector carry on from there; an
    /// achievement with no case is ignored.
    /// </summary>
    public void IncrementCountForAchievement(eAchievement achievement)
    {
        switch (achievement)
        {
            case eAchievement._5Bagger: _5baggerAchievement++; break;
            case eAchievement._275Game: _275Game++; break;
            case eAchievement.SparesEasy: sparesEasy++; break;
            case eAchievement._7_10Split: _7_10Split++; break;
            case eAchievement._200Game: _200Game++; break;
            case eAchievement._300Game: _300Game++; break;
            case eAchievement.SeriesPlayed: seriesGame++; break;
            case eAchievement.ClosedGame: closedGame++; break;
            case eAchievement.Spare: spare++; break;
            case eAchievement.Turkey: turkey++; break;
            case eAchievement.Split: split++; break;
            case eAchievement.DoubleStrike: DoubleStrike++; break;
            case eAchievement._225Game: _225Game++; break;
            case eAchievement.SplitsEasy: splitsEasy++; break;
            case eAchievement.Closed10th: closed10th++; break;
            case eAchievement.MegaLaneCompleted: completedMegaLane++; break;
            case eAchievement.KingPinEasy: kingPinEasy++; break;
            case eAchievement.Strike: strike++; break;
            case eAchievement._10Bagger: _10bagger++; break;
            case eAchievement._250Game: _250Game++; break;
            case eAchievement.SpareStrike: spareStrike++; break;
            case eAchievement.NoScoreFrame: noScoreFrame++; break;
            case eAchievement.SleeperPin: sleeperPin++; break;
            case eAchievement.GutterBall: gutterBall++; break;
        }
    }
    #endregion
}
