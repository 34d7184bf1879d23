/*
 * Turns a base marker's properties into an image. GetImageNumberForServer picks an ImageEnum from
 * a faction number plus HQ and highlight flags. GetImageResourceName maps that enum to a resource
 * name, and GetImage passes the name to the skins service to get cached bytes. The two static
 * steps hold no state and can be called on their own; only GetImage needs an instance and the
 * application services. For example, faction 2 with hq true and no highlight yields HQ_S, whose
 * name is "ICON_HQ_S".
 */
using System;
using Zennorio.Client.Enums;

namespace App
{
    public abstract class IMarkerIconProvider
    {
        /// <summary>
        /// Faction selects the icon family: 0 gives the _U values, 1 _L, 2 _S and 3 _F. Within each
        /// family, hq chooses HQ over BASE and hasHighlight chooses the _HIGHLIGHT variant, so each
        /// known faction has four possible results.
        /// </summary>
        public static ImageEnum GetImageNumberForServer(bool hq, int faction, bool hasHighlight)
        {
            switch (faction)
            {
                // Every branch returns from inside its block, so no case falls through into the
                // next faction's case.
                case 0:
                    {
                        if (hq)
                        {
                            if (hasHighlight)
                            {
                                return ImageEnum.HQ_U_HIGHLIGHT;
                            }
                            else
                            {
                                return ImageEnum.HQ_U;
                            }
                        }
                        else
                        {
                            if (hasHighlight)
                            {
                                return ImageEnum.BASE_U_HIGHLIGHT;
                            }
                            else
                            {
                                return ImageEnum.BASE_U;
                            }
                        }
                    }

                case 1:
                    {
                        if (hq)
                        {
                            if (hasHighlight)
                            {
                                return ImageEnum.HQ_L_HIGHLIGHT;
                            }
                            else
                            {
                                return ImageEnum.HQ_L;
                            }
                        }
                        else
                        {
                            if (hasHighlight)
                            {
                                return ImageEnum.BASE_L_HIGHLIGHT;
                            }
                            else
                            {
                                return ImageEnum.BASE_L;
                            }
                        }

                    }
                case 2:
                    {
                        if (hq)
                        {
                            if (hasHighlight)
                            {
                                return ImageEnum.HQ_S_HIGHLIGHT;
                            }
                            else
                            {
                                return ImageEnum.HQ_S;
                            }
                        }
                        else
                        {
                            if (hasHighlight)
                            {
                                return ImageEnum.BASE_S_HIGHLIGHT;
                            }
                            else
                            {
                                return ImageEnum.BASE_S;
                            }
                        }

                    }
                case 3:
                    {
                        if (hq)
                        {
                            if (hasHighlight)
                            {
                                return ImageEnum.HQ_F_HIGHLIGHT;
                            }
                            else
                            {
                                return ImageEnum.HQ_F;
                            }
                        }
                        else
                        {
                            if (hasHighlight)
                            {
                                return ImageEnum.BASE_F_HIGHLIGHT;
                            }
                            else
                            {
                                return ImageEnum.BASE_F;
                            }
                        }

                    }
                // Any faction outside 0 to 3, negative numbers included, gives the plain BASE_U
                // icon whatever hq and hasHighlight say.
                default:
                    {
                        return ImageEnum.BASE_U;
                    }
            }
        }

        /// <summary>
        /// Each of the sixteen listed enum values maps to its own name. These names are the keys
        /// GetImage passes to the skins cache, so a renamed resource must be changed here as well.
        /// </summary>
        public static string GetImageResourceName(ImageEnum imageEnum)
        {
            string strTex;

            switch (imageEnum)
            {
                //HQ
                case ImageEnum.HQ_F: strTex = "ICON_HQ_N"; break;
                case ImageEnum.HQ_L: strTex = "ICON_HQ_L"; break;
                case ImageEnum.HQ_S: strTex = "ICON_HQ_S"; break;
                case ImageEnum.HQ_U: strTex = "ICON_HQ_U"; break;
                case ImageEnum.HQ_F_HIGHLIGHT: strTex = "ICON_HQ_N_HIGHLIGHT"; break;
                case ImageEnum.HQ_L_HIGHLIGHT: strTex = "ICON_HQ_L_HIGHLIGHT"; break;
                case ImageEnum.HQ_S_HIGHLIGHT: strTex = "ICON_HQ_S_HIGHLIGHT"; break;
                case ImageEnum.HQ_U_HIGHLIGHT: strTex = "ICON_HQ_U_HIGHLIGHT"; break;

                //BASE
                case ImageEnum.BASE_F: strTex = "ICON_BASE_N"; break;
                case ImageEnum.BASE_F_HIGHLIGHT: strTex = "ICON_BASE_N_HIGHLIGHT"; break;
                case ImageEnum.BASE_L: strTex = "ICON_BASE_L"; break;
                case ImageEnum.BASE_L_HIGHLIGHT: strTex = "ICON_BASE_L_HIGHLIGHT"; break;
                case ImageEnum.BASE_S: strTex = "ICON_BASE_S"; break;
                case ImageEnum.BASE_S_HIGHLIGHT: strTex = "ICON_BASE_S_HIGHLIGHT"; break;
                case ImageEnum.BASE_U: strTex = "ICON_BASE_U"; break;
                case ImageEnum.BASE_U_HIGHLIGHT: strTex = "ICON_BASE_U_HIGHLIGHT"; break;
                // A value not matched above resolves to "ICON_BASE_N_HIGHLIGHT", so the method
                // never returns null.
                default: strTex = "ICON_BASE_N_HIGHLIGHT"; break;

            }

            return strTex;
        }

        /// <summary>
        /// This is an instance method on an abstract class, so it needs an object of a derived
        /// type. The bytes come from LoadCachedBytes keyed by the resource name, and the result for
        /// an unknown name depends on that service.
        /// </summary>
        internal byte[] GetImage(ImageEnum imageEnum)
        {
            string textureName = GetImageResourceName(imageEnum);

            return AppContext.Services.Skins.LoadCachedBytes(textureName);
        }
    }
}
