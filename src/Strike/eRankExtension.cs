/*
 * Gives display names for ranks, converts a rank to its star count, and offers a rank lookup for a
 * progression.
 */
using UnityEngine;

namespace Strike
{
    public static class eRankExtension
    {
        public static string Name(this eRank rank)
        {
            switch (rank)
            {
                case eRank.New:
                    return "Beginner";

                case eRank.Club:
                    return "Club Player";

                case eRank.County:
                    return "County Player";

                case eRank.SemiProfessional:
                    return "Semi Professional";

                case eRank.Professional:
                    return "Professional";

                case eRank.Expert:
                    return "Expert";

                case eRank.Maestro:
                    return "Maestro";

                // The Sovereign rank is shown as "King Pin".
                case eRank.Sovereign:
                    return "King Pin";

                case eRank.Master:
                    return "Master";

                case eRank.Legend:
                    return "Legend";

                // Ranks without a case, such as a None value, have no name and return null.
                default:
                    return null;
            }
        }

        //Needs to convert -1 (None) to 0
        public static int TotalStars(this eRank enumValue)
        {
            // The rank's numeric value is its star count, with any negative clamped to 0; a rank
            // valued 3 gives 3 stars and -1 gives 0.
            return Mathf.Max((int)enumValue, 0);
        }
    }

	public static class RankJudicator
    {
        public static eRank RankForProgression(iProgression progress)
        {
            return eRank.New;
        }
    }
}
