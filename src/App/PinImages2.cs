/*
 * Chooses map marker images and resolves them to path strings. GetImageForState picks an ImageEnum
 * from an owner id, a score and display flags. GetPinImagePath turns an ImageEnum into a string
 * looked up in StringTable. IsPinImage tests an image's integer value against fixed ranges. No
 * state is kept, so each result depends only on the arguments and the services called. The class
 * is abstract, so the two internal instance methods that use AppContext.Services.Skins are
 * reachable only through a derived instance, while the static methods need none.
 */
using System;

namespace App
{
    public abstract class PinImages2
    {
        /// <summary>
        /// Resolves in two passes. The first switch covers the named PIN_ members, each in a plain
        /// and a _HIGHLIGHT form. Any value it does not match falls through to a second switch on
        /// the raw integer. Each case calls StringTable.GetString, and nothing is cached here.
        /// </summary>
        public static String GetPinImagePath(global::Zennorio.Client.Enums.ImageEnum image)
        {
            switch (image)
            {
                case Zennorio.Client.Enums.ImageEnum.PIN_L_TUNNEL_HIGHLIGHT:
                    return StringTable.GetString(1172511);
                case Zennorio.Client.Enums.ImageEnum.PIN_L_TUNNEL:
                    return StringTable.GetString(1172536);
                case Zennorio.Client.Enums.ImageEnum.PIN_L_SM_HIGHLIGHT:
                    return StringTable.GetString(1172555);
                case Zennorio.Client.Enums.ImageEnum.PIN_L_SM:
                    return StringTable.GetString(1172560);
                case Zennorio.Client.Enums.ImageEnum.PIN_L_MD_HIGHLIGHT:
                    return StringTable.GetString(1172591);
                case Zennorio.Client.Enums.ImageEnum.PIN_L_MD:
                    return StringTable.GetString(1172596);
                case Zennorio.Client.Enums.ImageEnum.PIN_L_LG_HIGHLIGHT:
                    return StringTable.GetString(1172611);
                case Zennorio.Client.Enums.ImageEnum.PIN_L_LG:
                    return StringTable.GetString(1172648);
                case Zennorio.Client.Enums.ImageEnum.PIN_S_TUNNEL_HIGHLIGHT:
                    return StringTable.GetString(1172647);
                case Zennorio.Client.Enums.ImageEnum.PIN_S_TUNNEL:
                    return StringTable.GetString(1172672);
                case Zennorio.Client.Enums.ImageEnum.PIN_S_SM_HIGHLIGHT:
                    return StringTable.GetString(1172691);
                case Zennorio.Client.Enums.ImageEnum.PIN_S_SM:
                    return StringTable.GetString(1172728);
                case Zennorio.Client.Enums.ImageEnum.PIN_S_MD_HIGHLIGHT:
                    return StringTable.GetString(1172727);
                case Zennorio.Client.Enums.ImageEnum.PIN_S_MD:
                    return StringTable.GetString(1172764);
                case Zennorio.Client.Enums.ImageEnum.PIN_S_LG_HIGHLIGHT:
                    return StringTable.GetString(1172779);
                case Zennorio.Client.Enums.ImageEnum.PIN_S_LG:
                    return StringTable.GetString(1172784);
                case Zennorio.Client.Enums.ImageEnum.PIN_F_TUNNEL_HIGHLIGHT:
                    return StringTable.GetString(1172815);
                case Zennorio.Client.Enums.ImageEnum.PIN_F_TUNNEL:
                    return StringTable.GetString(1172840);
                case Zennorio.Client.Enums.ImageEnum.PIN_F_SM_HIGHLIGHT:
                    return StringTable.GetString(1172859);
                case Zennorio.Client.Enums.ImageEnum.PIN_F_SM:
                    return StringTable.GetString(1172864);
                case Zennorio.Client.Enums.ImageEnum.PIN_F_MD_HIGHLIGHT:
                    return StringTable.GetString(1172895);
                case Zennorio.Client.Enums.ImageEnum.PIN_F_MD:
                    return StringTable.GetString(1172900);
                case Zennorio.Client.Enums.ImageEnum.PIN_F_LG_HIGHLIGHT:
                    return StringTable.GetString(1172915);
                case Zennorio.Client.Enums.ImageEnum.PIN_F_LG:
                    return StringTable.GetString(1172952);
                case Zennorio.Client.Enums.ImageEnum.PIN_U_HIGHLIGHT:
                    return StringTable.GetString(1172951);
                case Zennorio.Client.Enums.ImageEnum.PIN_U:
                    return StringTable.GetString(1172987);
            }

            // Values that reach this point are matched by number. 61 to 70 and 72 each have their
            // own entry, while 71 and any other number go to the default.
            switch ((Int32) image)
            {
                case 61:
                    return StringTable.GetString(1178155);
                case 62:
                    return StringTable.GetString(1172981);
                case 63:
                    return StringTable.GetString(1178119);
                case 64:
                    return StringTable.GetString(1178203);
                case 65:
                    return StringTable.GetString(1178149);
                case 66:
                    return StringTable.GetString(1178167);
                case 67:
                    return StringTable.GetString(1178251);
                case 68:
                    return StringTable.GetString(1178197);
                case 69:
                    return StringTable.GetString(1178215);
                case 70:
                    return StringTable.GetString(1178245);
                case 72:
                    return StringTable.GetString(1178263);
                // Because of this default, every value gets a string-table lookup, even one
                // outside the enum.
                default:
                    return StringTable.GetString(1178299);
            }
        }

