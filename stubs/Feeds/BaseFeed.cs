// Stand-in for the CorruptedSmileStudio Feeds asset (an RSS/Atom reader for Unity): a news feed, read with System.ServiceModel.Syndication.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Xml;

namespace CorruptedSmileStudio.Feeds
{
	public class BaseFeed
	{
		/// <summary>The feed's stories, newest first.</summary>
		public List<FeedItem> Items { get; } = new List<FeedItem>();

		/// <summary>Reads RSS 2.0 or Atom 1.0 text; throws on text that is not a feed.</summary>
		public static BaseFeed Parse(string xml)
		{
			SyndicationFeed source;
			using (XmlReader reader = XmlReader.Create(new StringReader(xml ?? string.Empty)))
			{
				source = SyndicationFeed.Load(reader);
			}
			BaseFeed feed = new BaseFeed();
			feed.Items.AddRange(source.Items.Select(ToItem).OrderByDescending(i => i.Date));
			return feed;
		}

		static FeedItem ToItem(SyndicationItem item)
		{
			DateTimeOffset date = item.PublishDate != default(DateTimeOffset) ? item.PublishDate : item.LastUpdatedTime;
			string message = item.Summary != null ? item.Summary.Text : (item.Content as TextSyndicationContent)?.Text;
			return new FeedItem
			{
				Title = item.Title != null ? item.Title.Text : string.Empty,
				Date = date == default(DateTimeOffset) ? DateTime.MinValue : date.LocalDateTime,
				Message = message ?? string.Empty
			};
		}
	}
}
