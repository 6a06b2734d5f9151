/*
 * Maps every ball enum value to the Resources path of its BallConfig asset, loads a cloned config
 * from that path, and names the set of free balls. ConfigPath is the single lookup table;
 * LoadConfig turns its null result or a missing asset into null, so callers need only one null
 * check. FreeBalls is built on first read, then cached and shared.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Strike
{
    public static class eBallIDExtension
    {
        /// <summary>
        /// Returns a path relative to a Resources folder without extension, or null for any value
        /// not listed, which LoadConfig reports as null.
        /// </summary>
        public static string ConfigPath(this eBallID enumValue)
        {
            switch (enumValue)
            {
                // The four house balls sit under Balls/House; these same four values make up
                // FreeBalls below.
                case eBallID.BlueHouseBall:
                    return "Balls/House/blue_house_ball";

                case eBallID.RedHouseBall:
                    return "Balls/House/red_house_ball";

                case eBallID.GreenHouseBall:
                    return "Balls/House/green_house_ball";

                case eBallID.YellowHouseBall:
                    return "Balls/House/yellow_house_ball";

                // Duckpin and candlepin balls share the Balls/Small folder and are told apart only
                // by file name.
                case eBallID.BlueDuckPinBall:
                    return "Balls/Small/blue_duckpin_ball";

                case eBallID.RedDuckPinBall:
                    return "Balls/Small/red_duckpin_ball";

                case eBallID.GreenDuckPinBall:
                    return "Balls/Small/green_duckpin_ball";

                case eBallID.YellowDuckPinBall:
                    return "Balls/Small/yellow_duckpin_ball";

                case eBallID.BlueCandlePinBall:
                    return "Balls/Small/blue_candlepin_ball";

                case eBallID.RedCandlePinBall:
                    return "Balls/Small/red_candlepin_ball";

                case eBallID.GreenCandlePinBall:
                    return "Balls/Small/green_candlepin_ball";

                case eBallID.YellowCandlePinBall:
                    return "Balls/Small/yellow_candlepin_ball";

                // Themed balls all live under Balls/Pro, with file names prefixed by a short theme
                // word such as casino_ or pets_.
                case eBallID.Casino_Chip:
                    return "Balls/Pro/casino_chip_ball";

                case eBallID.Casino_Card:
                    return "Balls/Pro/casino_card_ball";

                case eBallID.Casino_Dice:
                    return "Balls/Pro/casino_dice_ball";

                case eBallID.Casino_Dominoes:
                    return "Balls/Pro/casino_dominoes_ball";

                case eBallID.Pets_ClownFish:
                    return "Balls/Pro/pets_clownfish_ball";

                case eBallID.Pets_Gecko:
                    return "Balls/Pro/pets_gecko_ball";

                case eBallID.Pets_Hamster:
                    return "Balls/Pro/pets_hamster_ball";

                case eBallID.Pets_Turtle:
                    return "Balls/Pro/pets_turtle_ball";

                // The planet files use the prefix planet_, and the retro toy and video game files
                // use retro_ and video_, so file names cannot be built from the enum names.
                case eBallID.Planets_Jupiter:
                    return "Balls/Pro/planet_jupiter_ball";

                case eBallID.Planets_Mars:
                    return "Balls/Pro/planet_mars_ball";

                case eBallID.Planets_Moon:
                    return "Balls/Pro/planet_moon_ball";

                case eBallID.Planets_Neptune:
                    return "Balls/Pro/planet_neptune_ball";

                case eBallID.Pro_RedHookSpecial:
                    return "Balls/Pro/pro_redhookspecial_ball";

                case eBallID.Pro_TheFlamer:
                    return "Balls/Pro/pro_theflamer_ball";

                case eBallID.Pro_CarbonCranker:
                    return "Balls/Pro/pro_carboncranker_ball";

                case eBallID.Pro_StrikeMaster:
                    return "Balls/Pro/pro_strikemaster_ball";

                case eBallID.Racing_Car:
                    return "Balls/Pro/racing_car_ball";

                case eBallID.Racing_Motorbike:
                    return "Balls/Pro/racing_motorbike_ball";

                case eBallID.Racing_Plane:
                    return "Balls/Pro/racing_plane_ball";

                case eBallID.Racing_Powerboat:
                    return "Balls/Pro/racing_powerboat_ball";

                case eBallID.RetroToys_Doll:
                    return "Balls/Pro/retro_doll_ball";

                case eBallID.RetroToys_RacingCar:
                    return "Balls/Pro/retro_car_ball";

                case eBallID.RetroToys_Robot:
                    return "Balls/Pro/retro_robot_ball";

                case eBallID.RetroToys_TeddyBear:
                    return "Balls/Pro/retro_teddy_ball";

                case eBallID.Sports_Baseball:
                    return "Balls/Pro/sports_baseball_ball";

                case eBallID.Sports_Basketball:
                    return "Balls/Pro/sports_basketball_ball";

                case eBallID.Sports_Football:
                    return "Balls/Pro/sports_football_ball";

                case eBallID.Sports_Tennis:
                    return "Balls/Pro/sports_tennis_ball";

                case eBallID.Tools_Carpenter:
                    return "Balls/Pro/tools_carpenter_ball";

                case eBallID.Tools_Electrician:
                    return "Balls/Pro/tools_electrician_ball";

                case eBallID.Tools_Mechanic:
                    return "Balls/Pro/tools_mechanic_ball";

                case eBallID.Tools_Plumber:
                    return "Balls/Pro/tools_plumber_ball";

                case eBallID.VideoGames_FlightStick:
                    return "Balls/Pro/video_flightstick_ball";

                case eBallID.VideoGames_FloppyDisc:
                    return "Balls/Pro/video_floppydisc_ball";

                case eBallID.VideoGames_GamesCassette:
                    return "Balls/Pro/video_cassette_ball";

                case eBallID.VideoGames_JoyStick:
                    return "Balls/Pro/video_joystick_ball";

                case eBallID.Weapons_Boomerang:
                    return "Balls/Pro/weapons_boomerang_ball";

                case eBallID.Weapons_Bow:
                    return "Balls/Pro/weapons_bow_ball";

                case eBallID.Weapons_Shield:
                    return "Balls/Pro/weapons_shield_ball";

                case eBallID.Weapons_Sword:
                    return "Balls/Pro/weapons_sword_ball";

                // The eSports folder name contains a space, which must be kept exactly for
                // Resources.Load to find the asset.
                case eBallID.eSports_YellowTwister:
                    return "Balls/eSports Balls/yellow_twister_ball";

                case eBallID.eSports_PurpleMonster:
                    return "Balls/eSports Balls/purple_monster_ball";

                case eBallID.eSports_RedRocket:
                    return  "Balls/eSports Balls/red_rocket_ball";

                case eBallID.eSports_BlueNitro:
                    return "Balls/eSports Balls/blue_nitro_ball";

                case eBallID.eSports_GreenMachine:
                    return "Balls/eSports Balls/green_machine_ball";

                case eBallID.eSports_RedCandlePin:
                    // The eSports candlepin ball is separate from the four candlepin balls under
                    // Balls/Small.
                    return "Balls/eSports Balls/esports_red_candlepin_ball";

                // A ball value without a case above gets null here, and LoadConfig then returns
                // null for it.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null for an unmapped ball or a missing asset; otherwise returns a clone made by
        /// Instantiate, so edits to the result leave the loaded asset, and later loads, unchanged.
        /// </summary>
        public static BallConfig LoadConfig(this eBallID enumValue)
        {
            string path = ConfigPath(enumValue);
            // IsNullOrEmpty also guards against an empty path, though every case above returns a
            // non-empty string.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // Resources.Load gives null when nothing of type BallConfig exists at the path.
            BallConfig asset = Resources.Load<BallConfig>( path );
            if (asset == null)
            {
                return null;
            }

            return GameObject.Instantiate(asset);
        }

        /// <summary>
        /// Null until FreeBalls is first read.
        /// </summary>
        private static HashSet<eBallID> _freeBalls = null;
        /// <summary>
        /// Returns the same cached set on every read, so a caller's additions or removals affect
        /// all later readers; its members are exactly the four house balls.
        /// </summary>
        public static HashSet<eBallID> FreeBalls
        {
            get
            {
                if( _freeBalls == null )
                {
                    _freeBalls = new HashSet<eBallID>();
                    _freeBalls.Add( eBallID.BlueHouseBall );
                    _freeBalls.Add( eBallID.RedHouseBall );
                    _freeBalls.Add( eBallID.GreenHouseBall );
                    _freeBalls.Add( eBallID.YellowHouseBall );
                }

                return _freeBalls;
            }
        }
    }
}
