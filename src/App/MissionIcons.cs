/*
 * Maps a mission action to the icon shown for it, with several actions sharing one image.
 */
using Zennorio.Client.Enums;

namespace App
{
    internal static class MissionIcons
    {
        internal static ImageEnum GetMissionIcon(MissionActionEnum action)
        {
            // Stacked case labels share a return: both destroy actions give ICN_BOTBREAKER, and
            // the six actions from Capture through TakePart give ICN_CRUSADER. Any action not
            // listed returns None.
            switch (action)
            {
                case MissionActionEnum.Destroy:
                case MissionActionEnum.DestroyUsing:
                    return ImageEnum.ICN_BOTBREAKER;

                case MissionActionEnum.Capture:
                case MissionActionEnum.CaptureWith:
                case MissionActionEnum.Deploy:
                case MissionActionEnum.Lead:
                case MissionActionEnum.Stack:
                case MissionActionEnum.TakePart:
                    return ImageEnum.ICN_CRUSADER;

                case MissionActionEnum.Harvest:
                    return ImageEnum.ICN_REAPER;
            }

            return ImageEnum.None;
        }
    }
}
