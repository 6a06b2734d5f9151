// Stand-in for the Crosstales "Bad Word Filter" asset (Crosstales.BWF.Manager.BadWordManager): its data is the word list
// BadWordFilter/words.txt (one word a line; blank lines and lines starting with '#' skipped), copied beside the build and
// read on first use. A word is found anywhere in the text whatever its case. The asset's own lists and languages are not
// here.
using System;
using System.IO;
using System.Linq;

namespace Crosstales.BWF.Manager
{
	public static class BadWordManager
	{
		/// <summary>The word list file, beside the build.</summary>
		static readonly string WordsPath = Path.Combine(AppContext.BaseDirectory, "BadWordFilter", "words.txt");

		static string[] words;

		/// <summary>True once the word list has been read; false while the file cannot be read (as the asset is not
		/// ready before its lists are loaded).</summary>
		public static bool isReady
		{
			get { return Load() != null; }
		}

		public static bool Contains(string text)
		{
			string[] list = Load();
			return list != null && !string.IsNullOrEmpty(text) && list.Any(word => text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0);
		}

		static string[] Load()
		{
			if (words == null && File.Exists(WordsPath))
			{
				words = File.ReadAllLines(WordsPath)
					.Select(line => line.Trim())
					.Where(line => line.Length > 0 && !line.StartsWith("#"))
					.ToArray();
			}
			return words;
		}
	}
}
