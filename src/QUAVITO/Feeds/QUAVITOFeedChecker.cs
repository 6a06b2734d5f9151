/*
 * Fetches the feed at feedURL once, from Start, and parses it. Listeners get Loading first, then
 * Updated whether the fetch succeeded or failed, then NewStoryAvailable only if parsing worked and
 * some story is newer than the last-read date kept in PlayerPrefs. Callers mark stories as read by
 * setting LastReadStoryDate, which HasNewStory compares against.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using CorruptedSmileStudio.Feeds;
using UnityEngine;

namespace QUAVITO.Feeds
{
	/// <summary>Downloads the news feed on start and tells listeners when it is loaded and when it has an unread story.</summary>
	public class QUAVITOFeedChecker : MonoBehaviour
	{
		const string LastReadStoryDateKey = "QUAVITOFeedChecker.LastReadStoryDate";

		public string feedURL;

		public event EventHandler Loading;
		public event EventHandler Updated;
		public event EventHandler NewStoryAvailable;

		public BaseFeed feed { get; private set; }

		public eFeedCheckerStatus status { get; private set; }

		public DateTime LastReadStoryDate
		{
			set
			{
				// The round-trip "o" format keeps the date's kind, so the RoundtripKind parse in
				// HasNewStory reads back the same instant.
				PlayerPrefs.SetString(LastReadStoryDateKey, value.ToString("o", CultureInfo.InvariantCulture));
				PlayerPrefs.Save();
			}
		}

		void Start()
		{
			StartCoroutine(CheckFeed());
		}

		IEnumerator CheckFeed()
		{
			status = eFeedCheckerStatus.Loading;
			Loading?.Invoke(this, EventArgs.Empty);

			WWW www = new WWW(feedURL);
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogWarning("QUAVITOFeedChecker: could not load " + feedURL + ": " + www.error);
				status = eFeedCheckerStatus.Error;
			}
			else
			{
				try
				{
					feed = BaseFeed.Parse(www.text);
					status = eFeedCheckerStatus.Ready;
				}
				catch (Exception e)
				{
					Debug.LogWarning("QUAVITOFeedChecker: could not read the feed at " + feedURL + ": " + e.Message);
					status = eFeedCheckerStatus.Error;
				}
			}
			Updated?.Invoke(this, EventArgs.Empty);

			if (status == eFeedCheckerStatus.Ready && HasNewStory())
			{
				NewStoryAvailable?.Invoke(this, EventArgs.Empty);
			}
		}

		bool HasNewStory()
		{
			DateTime lastRead;
			if (!DateTime.TryParse(PlayerPrefs.GetString(LastReadStoryDateKey), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastRead))
			{
				// With no stored date, or one that fails to parse, any story counts as new.
				return feed.Items.Count > 0;
			}
			// Both sides go to UTC so that dates of different kinds compare by instant.
			return feed.Items.Any(item => item.Date.ToUniversalTime() > lastRead.ToUniversalTime());
		}
	}
}
