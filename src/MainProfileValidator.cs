/*
 * Checks the main profile on start and on each resume from pause. A PlayFab profile is downloaded
 * again once its last download is older than refreshIntervalSecs. An offline profile starts a
 * PlayFab auto-login instead.
 */
using System;
using UnityEngine;

public class MainProfileValidator : MonoBehaviour
{
	public int refreshIntervalSecs = 7200;
	
	void Start()
	{
		Validate();
	}
	
	void OnApplicationPause(bool pause)
	{
		if(pause) {
			return;
		}
		
		Validate();
	}
	
	void Validate()
	{
		Debug.Log("Validating main profile...");
		
		var existingPlayFabProfile = ProfileManager.mainProfile as PlayFabMainProfile;
		if(existingPlayFabProfile != null) {
		
			// With the default 7200 seconds, a profile downloaded at 10:00 expires at 12:00.
			var expiryDate = existingPlayFabProfile.lastDownloadDate.AddSeconds(refreshIntervalSecs);
			Debug.LogFormat("Already logged in to Playfab, Checking expiration date {0}...", expiryDate);
			
			if(expiryDate < DateTime.Now) {
				Debug.Log("Refreshing main PlayFab profile...");
				existingPlayFabProfile.DownloadPlayFabInfo(result => {
					ProfileManager.ProfileUpdated(existingPlayFabProfile);
				});
			}
			
			return;
		}
		
		if(ProfileManager.mainProfile is OfflineMainProfile) {
			Debug.Log("Main profile currently offline - attempting to login to PlayFab...");
			
			PlayFabLoginManager.AutoLogin(playFabProfile => {
				if(playFabProfile != null) {
					// Login succeeded - share it with the game
					ProfileManager.mainProfile = playFabProfile;
				}

				// The scene fades in whether or not login succeeded; on failure the offline
				// profile stays in place.
				SceneFader.FadeIn();
			});
		}
	}
	
}
