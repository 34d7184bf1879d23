/*
 * Maps a formation family and its icon status to an image, with one branch per family, nested
 * status checks inside it, and ImageEnum.None as the fallback. Status checks run Locked, then
 * Upgradable, then Disabled, and any other status yields the family's plain icon. Not every family
 * has an image for every status, so a status without one falls through to the plain icon.
 */
using Zennorio.Client.Enums;

namespace App
{
    public class FormationIcons2
    {
        /// <summary>
        /// The class holds no state, so the result depends only on the two arguments.
        /// </summary>
        internal static ImageEnum GetIcon(FormationFamilyEnum _eFormationFamily, FormationIconStatusEnum _eFormationIcon)
        {
            // The zero value of FormationFamilyEnum skips every branch and returns ImageEnum.None.
            if (_eFormationFamily != default(FormationFamilyEnum))
            {
                // Assault has only a disabled variant, so a Locked or Upgradable status gets the
                // plain zone icon.
                if (_eFormationFamily == FormationFamilyEnum.Assault)
                {
                    if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                        return ImageEnum.ICN_FORM_DIS_ZONE;

                    return ImageEnum.ICN_FORM_ZONE;
                }
                else
                {
                    // On these enum values, Equals compares the same way as the == used for
                    // Assault above.
                    if (_eFormationFamily.Equals(FormationFamilyEnum.Shockwave))
                    {
                        // Shockwave has no upgrade image, so Upgradable falls through to
                        // ICN_FORM_SHOCKWAVE.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_SHOCKWAVE;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_SHOCKWAVE;

                        return ImageEnum.ICN_FORM_SHOCKWAVE;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.PlasmaBeam))
                    {
                        // Plasma beam is one of the families with all three status images: locked,
                        // upgrade and disabled.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_PLASMA;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Upgradable))
                            return ImageEnum.ICN_FORM_UPGRADE_PLASMA;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_PLASMA;

                        return ImageEnum.ICN_FORM_PLASMA;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.Nanomissile))
                    {
                        // Like plasma beam, Nanomissile checks Locked, Upgradable and Disabled in
                        // that order.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_MISSILE;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Upgradable))
                            return ImageEnum.ICN_FORM_UPGRADE_MISSILE;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_MISSILE;

                        return ImageEnum.ICN_FORM_MISSILE;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.Deflection))
                    {
                        // Deflection has no upgrade image, so Upgradable returns ICN_FORM_DEFLECT.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_DEFLECT;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_DEFLECT;

                        return ImageEnum.ICN_FORM_DEFLECT;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.Seekers))
                    {
                        // Seekers also lack an upgrade image, so Upgradable returns
                        // ICN_FORM_SEEKERS.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_SEEKERS;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_SEEKERS;

                        return ImageEnum.ICN_FORM_SEEKERS;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.Absorber))
                    {
                        // Absorber has only locked and disabled images, so Upgradable returns
                        // ICN_FORM_ABSORB.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_ABSORB;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_ABSORB;

                        return ImageEnum.ICN_FORM_ABSORB;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.Lattice))
                    {
                        // Lattice checks all three statuses before falling back to
                        // ICN_FORM_LATTICE.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_LATTICE;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Upgradable))
                            return ImageEnum.ICN_FORM_UPGRADE_LATTICE;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_LATTICE;

                        return ImageEnum.ICN_FORM_LATTICE;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.Divert))
                    {
                        // Divert checks all three statuses before falling back to ICN_FORM_DIVERT.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_DIVERT;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Upgradable))
                            return ImageEnum.ICN_FORM_UPGRADE_DIVERT;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_DIVERT;

                        return ImageEnum.ICN_FORM_DIVERT;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.Boosters))
                    {
                        // Boosters map Locked, Upgradable and Disabled to their own images. The
                        // image names use the singular BOOSTER.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_BOOSTER;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Upgradable))
                            return ImageEnum.ICN_FORM_UPGRADE_BOOSTER;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_BOOSTER;

                        return ImageEnum.ICN_FORM_BOOSTER;
                    }
                    else if (_eFormationFamily.Equals(FormationFamilyEnum.Strengthen))
                    {
                        // Strengthen is the last family checked. Any family value that no branch
                        // matches drops out to ImageEnum.None.
                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Locked))
                            return ImageEnum.ICN_FORM_LOCKED_STRENGTHEN;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Upgradable))
                            return ImageEnum.ICN_FORM_UPGRADE_STRENGTHEN;

                        if (_eFormationIcon.Equals(FormationIconStatusEnum.Disabled))
                            return ImageEnum.ICN_FORM_DIS_STRENGTHEN;

                        return ImageEnum.ICN_FORM_STRENGTHEN;
                    }
                }
            }

            // Reached for the default family and for any family value without a branch above.
            return ImageEnum.None;
        }
    }
}
