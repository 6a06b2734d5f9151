/*
 * Represents the signed-in player's PlayFab account: name, avatar, coins, inventory, ball choice,
 * statistics and progression. DownloadPlayFabInfo fills all of it from one combined-info request
 * and feeds the user-data key/value store into the Progression object. SaveData goes the other
 * way: it folds progression back into that store and uploads only the keys whose values changed.
 * When a PlayFab call fails on an expired session, PlayFabLoginManager is asked to renew it and
 * the call is retried with a decreasing count. Coin changes and refreshed stats are announced
 * through ProfileManager.ProfileUpdated.
 */
using System;
using System.Linq;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using Strike;
using QUAVITO.DataIO;
using UnityEngine;

public class PlayFabMainProfile : iMainProfile
{
	private string _displayName;
	private Texture2D _pictureTexture;
	private string _pictureURL;
	private readonly string _playFabId;
	private OnlineStats _stats;
	/// <summary>
	/// Holds the raw user-data pairs, plus which keys changed since the last download or successful
	/// save.
	/// </summary>
	private PlayFabUserData userData = new PlayFabUserData();

	public static string currencyCode = "CO";
	private static readonly string keyBallsIDs = "BallIDs";
	private int _coins;
	/// <summary>
	/// Serializable wrapper so JsonUtility can store the ball array as JSON. Its data stays null
	/// until first read, which tells the getter to load it.
	/// </summary>
	private PlayFabMainProfile.BallIDs _ballIDs = new BallIDs();
	private DateTime _firstLogin = DateTime.Now;
	private DateTime _lastLogin = DateTime.Now;
	private PlayFabInventory _inventory = new PlayFabInventory(null);
	private Progression _progress = new Progression();
	private DateTime _lastDownloadDate = DateTime.Now;

	[Serializable]
	private class BallIDs
	{
		public eBallID[] data;
	};


	// Constructors

	public PlayFabMainProfile(string pfid)
	{
		_playFabId = pfid;
	}


	// iProfile Interface

	public string displayName
	{
		get
		{
			if (_displayName != null)
				return _displayName;
			return "NEW PLAYER";
		}
		set { _displayName = value; }
	}

	public eBallID[] ballIDs
	{
		get
		{
			// Loaded lazily. A JSON array stored under the BallIDs key is used when it has at
			// least one entry; otherwise the single blue house ball is used. DownloadPlayFabInfo
			// resets data to null so the next read picks up the fresh user data.
			if (_ballIDs.data == null)
			{
				var rawIDs = userData.GetValue(keyBallsIDs);
				if (rawIDs != null)
				{
					var ids = JsonUtility.FromJson<BallIDs>(rawIDs);
					if (ids.data.Length > 0)
					{
						_ballIDs.data = ids.data;
					}
				}

				if (_ballIDs.data == null)
				{
					_ballIDs.data = new[] { eBallID.BlueHouseBall };
				}
			}

			return _ballIDs.data;
		}
		set
		{
			_ballIDs.data = value;

			// Storing the JSON only flags the key as modified; the choice is uploaded on the next
			// SaveData, not here.
			userData.SetValue(keyBallsIDs, JsonUtility.ToJson(_ballIDs));
		}
	}

	public Texture2D picture
	{
		get { return _pictureTexture; }
	}

	private bool DoesLocalPictureExist()
	{
		return File.Exists(LocalPictureFilePath);
	}

	private string LocalPictureFileName
	{
		get
		{
            return "profile_picture.png";
		}
	}

	private string LocalPictureFilePath
	{
		get
		{
			return Application.persistentDataPath + "/" + LocalPictureFileName;
		}
	}

	private string LocalPictureFileURL
	{
		get
		{
			return "file://" + LocalPictureFilePath;
		}
	}

	public void SavePictureWithLocalSource(Texture2D texture, Action success = null, Action<string> failure = null)
	{
		_pictureTexture = texture;
		// The PNG goes to persistent storage first, because DownloadPlayFabInfo loads this file
		// whenever the account has no avatar URL.
		File.WriteAllBytes(LocalPictureFilePath, _pictureTexture.EncodeToPNG());

		// The remote avatar URL is set to the empty string so the local file is used on the next
		// download. If the stored URL is already the empty string, no request is made and success
		// is reported at once.
		var newURL = string.Empty;
		if (string.Equals(newURL, _pictureURL))
		{
			if (success != null) success();
			return;
		}

		var request = new UpdateAvatarUrlRequest { ImageUrl = newURL };
		PlayFabClientAPI.UpdateAvatarUrl(request,
			result =>
			{
				_pictureURL = newURL;
				if (success != null) success();
			},
			error => { if (failure != null) failure(error.ErrorMessage); });
	}

	public string pictureURL
	{
		get { return _pictureURL; }
	}

