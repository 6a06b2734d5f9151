// Stand-in for the Crosstales "Bad Word Filter" asset (Crosstales.BWF.Manager.BadWordManager): a small built-in list of
// swear words, found anywhere in the text whatever its case. The asset's own lists and languages are not here.
using System;
using System.Linq;

namespace Crosstales.BWF.Manager
{
	public static class BadWordManager
	{
		static readonly string[] words = { "FUCK", "SHIT", "CUNT", "BITCH", "WANKER", "TWAT", "BOLLOCKS" };

		/// <summary>The list is built in, so the filter is always ready.</summary>
		public static bool isReady
		{
			get { return true; }
		}

		public static bool Contains(string text)
		{
			return !string.IsNullOrEmpty(text) && words.Any(word => text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0);
		}
	}
}
