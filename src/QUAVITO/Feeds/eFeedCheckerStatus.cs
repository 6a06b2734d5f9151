/*
 * Three states a feed checker can report: loading, ready or error.
 */
namespace QUAVITO.Feeds
{
	public enum eFeedCheckerStatus
	{
		Loading,
		Ready,
		Error
	}
}