	public void SavePictureWithURL(string url, Action success = null, Action<string> failure = null)
	{
		if (string.Equals(url, _pictureURL))
		{
			if (success != null) success();
			return;
		}

		var request = new UpdateAvatarUrlRequest { ImageUrl = url };
		PlayFabClientAPI.UpdateAvatarUrl(request,
										 result =>
		{
			_pictureURL = url;
			// Once PlayFab accepts the URL, the texture is cleared and any local picture file is
			// deleted, leaving the remote image as the only source. The new texture loads in the
			// background and may arrive after success has been called.
			_pictureTexture = null;

			if (File.Exists(LocalPictureFilePath))
			{
				Debug.Log("Local profile picture no longer used, deleting...");
				File.Delete(LocalPictureFilePath);
			}

			BackgroundLoader.LoadImageURL(_pictureURL, texture => { _pictureTexture = texture; });

			if (success != null) success();
		},
		error => { if (failure != null) failure(error.ErrorMessage); });
	}

	public DateTime firstLoginTime
	{
		get { return _firstLogin; }
	}

	public DateTime lastLoginTime
	{
		get { return _lastLogin; }
	}

	public string playFabID
	{
		get { return _playFabId; }
	}

	public string membershipId
	{
		get { return _playFabId; }
	}

	public eRank rank
	{
		get
		{
			return eRank.New;
		}
	}

	public OnlineStats stats
	{
		get { return _stats; }
	}

	public bool IsDisplayNameSetForOnlinePlay
	{
		get
		{
			return !string.IsNullOrEmpty(_displayName);
		}
	}


	// iIApProfile Interface

	public int coins
	{
		get
		{
			return _coins;
		}
		set
		{
			_coins = value;
			// Each assignment notifies ProfileManager. When this is the main profile, that syncs
			// it with the offline profile and saves both.
			ProfileManager.ProfileUpdated(this);
		}
	}

	public void RefreshBalance()
	{
		var request = new GetPlayerCombinedInfoRequest
		{
			InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
			{
				GetUserVirtualCurrency = true
			}
		};
		
		PlayFabClientAPI.GetPlayerCombinedInfo(request,
			 (result) =>
			 {
				 var currency = result.InfoResultPayload.UserVirtualCurrency;
				 // Goes through the coins setter, so listeners hear of the new balance.
				 // DownloadPlayFabInfo sets the field directly instead.
				 coins = currency[PlayFabMainProfile.currencyCode];
			 },
			 (error) =>
			 {
				 Debug.Log("Failed to fetch balance from PlayFab: " + error.ErrorMessage);
			 });
	}

	public Inventory inventory
	{
		get { return _inventory; }
	}

	public iProgression progress
	{
		get { return _progress; }
	}


	// iMainProfile Interface

	public void SaveDisplayName(string newName, Action success = null, Action<string> failure = null, int retryCount = 1)
	{
		if (string.Equals(newName, _displayName))
		{
			if (success != null) success();
			return;
		}

		var request = new UpdateUserTitleDisplayNameRequest { DisplayName = newName };
		PlayFabClientAPI.UpdateUserTitleDisplayName(request,
			result =>
			{
				Debug.Log("Successfully updated display name '" + result.DisplayName + "' to PlayFab");
				_displayName = newName;

				if (success != null) success();
			},

			error =>
			{
				PlayFabLoginManager.ProcessErrorForExpiredSession(error, (renewedSession) =>
				{
					// The default retryCount of 1 allows a single retry after a renewed session.
					if (renewedSession && retryCount > 0)
					{
						SaveDisplayName(newName, success, failure, --retryCount);
					}
					else
					{
						Debug.Log("Failed to update display name '" + newName + "' to PlayFab: " + error.ErrorMessage);

						// Name-taken errors are replaced with a user-facing message; every other
						// failure gets a connection hint appended.
						if (error.Error == PlayFabErrorCode.NameNotAvailable
							|| error.Error == PlayFabErrorCode.UsernameNotAvailable)
						{
							error.ErrorMessage = "Name already taken\nPlease choose a different name";
						}
						else
						{
							error.ErrorMessage += "\nPlease check internet connection";
						}

						if (failure != null) failure(error.ErrorMessage);
					}
				});
			});
	}

	public void SaveData(Action<eMainProfileSaveResult> OnCompletion = null, int retryCount = 3)
	{
		// Progression is folded into the store first. SetValue flags only keys whose values
		// differ, so an unchanged progression with no other edits returns NoChanges without a
		// request.
		userData.ReadFromProgression(_progress);
		if (!userData.HasModifiedData)
		{
			if (OnCompletion != null) OnCompletion(eMainProfileSaveResult.NoChanges);
			return;
		}

		// Only flagged keys are sent, with Public permission, which lets other players read them.
		var request = new UpdateUserDataRequest
		{
            Data = userData.ModifiedData(),
			Permission = UserDataPermission.Public
		};

		PlayFabClientAPI.UpdateUserData(request,
			result =>
			{
				// Flags are cleared only on success. After a failure, the next SaveData sends the
				// same keys again.
				userData.ClearModifiedData();
				if (OnCompletion != null) OnCompletion(eMainProfileSaveResult.Success);
			},

			error =>
			{
				PlayFabLoginManager.ProcessErrorForExpiredSession(error, (renewedSession) =>
				{
					if (renewedSession && retryCount > 0)
					{
						SaveData(OnCompletion, --retryCount);
					}
					else
					{
						Debug.LogWarning("Failed to UpdateUserData to PlayFab, error = " + error);
						if (OnCompletion != null) OnCompletion(eMainProfileSaveResult.Failure);
					}
				});
			});
	}

