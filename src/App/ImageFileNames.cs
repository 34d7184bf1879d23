/*
 * Turns the image enums into file names. GetFileName derives a name from the lower-cased enum
 * member name and picks one of two string-table suffixes, depending on whether the name starts
 * with a string-table prefix. ImagePaths then prepends a platform folder to that name.
 * IsResourcePrefixed runs a similar prefix test against another string-table entry, while
 * GetResourceFileName derives nothing and looks each resource key up in the string table.
 */
using System;
using Zennorio.Client.Enums;

namespace App
{
    internal static class ImageFileNames
    {
        /// <summary>
        /// Enum.GetName returns null for a value with no named member, so passing such a value
        /// makes the ToLower call throw a NullReferenceException.
        /// </summary>
        internal static string GetFileName(ImageEnum imageKey)
        {
            var imageFileName = Enum.GetName(typeof(ImageEnum), imageKey).ToLower();

            // IndexOf equal to zero acts as a starts-with test, so a prefix found later in the
            // name, or not found at all, takes the else branch.
            if (imageFileName.IndexOf(StringTable.GetString(18868)) == 0)
            {
                // Exactly the first four characters are dropped, so this branch depends on the
                // matched prefix being four characters long; any other length would leave part of
                // it behind or cut into the name.
                imageFileName = imageFileName.Substring(4) + StringTable.GetString(18865);
            }
            else
            {
                // Names without the prefix keep their whole lower-cased text and get a different
                // suffix from the branch above.
                imageFileName = imageFileName.ToLower() + StringTable.GetString(18891);
            }

            return imageFileName;
        }

        /// <summary>
        /// Uses the same lower-cased enum name and starts-with test as GetFileName, but against a
        /// separate string-table entry, and only reports the result.
        /// </summary>
        internal static bool IsResourcePrefixed(ImageEnum imageKey)
        {
            var imageFileName = Enum.GetName(typeof(ImageEnum), imageKey).ToLower();

            return (imageFileName.IndexOf(StringTable.GetString(18894)) == 0);
        }

        internal static string GetResourceFileName(ResourceImageEnum imageKey)
        {
            // Starts empty so that a key with no case below comes back as an empty string rather
            // than null.
            var imageFileName = string.Empty;

            // Legion, Swarm and Faceless each have a bottom image plus large, medium and small arc
            // images; after these come bar and column images, then one image per formation family
            // name.
            switch (imageKey)
            {
                case ResourceImageEnum.LegionBottom:
                    imageFileName = StringTable.GetString(18885);
                    break;
                case ResourceImageEnum.SwarmBottom:
                    imageFileName = StringTable.GetString(18915);
                    break;
                case ResourceImageEnum.FacelessBottom:
                    imageFileName = StringTable.GetString(19982);
                    break;
                case ResourceImageEnum.LegionLargeArc:
                    imageFileName = StringTable.GetString(20014);
                    break;
                case ResourceImageEnum.SwarmLargeArc:
                    imageFileName = StringTable.GetString(20046);
                    break;
                case ResourceImageEnum.FacelessLargeArc:
                    imageFileName = StringTable.GetString(20079);
                    break;
                case ResourceImageEnum.LegionMediumArc:
                    imageFileName = StringTable.GetString(20097);
                    break;
                case ResourceImageEnum.SwarmMediumArc:
                    imageFileName = StringTable.GetString(20129);
                    break;
                case ResourceImageEnum.FacelessMediumArc:
                    imageFileName = StringTable.GetString(20174);
                    break;
                case ResourceImageEnum.LegionSmallArc:
                    imageFileName = StringTable.GetString(20192);
                    break;
                case ResourceImageEnum.SwarmSmallArc:
                    imageFileName = StringTable.GetString(20224);
                    break;
                case ResourceImageEnum.FacelessSmallArc:
                    imageFileName = StringTable.GetString(20257);
                    break;
                case ResourceImageEnum.BarLine:
                    imageFileName = StringTable.GetString(20291);
                    break;
                case ResourceImageEnum.BarNode:
                    imageFileName = StringTable.GetString(20321);
                    break;
                case ResourceImageEnum.ColumnBg:
                    imageFileName = StringTable.GetString(20366);
                    break;

                case ResourceImageEnum.Assault:
                    imageFileName = StringTable.GetString(20372);
                    break;
                case ResourceImageEnum.Shockwave:
                    imageFileName = StringTable.GetString(20415);
                    break;
                case ResourceImageEnum.PlasmaBeam:
                    imageFileName = StringTable.GetString(20445);
                    break;
                case ResourceImageEnum.Nanomissile:
                    imageFileName = StringTable.GetString(20454);
                    break;
                case ResourceImageEnum.Deflection:
                    imageFileName = StringTable.GetString(19458);
                    break;
                case ResourceImageEnum.Seekers:
                    imageFileName = StringTable.GetString(19502);
                    break;
                case ResourceImageEnum.Absorber:
                    imageFileName = StringTable.GetString(19530);
                    break;
                case ResourceImageEnum.Lattice:
                    imageFileName = StringTable.GetString(19560);
                    break;
                case ResourceImageEnum.Divert:
                    imageFileName = StringTable.GetString(19572);
                    break;
                case ResourceImageEnum.Strengthen:
                    imageFileName = StringTable.GetString(19600);
                    break;
                case ResourceImageEnum.Boosters:
                    imageFileName = StringTable.GetString(19633);
                    break;
            }

            return imageFileName;
        }
    }
}
