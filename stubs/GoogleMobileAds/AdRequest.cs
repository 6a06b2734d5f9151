// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.AdRequest): no ads are served, so a request carries
// nothing; the builder accepts test devices and drops them.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		AdRequest()
		{
		}

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
