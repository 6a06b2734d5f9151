// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the event payloads of the ad callbacks.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}
}
