/*
 * Keeps best scores, trophy win counts and achievement counts, each in a TimeStampedDict whose
 * entries carry the time they were written, and saves them as up to three JSON strings under fixed
 * keys. When a score or achievement has no entry, the getters fall back to LegacyProgression and
 * copy any value found into the new store under a fixed early timestamp, so reads can add entries.
 * Merge keeps, for each key, whichever entry is newer, so two copies of one player's progress can
 * be combined. Copy runs a full WriteToDict and ReadFromDict round trip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Strike;

public class Progression : iProgression, DictionaryArchivable
{
	private static class SaveKeys
	{
		public const string BestScores  = "bestscores";
		public const string Trophies    = "trophies";
		public const string Achievements = "achievements";


		/// <summary>
		/// Lists the same keys that WriteToDict may emit; AllRootKeys hands this list out.
		/// </summary>
		public static string[] AllKeys()
		{
			List<string> keys = new List<string>();
			keys.Add(BestScores);
			keys.Add(Trophies);
			keys.Add(Achievements);

			return keys.ToArray();
		}
	}

	[Serializable]
	private class BestScores
	{
		public TimeStampedDict data = new TimeStampedDict();
	}
	[Serializable]
	private class WonTrophies
	{
		public TimeStampedDict data = new TimeStampedDict();

		/// <summary>
		/// Entries are keyed by the enum's integer value as text, so renaming an eTrophy member
		/// keeps its saved data but changing its number does not.
		/// </summary>
		private string KeyString(eTrophy key) { return ((int)key).ToString(); }
		public TimeStampedValue this[eTrophy key]
		{
			get { return data[KeyString(key)]; }
			set { data[KeyString(key)] = value; }
		}
		public bool ContainsTrophy(eTrophy trophy)
		{
			return data.ContainsKey(KeyString(trophy));
		}
	}
	[Serializable]
	private class Achievements
	{
		public TimeStampedDict data = new TimeStampedDict();

		private string KeyString(eAchievement key) { return ((int)key).ToString(); }
		public TimeStampedValue this[eAchievement key]
		{
			get { return data[KeyString(key)]; }
			set { data[KeyString(key)] = value; }
		}
		public bool ContainsAchievement(eAchievement achievement)
		{
			return data.ContainsKey(KeyString(achievement));
		}
	}

    private LegacyProgression _legacyProgression;
    /// <summary>
    /// Created on first use, so LegacyProgression is constructed only when a lookup misses the new
    /// store.
    /// </summary>
    private LegacyProgression legacyProgression
    {
        get
        {
            if (_legacyProgression == null)
            {
                _legacyProgression = new LegacyProgression();
            }
            return _legacyProgression;
        }
    }

	private BestScores bestScores = new BestScores();
	private WonTrophies trophies = new WonTrophies();
	private Achievements achievements = new Achievements();

    #region Constructors
    public Progression()
    {
    }
    public Progression(Progression otherProg)
    {
        Copy(otherProg);
    }
    #endregion

    #region Copy/Merge
    public void Copy(Progression otherProg)
    {
        // Going through JSON gives this instance its own dictionaries instead of references to
        // those of otherProg, and sections that otherProg lacks are cleared here.
        this.ReadFromDict(otherProg.WriteToDict());
    }
    public void Merge(Progression otherProg)
    {
        bestScores.data.Merge(otherProg.bestScores.data);
        trophies.data.Merge(otherProg.trophies.data);
        achievements.data.Merge(otherProg.achievements.data);
    }
    public static Progression Merged(Progression progA, Progression progB)
    {
        // Starts from a copy of progA so neither argument changes; on equal timestamps the entry
        // from progA stays, because Merge replaces only strictly newer entries.
        Progression prog = new Progression(progA);
        prog.Merge(progB);
        return prog;
    }
    #endregion

    public static string[] AllRootKeys()
    {
        return SaveKeys.AllKeys();
    }

    #region iProgression
    public int BestScoreForGame(string scoreID)
    {
        if (bestScores.data.ContainsKey(scoreID))
        {
            return bestScores.data[scoreID].IntValue;
        }
        else
        {
            int legacyScore = legacyProgression.BestScoreForGame(scoreID);
            if (legacyScore != -1)
            {
                // A fixed early timestamp lets any entry written since then, stamped with the
                // current time, win when copies are merged.
                DateTime timeStamp = new DateTime(2010, 1, 1);
                bestScores.data[scoreID] = new TimeStampedValue(legacyScore, timeStamp);
                return legacyScore;
            }
            else
            {
                return -1;
            }
        }
    }
	public void SetBestScoreForGame(int score, string scoreID)
	{
		// Read through BestScoreForGame so a legacy score is migrated first, and a missing score
		// gives -1, so any score of 0 or more is stored. With a best of 180, a score of 180 keeps
		// the old entry and its timestamp, while 181 replaces both.
		int bestScore = BestScoreForGame(scoreID);
        if (score > bestScore)
        {
            bestScores.data[scoreID] = new TimeStampedValue(score, DateTime.Now);
        }
	}
	public void IncrementWonCountForTrophy(eTrophy trophy)
	{
		// Trophies have no legacy fallback: a missing entry starts at 1, otherwise the stored
		// count plus one is written with the current time.
		int count = 1;
		if (trophies.ContainsTrophy(trophy))
		{
			count = trophies[trophy].IntValue + 1;
		}
		trophies[trophy] = new TimeStampedValue(count, DateTime.Now);
	}
	public int WonCountForTrophy(eTrophy trophy)
	{
		if (trophies.ContainsTrophy(trophy))
		{
			return trophies[trophy].IntValue;
		}
		else
		{
			return 0;
		}
	}
	public void IncrementCountForAchievement(eAchievement achievement)
	{
		int count = 1;
		if (achievements.ContainsAchievement(achievement))
		{
			count = achievements[achievement].IntValue + 1;
		}
		achievements[achievement] = new TimeStampedValue(count, DateTime.Now);
	}
	public int CountForAchievement(eAchievement achievement)
	{
        if (achievements.ContainsAchievement(achievement))
        {
            return achievements[achievement].IntValue;
        }
        else
        {
            int legacyCount = legacyProgression.CountForAchievement(achievement);
            // A legacy count of 0 is not copied, so the achievement stays absent and each later
            // read repeats the legacy lookup.
            if (legacyCount > 0)
            {
                DateTime timeStamp = new DateTime(2010, 1, 1);
                achievements[achievement] = new TimeStampedValue(legacyCount, timeStamp);
                return legacyCount;
            }
            else
            {
                return 0;
            }
        }
	}
    #endregion

    #region DictionaryArchivable
    public Dictionary<string, string> WriteToDict()
    {
        Dictionary<string, string> outputDict = new Dictionary<string, string>();
        // Empty sections are left out; ReadFromDict clears any section whose key is missing, so a
        // round trip still restores them as empty.
        if (bestScores.data.Count > 0)
        {
            outputDict[SaveKeys.BestScores] = JsonUtility.ToJson(bestScores);
        }
        if (trophies.data.Count > 0)
        {
            outputDict[SaveKeys.Trophies] = JsonUtility.ToJson(trophies);
        }
        if (achievements.data.Count > 0)
        {
            outputDict[SaveKeys.Achievements] = JsonUtility.ToJson(achievements);
        }
        return outputDict;
    }
    public void ReadFromDict(Dictionary<string, string> inputDict)
    {
        if (inputDict.ContainsKey(SaveKeys.BestScores))
		{
			// FromJson builds a new object that replaces the old one rather than filling it.
			bestScores = JsonUtility.FromJson<BestScores>(inputDict[SaveKeys.BestScores]);
		}
		else
		{
			bestScores.data.Clear();
		}

		if (inputDict.ContainsKey(SaveKeys.Trophies))
		{
			trophies = JsonUtility.FromJson<WonTrophies>(inputDict[SaveKeys.Trophies]);            
		}
		else
		{
			trophies.data.Clear();
		}

		if (inputDict.ContainsKey(SaveKeys.Achievements))
		{
			achievements = JsonUtility.FromJson<Achievements>(inputDict[SaveKeys.Achievements]);
		}
		else
		{
			achievements.data.Clear();
		}
    }
    #endregion
}
