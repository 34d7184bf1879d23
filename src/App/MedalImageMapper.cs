/*
 * Translates numeric medal ids into the image enum values used to draw medals, through one switch
 * with a fixed case per known id. Ids 1–24 and 36–39 are mapped, along with every id from 47
 * through 63. Ids with no case, including those in the gaps, fall back to ImageEnum.None, so
 * callers get a value for any int rather than an exception. The mapping is many-to-one in one
 * place, so an image cannot always be turned back into a single id.
 */
namespace App
{
    using Zennorio.Client.Enums;

    internal static class MedalImageMapper
    {
        /// <summary>
        /// For example, GetMedalImage(4) returns ICN_MEDAL_ANNIHILATOR, the image both pages here
        /// use, while GetMedalImage(30) or GetMedalImage(0) reaches the default and returns None.
        /// </summary>
        internal static ImageEnum GetMedalImage(int medalId)
        {
            switch (medalId)
            {
                case 1:
                    return ImageEnum.ICN_MEDAL_COMBATANT;
                case 2:
                    return ImageEnum.ICN_MEDAL_WARRIOR;
                case 3:
                    return ImageEnum.ICN_MEDAL_EXTERMINATOR;
                case 4:
                    return ImageEnum.ICN_MEDAL_ANNIHILATOR;
                // Ids 52–56 sit next to the medals they relate to rather than in numeric order. A
                // C# switch allows no duplicate case labels, so this placement does not change any
                // result.
                case 52:
                    return ImageEnum.ICN_MEDAL_MEGAANNIHILATOR;
                case 5:
                    return ImageEnum.ICN_MEDAL_RECRUITER;
                case 6:
                    return ImageEnum.ICN_MEDAL_PROMOTER;
                case 7:
                    return ImageEnum.ICN_MEDAL_LEADER;
                case 8:
                    return ImageEnum.ICN_MEDAL_CHAMPION;
                case 53:
                    return ImageEnum.ICN_MEDAL_SUPERRECRUITER;
                case 9:
                    return ImageEnum.ICN_MEDAL_COLLECTOR;
                case 10:
                    return ImageEnum.ICN_MEDAL_GATHERER;
                case 11:
                    return ImageEnum.ICN_MEDAL_PRODUCER;
                case 12:
                    return ImageEnum.ICN_MEDAL_INDUSTRIALIST;
                case 54:
                    return ImageEnum.ICN_MEDAL_MONOPOLIST;
                case 13:
                    return ImageEnum.ICN_MEDAL_BOYSCOUT;
                case 14:
                    return ImageEnum.ICN_MEDAL_JOURNEYMAN;
                case 15:
                    return ImageEnum.ICN_MEDAL_OUTFITTER;
                case 16:
                    return ImageEnum.ICN_MEDAL_COMMANDO;
                case 17:
                    return ImageEnum.ICN_MEDAL_OPPORTUNIST;
                case 18:
                    return ImageEnum.ICN_MEDAL_PLANNER;
                case 19:
                    return ImageEnum.ICN_MEDAL_EXPLOITER;
                case 20:
                    return ImageEnum.ICN_MEDAL_SPECIALIST;
                case 55:
                    return ImageEnum.ICN_MEDAL_UBERSPECIALIST;
                case 21:
                    return ImageEnum.ICN_MEDAL_CHALLENGER;
                case 22:
                    return ImageEnum.ICN_MEDAL_VANQUISHER;
                case 23:
                    return ImageEnum.ICN_MEDAL_LIBERATOR;
                case 24:
                    return ImageEnum.ICN_MEDAL_QONQRER;
                case 56:
                    return ImageEnum.ICN_MEDAL_ULTRAQONQRER;
                // The four ids 36, 37, 38 and 39 all return the same calendar image, so the image
                // alone does not tell which of them was passed.
                case 36:
                    return ImageEnum.ICN_MEDAL_CALENDAR;
                case 37:
                    return ImageEnum.ICN_MEDAL_CALENDAR;
                case 38:
                    return ImageEnum.ICN_MEDAL_CALENDAR;
                case 39:
                    return ImageEnum.ICN_MEDAL_CALENDAR;
                case 47:
                    return ImageEnum.ICN_MEDAL_SPY;
                case 48:
                    return ImageEnum.ICN_MEDAL_DOUBLEAGENT;
                case 49:
                    return ImageEnum.ICN_MEDAL_MERCENARY;
                case 57:
                    return ImageEnum.ICN_MEDAL_RENEGADE;
                case 58:
                    return ImageEnum.ICN_MEDAL_LOYALIST;
                case 59:
                    return ImageEnum.ICN_MEDAL_PATRIOT;
                case 50:
                    return ImageEnum.ICN_MEDAL_TRAINING;
                case 51:
                    return ImageEnum.ICN_MEDAL_BASICTRAINING;
                case 60:
                    return ImageEnum.ICN_MEDAL_DISCOVER;
                case 61:
                    return ImageEnum.ICN_MEDAL_FIRSTATLANTIS;
                case 62:
                    return ImageEnum.ICN_MEDAL_SECONDATLANTIS;
                case 63:
                    return ImageEnum.ICN_MEDAL_THIRDATLANTIS;
                // Covers negatives, zero, 25–35, 40–46 and anything above 63.
                default:
                    return ImageEnum.None;
            }
        }
    }
}
