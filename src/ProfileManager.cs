/*
 * Holds the current main profile and a lazily loaded offline profile, and broadcasts updates to
 * the main one. When the main profile is PlayFab-backed, each update first copies its name, ball
 * choice and first login into the offline profile. It then merges the two progressions and saves
 * both before listeners are told.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public static class ProfileManager
{
	private static iMainProfile _mainProfile;
	private static OfflineMainProfile _offlineMainProfile;

	public static iMainProfile mainProfile
	{
		get { return _mainProfile; }
		set
		{
			_mainProfile = value;
			ProfileUpdated(_mainProfile);
		}
	}

	public static OfflineMainProfile offlineMainProfile
	{
		get
		{
			if (_offlineMainProfile == null)
			{
				_offlineMainProfile = new OfflineMainProfile();
				_offlineMainProfile.Load();
			}

			return _offlineMainProfile;
		}
	}

	public static event EventHandler profileUpdatedEvent;

	public static void ProfileUpdated(iMainProfile profile)
	{
		// Updates from any profile other than the current main one are ignored. The setter passes
		// the new value, so setting the main profile always broadcasts.
		if (profile != mainProfile)
		{
			return;
		}

		SyncMainProfiles();

		if (profileUpdatedEvent != null)
		{
			profileUpdatedEvent(_mainProfile, null);
		}
	}

	private static void SyncMainProfiles()
	{
		if (!(mainProfile is PlayFabMainProfile))
			return;

		PlayFabMainProfile onlineMainProfile = mainProfile as PlayFabMainProfile;
		var offlineMainProfile = ProfileManager.offlineMainProfile;

		offlineMainProfile.displayName = onlineMainProfile.displayName;
		offlineMainProfile.ballIDs = onlineMainProfile.ballIDs;
		offlineMainProfile.firstLoginTime = onlineMainProfile.firstLoginTime;

		var onlineProgression = onlineMainProfile.progress as Progression;
		var offlineProgression = offlineMainProfile.progress as Progression;

		// The online progression is merged with the offline one first, then the offline one is
		// copied from the result. Both profiles are saved afterwards.
		onlineProgression.Merge(offlineProgression);
		offlineProgression.Copy(onlineProgression);

		onlineMainProfile.SaveData();
		offlineMainProfile.SaveData();
	}
}
