/*
 * Banner placement choices, and a callback contract for rewarded video prizes and closes.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace QUAVITO.Admob
{
	public enum eAdmobBannerPlacement
	{
		Top,
		Bottom,
		Hidden
	}

	public interface iRewardedVideoObserver
	{
		void RewardedVideoPrizeAwarded( Reward reward );
		void RewardedVideoClosed();

	}	
}
