/*
 * Minimal profile for Skillz play: it has one default ball, and its display name comes from the
 * Skillz SDK.
 */
using UnityEngine;
using Strike;

public class SkillzProfile : iProfile
{
	private eBallID[] _ballIDs;
	
	public static SkillzProfile CreateProfile()
    {
		SkillzProfile profile = new SkillzProfile();
		profile.ballIDs = new eBallID[1] { eBallID.eSports_RedRocket };
        return profile;
    }

    #region iProfile
	public string displayName { 
		get { 
			SkillzSDK.Player player = SkillzCrossPlatform.GetPlayer();
			// Queried on every read; with no current player the name is "Player 1".
			return player == null ? "Player 1" : player.DisplayName;
		}
	}
	public eBallID[] ballIDs { 
		get { return _ballIDs; }
		set { _ballIDs = value; }
	}
	#endregion
}
