/*
 * Interprets a play result as finished or not, and as a placing number.
 */
using UnityEngine;

namespace Strike
{
	public static class ePlayResultExtension
    {
        public static bool IsFinished(this ePlayResult enumValue)
        {
            return enumValue != Strike.ePlayResult.StillPlaying;
        }

        public static int PlacingNumber(this ePlayResult enumValue)
        {
            switch (enumValue)
            {
                case Strike.ePlayResult.Winner:
                case Strike.ePlayResult.SecondPlace:
                case Strike.ePlayResult.ThirdPlace:
                case Strike.ePlayResult.FourthPlace:
                    // These four return the enum's own numeric value, so the placing depends on
                    // how the enum numbers them.
                    return (int)enumValue;

                case Strike.ePlayResult.Loser:
                    return 2;

                // Draw shares first place; Forfeited gives -1, and any other value, including
                // StillPlaying, gives 0.
                case Strike.ePlayResult.Draw:
                    return 1;

                case Strike.ePlayResult.Forfeited:
                    return -1;

                default:
                    return 0;
            }
        }
    }
}
