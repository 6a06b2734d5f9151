using System;
using Strike;

/// <summary>
/// A profile that has an online account: the main profile and an online opponent.
/// </summary>
public interface iOnlineProfile : iProfile
{
	string membershipId { get; }
	DateTime firstLoginTime { get; }
	eRank rank { get; }
	OnlineStats stats { get; }
}
