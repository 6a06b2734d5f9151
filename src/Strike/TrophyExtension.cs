/*
 * Maps trophy enum values to asset paths and loads a cloned TrophyConfig for them; only Club has a
 * path.
 */
using UnityEngine;

namespace Strike
{
    public static class TrophyExtension
    {
        public static string ConfigPath( this eTrophy enumValue )
        {
            switch( enumValue )
            {
                case eTrophy.Club:
                    return "Trophies/club_trophy";

                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null when there is no path or no asset at it; otherwise returns an Instantiate
        /// copy independent of the loaded asset.
        /// </summary>
        public static TrophyConfig LoadConfig( this eTrophy enumValue )
        {
            string path = ConfigPath(enumValue);
            if( string.IsNullOrEmpty( path ) )
            {
                return null;
            }

            TrophyConfig asset = Resources.Load<TrophyConfig>( path );
            if( asset == null )
            {
                return null;
            }

            return GameObject.Instantiate( asset );
        }
    }
}