        /// <summary>
        /// Treats an image as a pin when its integer value lies in 1 to 8, 61 to 72 or 384 to 409,
        /// all bounds inclusive. For example, 8 and 384 count as pins, while 9 and 383 do not.
        /// </summary>
        public static Boolean IsPinImage(global::Zennorio.Client.Enums.ImageEnum image)
        {
            Int32 value = (Int32) image;

            return (value >= 1 && value <= 8)
                || (value >= 61 && value <= 72)
                || (value >= 384 && value <= 409);
        }

        /// <summary>
        /// Picks a marker image through a fixed order of tests: owner, then dot or pin, then
        /// highlight, then tunnel, then score. Only the score that matches the owner is read:
        /// lScore for owner 1, sScore for 2 and fScore for 3. The other two scores are ignored.
        /// isCurrent matters only for dots, and isTunnel only for the pins of owners 1 to 3.
        /// </summary>
        public static global::Zennorio.Client.Enums.ImageEnum GetImageForState(Int32 ownerId, Int32 lScore, Int32 sScore, Int32 fScore, Boolean isTunnel, Boolean isHighlighted, Boolean isDot, Boolean isCurrent)
        {
            switch (ownerId)
            {
                case 1:
                    // For dots, highlight wins over current, so with both flags true the result is
                    // DOT_L_HIGHLIGHT. Score and tunnel are not looked at.
                    if (isDot)
                    {
                        if (isHighlighted)
                        {
                            return Zennorio.Client.Enums.ImageEnum.DOT_L_HIGHLIGHT;
                        }

                        if (isCurrent)
                        {
                            return Zennorio.Client.Enums.ImageEnum.DOT_L_CURRENT;
                        }

                        return Zennorio.Client.Enums.ImageEnum.DOT_L;
                    }

                    // A highlighted pin runs the same tunnel and score tests as the plain pin
                    // below, but returns the _HIGHLIGHT member.
                    if (isHighlighted)
                    {
                        if (isTunnel)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_L_TUNNEL_HIGHLIGHT;
                        }

                        // The thresholds are strict. An lScore of 1,000,001 gives the large pin,
                        // but exactly 1,000,000 and 100,001 give medium. 100,000 or less,
                        // including zero and negatives, gives small.
                        if (lScore > 1000000)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_L_LG_HIGHLIGHT;
                        }

                        if (lScore > 100000)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_L_MD_HIGHLIGHT;
                        }

                        return Zennorio.Client.Enums.ImageEnum.PIN_L_SM_HIGHLIGHT;
                    }

