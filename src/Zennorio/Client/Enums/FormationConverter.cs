/*
 * Converts formation family ids to FormationFamilyEnum and to display names. Int input goes
 * through GetFormationFamilyEnum, which turns undeclared ids into None, before the name switch
 * runs. Display names are read from SettingsStore.Instance when asked for. Families not listed in
 * the switch, None among them, are shown by their enum identifier.
 */
using System;
using App;

namespace Zennorio.Client.Enums

{
    public static class FormationConverter
    {

        public static int GetFormationId(FormationFamilyEnum formationFamily)
        {
            return (int)formationFamily;
        }

        /// <summary>
        /// An id with no declared member fails IsDefined after the cast and becomes None, so
        /// callers never get an undeclared family from this method.
        /// </summary>
        public static FormationFamilyEnum GetFormationFamilyEnum(int formationFamilyId)
        {
            FormationFamilyEnum formationFamily = (FormationFamilyEnum)formationFamilyId;

            if (IsLegalFormationFamily(formationFamily))
            {
                return formationFamily;
            }

            return FormationFamilyEnum.None;
        }

        public static bool IsLegalFormationFamily(FormationFamilyEnum formationFamily)
        {
            return Enum.IsDefined(typeof(FormationFamilyEnum), formationFamily);
        }

        /// <summary>
        /// Checks the id first and then looks up the text. An unknown id therefore gives None's
        /// identifier rather than null.
        /// </summary>
        public static string GetFormationFamilyName(int formationFamilyId)
        {
            FormationFamilyEnum fam = GetFormationFamilyEnum(formationFamilyId);
            return GetFormationFamilyName(fam);
        }

        /// <summary>
        /// Twelve families have display names backed by settings. Every other declared member gets
        /// its identifier from the default branch.
        /// </summary>
        public static string GetFormationFamilyName(FormationFamilyEnum fam)
        {
            switch (fam)
            {
                case FormationFamilyEnum.Assault:
                    return SettingsStore.Instance.FormationTypeDisplayNameAssault;

                case FormationFamilyEnum.Armor:
                    return SettingsStore.Instance.FormationTypeDisplayNameArmor;

                case FormationFamilyEnum.Battery:
                    return SettingsStore.Instance.FormationTypeDisplayNameBattery;

                case FormationFamilyEnum.Bombard:
                    return SettingsStore.Instance.FormationTypeDisplayNameBombard;

                case FormationFamilyEnum.Boosters:
                    return SettingsStore.Instance.FormationTypeDisplayNameBoosters;

                case FormationFamilyEnum.Deflection:
                    return SettingsStore.Instance.FormationTypeDisplayNameDeflector;

                case FormationFamilyEnum.Nanomissile:
                    return SettingsStore.Instance.FormationTypeDisplayNameNanomissile;

                case FormationFamilyEnum.Neutralize:
                    return SettingsStore.Instance.FormationTypeDisplayNameNeutralize;

                case FormationFamilyEnum.PlasmaBeam:
                    return SettingsStore.Instance.FormationTypeDisplayNamePlasmaBeam;

                case FormationFamilyEnum.Sear:
                    return SettingsStore.Instance.FormationTypeDisplayNameSear;

                case FormationFamilyEnum.Shockwave:
                    return SettingsStore.Instance.FormationTypeDisplayNameShockwave;

                case FormationFamilyEnum.Strengthen:
                    return SettingsStore.Instance.FormationTypeDisplayNameStrengthen;

                default:
                    // Enum.GetName returns null only for an undeclared value. Such a value gets
                    // here only when a caller passes an unchecked cast straight to this overload.
                    return Enum.GetName(typeof(FormationFamilyEnum), fam);
            }
        }
    }
}
