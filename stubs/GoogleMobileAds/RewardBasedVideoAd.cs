// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.RewardBasedVideoAd): no video is fetched or shown.
// A load succeeds on a later frame; Show uses up the loaded video, raises OnAdOpening and OnAdStarted, "plays" it for
// its length (STRIKE_AD_VIDEO_SECONDS, default 5), then raises OnAdRewarded with the ad unit's reward (Type "balls",
// Amount from STRIKE_AD_REWARD_AMOUNT, default 5) and OnAdClosed, each on a later frame.
using System;
using UnityEngine;
using UnityEngine.StandIn;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

		string adUnitId;
		bool loaded;

		public static RewardBasedVideoAd Instance
		{
			get { return instance; }
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			Debug.Log("Ad stand-in: rewarded video (unit " + adUnitId + ") loading");
			Engine.Post(() =>
			{
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		static int Setting(string name, int byDefault)
		{
			int value;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : byDefault;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				Debug.Log("Ad stand-in: rewarded video (unit " + adUnitId + ") not shown, it is not loaded");
				return;
			}
			loaded = false;
			Debug.Log("Ad stand-in: rewarded video (unit " + adUnitId + ") played full screen");
			Engine.Post(() =>
			{
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				Engine.Post(() =>
				{
					OnAdStarted?.Invoke(this, EventArgs.Empty);
					Engine.Post(() =>
					{
						OnAdRewarded?.Invoke(this, new Reward { Type = "balls", Amount = Setting("STRIKE_AD_REWARD_AMOUNT", 5) });
						Engine.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
					}, Setting("STRIKE_AD_VIDEO_SECONDS", 5));
				});
			});
		}
	}
}
