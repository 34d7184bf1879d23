/*
 * Picks the image key for a formation family's icon in a given status, for callers to pass on to
 * image lookup such as ImagePaths.GetImagePath. The single method is a pure lookup with no shared
 * state. The family chooses a branch, and the status chooses among that family's variants.
 * Anything it does not recognise gives ImageEnum.None.
 */
using Zennorio.Client.Enums;

namespace App
{
    internal static class FormationIcons
    {
        #region Public Methods

        /// <summary>
        /// Each family branch tests statuses in a fixed order, Locked, then Upgradable, then
        /// Disabled, and returns on the first match. Any status a branch does not test falls
        /// through to that family's plain icon, so (Seekers, Upgradable) returns ICN_FORM_SEEKERS
        /// because that branch has no Upgradable test.
        /// </summary>
        internal static ImageEnum GetFormationIcon(FormationFamilyEnum icon, FormationIconStatusEnum status)
        {
            // Zero is caught before the switch and yields None whatever the status.
            if (icon == 0)
                return ImageEnum.None;

            switch (icon)
            {
                // Assault maps to the ZONE images and has only a disabled variant, so Locked and
                // Upgradable both give ICN_FORM_ZONE.
                case FormationFamilyEnum.Assault:
                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_ZONE;

                    return ImageEnum.ICN_FORM_ZONE;

                // Shockwave has locked and disabled images but no upgrade image, so an Upgradable
                // status returns ICN_FORM_SHOCKWAVE.
                case FormationFamilyEnum.Shockwave:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_SHOCKWAVE;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_SHOCKWAVE;

                    return ImageEnum.ICN_FORM_SHOCKWAVE;

                // PlasmaBeam has locked, upgrade and disabled images, as do Nanomissile, Lattice,
                // Divert, Boosters and Strengthen, so each status the method checks gets its own
                // result in these branches.
                case FormationFamilyEnum.PlasmaBeam:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_PLASMA;

                    if (status.Equals(FormationIconStatusEnum.Upgradable))
                        return ImageEnum.ICN_FORM_UPGRADE_PLASMA;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_PLASMA;

                    return ImageEnum.ICN_FORM_PLASMA;

                case FormationFamilyEnum.Nanomissile:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_MISSILE;

                    if (status.Equals(FormationIconStatusEnum.Upgradable))
                        return ImageEnum.ICN_FORM_UPGRADE_MISSILE;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_MISSILE;

                    return ImageEnum.ICN_FORM_MISSILE;

                // Deflection, Seekers and Absorber follow the Shockwave pattern: with no upgrade
                // image, Upgradable falls back to the plain icon.
                case FormationFamilyEnum.Deflection:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_DEFLECT;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_DEFLECT;

                    return ImageEnum.ICN_FORM_DEFLECT;

                case FormationFamilyEnum.Seekers:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_SEEKERS;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_SEEKERS;

                    return ImageEnum.ICN_FORM_SEEKERS;

                case FormationFamilyEnum.Absorber:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_ABSORB;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_ABSORB;

                    return ImageEnum.ICN_FORM_ABSORB;

                case FormationFamilyEnum.Lattice:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_LATTICE;

                    if (status.Equals(FormationIconStatusEnum.Upgradable))
                        return ImageEnum.ICN_FORM_UPGRADE_LATTICE;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_LATTICE;

                    return ImageEnum.ICN_FORM_LATTICE;

                case FormationFamilyEnum.Divert:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_DIVERT;

                    if (status.Equals(FormationIconStatusEnum.Upgradable))
                        return ImageEnum.ICN_FORM_UPGRADE_DIVERT;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_DIVERT;

                    return ImageEnum.ICN_FORM_DIVERT;

                case FormationFamilyEnum.Boosters:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_BOOSTER;

                    if (status.Equals(FormationIconStatusEnum.Upgradable))
                        return ImageEnum.ICN_FORM_UPGRADE_BOOSTER;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_BOOSTER;

                    return ImageEnum.ICN_FORM_BOOSTER;

                case FormationFamilyEnum.Strengthen:
                    if (status.Equals(FormationIconStatusEnum.Locked))
                        return ImageEnum.ICN_FORM_LOCKED_STRENGTHEN;

                    if (status.Equals(FormationIconStatusEnum.Upgradable))
                        return ImageEnum.ICN_FORM_UPGRADE_STRENGTHEN;

                    if (status.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_STRENGTHEN;

                    return ImageEnum.ICN_FORM_STRENGTHEN;
            }

            // Reached for any nonzero family value without a case above, so callers get None
            // rather than an exception.
            return ImageEnum.None;
        }

        #endregion
    }
}
