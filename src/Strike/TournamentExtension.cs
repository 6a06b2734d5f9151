/*
 * Maps each tournament enum value to a TournamentConfig asset path and loads a fresh copy of that
 * asset on request.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Strike
{
    public static class TournamentExtension
    {
        /// <summary>
        /// Returns null when the tournament has no entry here or no asset exists at its path;
        /// otherwise returns a clone from Instantiate, so changes to the returned config do not
        /// alter the loaded asset that later calls copy from.
        /// </summary>
        public static TournamentConfig LoadConfig( this eTournament tournament )
        {
            // Checking first avoids the KeyNotFoundException the indexer below would throw for an
            // unmapped value.
            if( configAssetPaths.ContainsKey( tournament ) == false )
            {
                return null;
            }

            TournamentConfig asset = Resources.Load<TournamentConfig>( configAssetPaths[tournament] );
            if (asset == null)
            {
                return null;
            }

            return GameObject.Instantiate(asset);
        }

        /// <summary>
        /// Paths are relative to a Resources folder and omit the file extension, as Resources.Load
        /// expects; a tournament without an entry here gets null from LoadConfig. The table is
        /// built once, when the class is first used.
        /// </summary>
        private static Dictionary<eTournament, string> configAssetPaths = new Dictionary<eTournament, string>()
        {
            { eTournament.ClassicTenPin_Taster,                "Tournaments/classic_ten_pin_taster_tournament" },
            { eTournament.ClassicTenPin_Single,                "Tournaments/classic_ten_pin_single_tournament" },
            { eTournament.ClassicTenPin_Series,                "Tournaments/classic_ten_pin_series_tournament" },
            
            { eTournament.MiniGame_Taster,                     "Tournaments/minigame_taster_tournament" },
            { eTournament.MiniGame_Spares,                     "Tournaments/minigame_spares_tournament" },
            { eTournament.MiniGame_Splits,                     "Tournaments/minigame_splits_tournament" },
            { eTournament.MiniGame_KingPin,                    "Tournaments/minigame_kingpin_tournament" },
            { eTournament.MiniGame_MegaLane,                   "Tournaments/minigame_megalane_tournament" },
            
            { eTournament.ClassicTenPin_Vs_HotSwap,            "Tournaments/versus_hotswap_tournament" },
            { eTournament.ClassicTenPin_Vs_Online,             "Tournaments/versus_online_tournament" },

            { eTournament.DuckPinBowling,                      "Tournaments/duck_pin_tournament" },   
            { eTournament.DuckPinBowling_Vs_HotSwap,           "Tournaments/duck_pin_vs_tournament" },   

            { eTournament.RubberBand_DuckPinBowling,           "Tournaments/rubber_band_duck_pin_tournament" },   
            { eTournament.RubberBank_DuckPinBowling_Vs_HotSwap,"Tournaments/rubber_band_duck_pin_vs_tournament" },

            { eTournament.CandlePinBowling,                    "Tournaments/candle_pin_tournament" },            
            { eTournament.CandlePinBowling_Vs_HotSwap,         "Tournaments/candle_pin_vs_tournament" },   


            { eTournament.eSports_ClassicTenPin_Cash,           "Tournaments/esports_classictenpin_cash"},
            { eTournament.eSports_ClassicTenPin_ZCredits,       "Tournaments/esports_classictenpin_zcredits"},
            { eTournament.eSports_CandlePin_Cash,               "Tournaments/esports_candlepin_cash" },
            { eTournament.eSports_CandlePin_ZCredits,           "Tournaments/esports_candlepin_zcredits" }
        };
    }
}