                    // Tunnel is tested before score, so a tunnel pin ignores lScore entirely.
                    if (isTunnel)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_L_TUNNEL;
                    }

                    if (lScore > 1000000)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_L_LG;
                    }

                    if (lScore > 100000)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_L_MD;
                    }

                    return Zennorio.Client.Enums.ImageEnum.PIN_L_SM;
                // Same decision tree as owner 1, reading sScore and returning the S images. Every
                // path in each case returns, so no case falls through to the next.
                case 2:
                    if (isDot)
                    {
                        if (isHighlighted)
                        {
                            return Zennorio.Client.Enums.ImageEnum.DOT_S_HIGHLIGHT;
                        }

                        if (isCurrent)
                        {
                            return Zennorio.Client.Enums.ImageEnum.DOT_S_CURRENT;
                        }

                        return Zennorio.Client.Enums.ImageEnum.DOT_S;
                    }

                    if (isHighlighted)
                    {
                        if (isTunnel)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_S_TUNNEL_HIGHLIGHT;
                        }

                        if (sScore > 1000000)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_S_LG_HIGHLIGHT;
                        }

                        if (sScore > 100000)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_S_MD_HIGHLIGHT;
                        }

                        return Zennorio.Client.Enums.ImageEnum.PIN_S_SM_HIGHLIGHT;
                    }

                    if (isTunnel)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_S_TUNNEL;
                    }

                    if (sScore > 1000000)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_S_LG;
                    }

                    if (sScore > 100000)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_S_MD;
                    }

                    return Zennorio.Client.Enums.ImageEnum.PIN_S_SM;
                // Owner 3 follows the same tree with fScore and the F images.
                case 3:
                    if (isDot)
                    {
                        if (isHighlighted)
                        {
                            return Zennorio.Client.Enums.ImageEnum.DOT_F_HIGHLIGHT;
                        }

                        if (isCurrent)
                        {
                            return Zennorio.Client.Enums.ImageEnum.DOT_F_CURRENT;
                        }

                        return Zennorio.Client.Enums.ImageEnum.DOT_F;
                    }

                    if (isHighlighted)
                    {
                        if (isTunnel)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_F_TUNNEL_HIGHLIGHT;
                        }

                        if (fScore > 1000000)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_F_LG_HIGHLIGHT;
                        }

                        if (fScore > 100000)
                        {
                            return Zennorio.Client.Enums.ImageEnum.PIN_F_MD_HIGHLIGHT;
                        }

                        return Zennorio.Client.Enums.ImageEnum.PIN_F_SM_HIGHLIGHT;
                    }

                    if (isTunnel)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_F_TUNNEL;
                    }

                    if (fScore > 1000000)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_F_LG;
                    }

                    if (fScore > 100000)
                    {
                        return Zennorio.Client.Enums.ImageEnum.PIN_F_MD;
                    }

                    return Zennorio.Client.Enums.ImageEnum.PIN_F_SM;
            }

            // Any ownerId other than 1, 2 or 3, including 0 and negatives, reaches this branch,
            // where all three scores and isTunnel are ignored.
            if (isDot)
            {
                if (isHighlighted)
                {
                    return Zennorio.Client.Enums.ImageEnum.DOT_U_HIGHLIGHT;
                }

                if (isCurrent)
                {
                    return Zennorio.Client.Enums.ImageEnum.DOT_U_CURRENT;
                }

                return Zennorio.Client.Enums.ImageEnum.DOT_U;
            }

            // An unowned pin has only two forms, highlighted or plain, with no size or tunnel
            // variant.
            if (isHighlighted)
            {
                return Zennorio.Client.Enums.ImageEnum.PIN_U_HIGHLIGHT;
            }

            return Zennorio.Client.Enums.ImageEnum.PIN_U;
        }

        /// <summary>
        /// Asks the skin service for the image named by fileName, passing a fixed string-table
        /// entry as the second argument. Its string result is returned unchanged.
        /// </summary>
        internal String GetHashedPath(String fileName)
        {
            return AppContext.Services.Skins.GetImage(fileName, StringTable.GetString(1178293));
        }

        /// <summary>
        /// Returns whatever byte array the skin service's cache lookup gives for fileName, with no
        /// check made here.
        /// </summary>
        internal Byte[] GetFileBytes(String fileName)
        {
            return AppContext.Services.Skins.LoadCachedBytes(fileName);
        }
    }
}