	public DateTime lastDownloadDate
	{
		get { return _lastDownloadDate; }
	}

	public void RefreshStats(int retryCount = 3)
	{
		Debug.Log("Refreshing main profile online statistics...");

		GetPlayerStatisticsRequest request = new GetPlayerStatisticsRequest();
		PlayFabClientAPI.GetPlayerStatistics(request,
			result =>
			{
				Debug.Log("Refreshed main profile online statistics successfully");

				// Replaces the whole stats object, then notifies listeners. A final failure is
				// only logged, and no caller is told.
				_stats = OnlineStats.CreateFromPlayFabStats(result.Statistics);

				ProfileManager.ProfileUpdated(this);
			},
			error =>
			{
				PlayFabLoginManager.ProcessErrorForExpiredSession(error, (renewedSession) =>
				{
					if (renewedSession && retryCount > 0)
					{
						RefreshStats(--retryCount);
					}
					else
					{
						Debug.LogWarning("Failed to refresh main profile online stats data from PlayFab: " + error.ErrorMessage);
					}
				});
			});
	}

	public void DownloadPlayFabInfo(Action<bool> OnCompletion, int retryCount = 3)
	{
		var request = new GetPlayerCombinedInfoRequest
		{
			InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {
                GetUserData = true,
                GetUserAccountInfo = true,
				GetUserVirtualCurrency = true,
				GetUserInventory = true,
				GetPlayerProfile = true,
				GetPlayerStatistics = true,
				ProfileConstraints = new PlayerProfileViewConstraints {
					ShowDisplayName = true,
                    ShowAvatarUrl = true
				},
			}
		};

		PlayFabClientAPI.GetPlayerCombinedInfo(request,
		result =>
		{
			var payload = result.InfoResultPayload;
			var accountInfo = payload.AccountInfo;
			var titleInfo = accountInfo.TitleInfo;
			_firstLogin = titleInfo.FirstLogin != null ? (DateTime)titleInfo.FirstLogin : DateTime.Now;
			_lastLogin = titleInfo.LastLogin != null ? (DateTime)titleInfo.LastLogin : DateTime.Now;
			_lastDownloadDate = DateTime.Now;

			var coins = payload.UserVirtualCurrency;
			// Setting the field bypasses the coins setter, so no ProfileUpdated event comes from
			// this line.
			_coins = coins[PlayFabMainProfile.currencyCode];

			var rawInventory = payload.UserInventory;
			_inventory = new PlayFabInventory(rawInventory);

			var profile = payload.PlayerProfile;

			_displayName = profile.DisplayName;
			_pictureURL = profile.AvatarUrl;

			string loadURL = _pictureURL;
			if (string.IsNullOrEmpty(loadURL) && DoesLocalPictureExist())
			{
				loadURL = LocalPictureFileURL;
			}

			if (!string.IsNullOrEmpty(loadURL))
			{
				BackgroundLoader.LoadImageURL(loadURL, (texture) => { _pictureTexture = texture; ProfileManager.ProfileUpdated(this); });
			}

			// Order matters here. Reading the payload replaces stored values and clears modified
			// flags. Next, the ball cache is dropped so it reloads from the new data. Only then is
			// progression rebuilt from the Progress: keys.
			userData.ReadFromPlayFabPayLoad(payload);

			_ballIDs.data = null;

			userData.WriteToProgression(_progress);

			Debug.Log("Playfab stats downloaded:");
			foreach (var stat in payload.PlayerStatistics)
			{
				Debug.LogFormat("Stat: {0} = {1}", stat.StatisticName, stat.Value);
			}
			_stats = OnlineStats.CreateFromPlayFabStats(payload.PlayerStatistics);

			if (OnCompletion != null) OnCompletion(true);
		},
			error =>
			{
				PlayFabLoginManager.ProcessErrorForExpiredSession(error, (renewedSession) =>
				{
					if (renewedSession && retryCount > 0)
					{
						DownloadPlayFabInfo(OnCompletion, --retryCount);
					}
					else
					{
						Debug.Log("Failed to load data from PlayFab: " + error.ErrorMessage);
						if (OnCompletion != null) OnCompletion(false);
					}
				});
			});
	}
}
