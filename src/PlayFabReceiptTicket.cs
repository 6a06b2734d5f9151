/*
 * Serializable ticket records used by the ticket queue. The base class counts validation attempts,
 * and the subclasses carry either a purchase receipt with its price or a currency code and amount.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

using PlayFab;
using PlayFab.ClientModels;


[Serializable]
public class PlayFabTicket {
	public int validationAttempts;
}

[Serializable]
public class PlayFabReceiptTicket : PlayFabTicket {
	public string itemTitle;
	public string currencyCode;
	public int purchasePricePennies;
	public string receiptData;
}

[Serializable]
public class PlayFabRewardedVideoTicket : PlayFabTicket {
	public string currencyCode;
	public int amount;
}

[Serializable]
public class PlayFabOfferWallTicket : PlayFabTicket {
	public string currencyCode;
	public int amount;
}
