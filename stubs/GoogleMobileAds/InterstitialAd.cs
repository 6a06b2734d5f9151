// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.InterstitialAd): no ad is fetched or drawn. A load
// succeeds on a later frame; Show logs that an interstitial would appear, then raises OnAdOpening and OnAdClosed on
// later frames. Once destroyed, the ad raises nothing more.
using System;
using UnityEngine;
using UnityEngine.StandIn;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		bool destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (destroyed)
				return;
			Debug.Log("Ad stand-in: interstitial ad (unit " + adUnitId + ") loading");
			Engine.Post(() =>
			{
				if (destroyed)
					return;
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
			if (destroyed || !loaded)
			{
				Debug.Log("Ad stand-in: interstitial ad (unit " + adUnitId + ") not shown, it is not loaded");
				return;
			}
			Debug.Log("Ad stand-in: interstitial ad (unit " + adUnitId + ") shown full screen");
			Engine.Post(() =>
			{
				if (destroyed)
					return;
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				Engine.Post(() =>
				{
					if (destroyed)
						return;
					OnAdClosed?.Invoke(this, EventArgs.Empty);
				});
			});
		}

		public void Destroy()
		{
			destroyed = true;
			loaded = false;
		}
	}
}
