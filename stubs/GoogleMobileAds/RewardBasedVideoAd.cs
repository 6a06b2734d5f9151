// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.RewardBasedVideoAd): no video is fetched or played.
// A load succeeds on a later frame; Show logs that a rewarded video would play, uses up the loaded video, then raises
// OnAdOpening, OnAdStarted, OnAdRewarded (Type "reward", Amount 1) and OnAdClosed, each on a later frame.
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
						OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
						Engine.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
					});
				});
			});
		}
	}
}
