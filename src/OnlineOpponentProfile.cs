/*
 * Holds another player's public profile, keyed by the PlayFab ID given at construction.
 * DownloadPlayFabInfo asks PlayFab for that player's profile, user data and statistics, stores the
 * display name and stats, then reports through its callback. Until that succeeds, the name is
 * empty, stats are null and the first-login time is when the object was made. Ball IDs are
 * assigned from outside and rank is fixed.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using Strike;
using UnityEngine;

public class OnlineOpponentProfile : iOnlineProfile
{
	private eBallID[] _ballIDs;
	private readonly string _playFabId;
	private OnlineStats _stats;
	private string _displayName = string.Empty;
	private DateTime _firstLogin = DateTime.Now;

	private class BallIDs
	{
		public eBallID[] data;
	}

	public OnlineOpponentProfile(string pfid)
	{
		_playFabId = pfid;
	}

	public string displayName
	{
		get { return _displayName; }
	}

	public eBallID[] ballIDs
	{
		get
		{
			// With no assigned IDs, each read builds a fresh one-element array holding the blue
			// house ball.
			if (_ballIDs != null) return _ballIDs;
			return new[] { eBallID.BlueHouseBall };
		}
		set { _ballIDs = value; }
	}

	public DateTime firstLoginTime
	{
		get { return _firstLogin; }
	}

	public string membershipId
	{
		get { return _playFabId; }
	}

	public eRank rank
	{
		get { return eRank.New; }
	}

	public OnlineStats stats
	{
		get { return _stats; }
	}

	public void DownloadPlayFabInfo(Action<bool> OnCompletion, int retryCount = 3)
	{
		var request = new GetPlayerCombinedInfoRequest
		{
			PlayFabId = _playFabId,
			InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
			{
				GetUserData = true,
				GetPlayerProfile = true,
				GetPlayerStatistics = true,
				ProfileConstraints = new PlayerProfileViewConstraints
				{
					ShowDisplayName = true
				},
			}
		};

		PlayFabClientAPI.GetPlayerCombinedInfo(request,
			result =>
			{
				var payload = result.InfoResultPayload;
				var profile = payload.PlayerProfile;

				_displayName = profile.DisplayName;

				var data = new PlayFabUserData();
				data.ReadFromPlayFabPayLoad(payload);

				if (Debug.isDebugBuild)
				{
					Debug.Log("Opponent Playfab stats downloaded:");
					foreach (var stat in payload.PlayerStatistics)
					{
						Debug.LogFormat("Stat: {0} = {1}", stat.StatisticName, stat.Value);
					}
				}


				_stats = OnlineStats.CreateFromPlayFabStats(payload.PlayerStatistics);

				if (OnCompletion != null) OnCompletion(true);
			},
			error =>
			{
				Debug.Log("Failed to load data from PlayFab: " + error.ErrorMessage);

				PlayFabLoginManager.ProcessErrorForExpiredSession(error, (renewedSession) =>
				{
					// retryCount is decremented before the recursive call. The default 3 allows
					// retries at 2, 1 and 0, so up to four requests are made. False is reported
					// once a session renewal fails or the count reaches 0.
					if (renewedSession && retryCount > 0)
					{
						DownloadPlayFabInfo(OnCompletion, --retryCount);
					}
					else
					{
						if (OnCompletion != null) OnCompletion(false);
					}
				});
			});
	}
}
