// Stand-in for the CorruptedSmileStudio Feeds asset (an RSS/Atom reader for Unity): one story of a news feed.
using System;

namespace CorruptedSmileStudio.Feeds
{
	public class FeedItem
	{
		public string Title { get; set; }
		public DateTime Date { get; set; }
		public string Message { get; set; }
	}
}
