/*
 * Maps each location enum value to the Resources path of its LocationConfig asset and loads a
 * cloned copy of that asset. ConfigPath is private, so LoadConfig is the only way in; an unmapped
 * value and a missing asset both come back as null.
 */
using UnityEngine;

namespace Strike
{
	public static class eLocationExtension
	{
		/// <summary>
		/// Returns a path relative to a Resources folder with no extension, or null for an unlisted
		/// location.
		/// </summary>
		private static string ConfigPath(this eLocation enumValue)
        {
            switch (enumValue)
            {
                case eLocation.StandardAlley:
                    return "Locations/standard_alley_location";

                case eLocation.StandardBlueAlley:
                    return "Locations/standard_blue_alley_location";

                case eLocation.BrickAlley:
                    return "Locations/brick_alley_location";
                
                // The mega lane file name leaves out "alley", unlike the other entries.
                case eLocation.MegaLaneAlley:
                    return "Locations/mega_lane_location";

                case eLocation.RetroAlley:
                    return "Locations/retro_alley_location";

                case eLocation.DuckPinAlley:
                    return "Locations/duckpin_alley_location";

                case eLocation.RubberBandDuckPinAlley:
                    return "Locations/rubberband_duckpin_alley_location";

                case eLocation.CandlePinAlley:
                    return "Locations/candlepin_alley_location";

                case eLocation.OnlineAlley:
                    return "Locations/online_alley_location";

                // The four eSports locations each have their own asset, split by pin style and by
                // cash or ZCredits.
                case eLocation.eSportsCashAlley:
                    return "Locations/esports_cash_alley_location";

                case eLocation.eSportsZCreditsAlley:
                    return "Locations/esports_zcredits_alley_location";

                case eLocation.eSportsCandlePinCashAlley:
                    return "Locations/esports_candlepin_cash_alley_location";

                case eLocation.eSportsCandlePinZCreditsAlley:
                    return "Locations/esports_candlepin_zcredits_alley_location";

                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns a clone from Instantiate, so changes to the result do not reach the loaded asset
        /// that later calls copy.
        /// </summary>
        public static LocationConfig LoadConfig(this eLocation enumValue)
        {
            string path = ConfigPath(enumValue);
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            LocationConfig asset = Resources.Load<LocationConfig>( path );
            if (asset == null)
            {
                return null;
            }

            return GameObject.Instantiate(asset);
        }
	}
}
