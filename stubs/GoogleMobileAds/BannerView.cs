// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.BannerView, AdSize, AdPosition): no banner is drawn;
// each load is logged, Hide/Destroy/SetPosition only mark state, and the view reports the size a smart banner would
// take (the screen's width, 50 dp high at Screen.dpi).
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();

		AdSize()
		{
		}
	}

	public class BannerView
	{
		const float SmartBannerHeightDp = 50f;

		readonly string adUnitId;
		AdPosition position;
		bool hidden;
		bool destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			if (destroyed)
				return;
			Debug.Log("Ad stand-in: banner ad (unit " + adUnitId + ") loading at the " + position.ToString().ToLowerInvariant() + " of the screen");
		}

		public void SetPosition(AdPosition position)
		{
			this.position = position;
		}

		public void Hide()
		{
			hidden = true;
		}

		public void Destroy()
		{
			hidden = true;
			destroyed = true;
		}

		public float GetWidthInPixels()
		{
			return Screen.width;
		}

		public float GetHeightInPixels()
		{
			return SmartBannerHeightDp * Screen.dpi / 160f;
		}
	}
}
