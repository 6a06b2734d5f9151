// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.MobileAds): no ads are served and nothing reaches the
// network, so there is nothing to initialize.
namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId)
		{
		}
	}
}
