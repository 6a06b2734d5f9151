using UnityEngine;
using Strike;

public class LocalProfile : iProfile
{

	/// <summary>
	/// The player number counts from 1, so player 1 gets BlueHouseBall, player 2 the next ball
	/// ID, and so on.
	/// </summary>
	public static LocalProfile CreateProfile(int playerNumber)
	{
		LocalProfile profile = new LocalProfile();
		profile._displayName = string.Format("Player {0}", playerNumber);
		eBallID playerBall = (eBallID)(playerNumber + ((int)eBallID.BlueHouseBall-1));
		profile.ballIDs = new eBallID[]{playerBall};
		return profile;
	}

	string _displayName = "Local Player";
	public string displayName {
		get {
			return _displayName;
		}
	}

	eBallID[] _ballIDs;
	public eBallID[] ballIDs
	{
		get{
			return _ballIDs;
		}
		set{
			_ballIDs = value;
		}
	}

}
