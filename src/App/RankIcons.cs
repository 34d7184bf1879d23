/*
 * Maps a rank number from 1 to 8 to its rank icon.
 */
using Zennorio.Client.Enums;

namespace App
{
    internal static class RankIcons
    {
        /// <summary>
        /// Ranks run upward from 1 (ICN_RANK_PRIVATE) to 8 (ICN_RANK_SERGEANTMAJOR); zero, negative
        /// numbers and anything above 8 return None.
        /// </summary>
        internal static ImageEnum GetRankIcon(int rank)
        {
            switch (rank)
            {
                case 1: return ImageEnum.ICN_RANK_PRIVATE;
                case 2: return ImageEnum.ICN_RANK_PRIVATEFIRSTCLASS;
                case 3: return ImageEnum.ICN_RANK_CORPORAL;
                case 4: return ImageEnum.ICN_RANK_SERGEANT;
                case 5: return ImageEnum.ICN_RANK_STAFFSERGEANT;
                case 6: return ImageEnum.ICN_RANK_SERGEANTFIRSTCLASS;
                case 7: return ImageEnum.ICN_RANK_MASTERSERGEANT;
                case 8: return ImageEnum.ICN_RANK_SERGEANTMAJOR;
            }

            return ImageEnum.None;
        }
    }
}
