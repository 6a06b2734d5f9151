namespace QUAVITO.Data
{
	/// <summary>
	/// Carousel entry for a partner app: the app's bundle id, and the store link for when it is not installed.
	/// </summary>
	public class AppLinkCarouselItem : CarouselItem
	{
		public string bundleID;
		public string appLink;

		public string BundleID()
		{
			return bundleID;
		}

		public string AppLink()
		{
			return appLink;
		}
	}
}
