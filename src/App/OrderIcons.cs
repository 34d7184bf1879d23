/*
 * Maps a numeric order action type to its order icon, in normal or small size.
 */
using Zennorio.Client.Enums;

namespace App
{
    internal static class OrderIcons
    {
        /// <summary>
        /// actionTypeN is a raw integer rather than an enum, so only the nine listed values produce
        /// an icon, and every other number, including zero and negatives, yields None. The small
        /// flag defaults to false and selects the _SM variant: GetOrderIcon(106, true) returns
        /// ICN_ORD_NANO_SM, while GetOrderIcon(106) returns ICN_ORD_NANO.
        /// </summary>
        internal static ImageEnum GetOrderIcon(int actionTypeN, bool small = false)
        {
            switch (actionTypeN)
            {
                case 10:
                    if (small)
                        return ImageEnum.ICN_ORD_BOT_SM;

                    return ImageEnum.ICN_ORD_BOT;
                case 20:
                    if (small)
                        return ImageEnum.ICN_ORD_ENERGY_SM;

                    return ImageEnum.ICN_ORD_ENERGY;
                case 103:
                    if (small)
                        return ImageEnum.ICN_ORD_DPF_SM;

                    return ImageEnum.ICN_ORD_DPF;
                case 106:
                    if (small)
                        return ImageEnum.ICN_ORD_NANO_SM;

                    return ImageEnum.ICN_ORD_NANO;
                case 202:
                    if (small)
                        return ImageEnum.ICN_ORD_ABSORB_SM;

                    return ImageEnum.ICN_ORD_ABSORB;
                case 203:
                    if (small)
                        return ImageEnum.ICN_ORD_CRYSTALIZER_SM;

                    return ImageEnum.ICN_ORD_CRYSTALIZER;
                case 205:
                    if (small)
                        return ImageEnum.ICN_ORD_DIST_SM;

                    return ImageEnum.ICN_ORD_DIST;
                case 301:
                    if (small)
                        return ImageEnum.ICN_ORD_AMP_SM;

                    return ImageEnum.ICN_ORD_AMP;
                case 302:
                    if (small)
                        return ImageEnum.ICN_ORD_GALV_SM;

                    return ImageEnum.ICN_ORD_GALV;
            }

            // Reached only for unlisted numbers, and the small flag has no effect on this result.
            return ImageEnum.None;
        }
    }
}
