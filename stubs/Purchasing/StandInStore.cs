// Stand-in only, not part of Unity IAP: the stand-in store's record of purchases. It starts empty, so billing answers
// "not purchased"; only a test that calls SetPurchased makes a product purchased (it then has a receipt and
// InitiatePurchase succeeds for it). Nothing else (no setting, file or environment variable) is read.
using System.Collections.Generic;

namespace UnityEngine.Purchasing.StandIn
{
	public static class StandInStore
	{
		static readonly HashSet<string> purchased = new HashSet<string>();

		public static void SetPurchased(string productId)
		{
			purchased.Add(productId);
		}

		public static void Clear()
		{
			purchased.Clear();
		}

		internal static bool IsPurchased(string productId)
		{
			return productId != null && purchased.Contains(productId);
		}
	}
}
