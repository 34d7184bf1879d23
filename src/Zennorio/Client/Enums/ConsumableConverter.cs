/*
 * Translates between consumable ids, ConsumableEnum values and the text shown for them.
 * GetConsumableEnum casts and checks incoming ints, turning any id with no declared member into
 * Undefined, so later lookups always work on a declared value. Names and descriptions are read
 * from SettingsStore.Instance each time they are asked for, so the text is whatever the store
 * holds at that moment. The public GetName overloads pick the singular or the plural switch.
 * Members missing from those switches fall back to their enum identifier, and missing descriptions
 * fall back to an empty string.
 */
using System;
using App;

namespace Zennorio.Client.Enums

{
    public static class ConsumableConverter
    {
        /// <summary>
        /// A plain cast with no check, so an undeclared value still comes back as its underlying
        /// number.
        /// </summary>
        public static int GetConsumableId(ConsumableEnum consumable)
        {
            return (int)consumable;
        }

        /// <summary>
        /// A cast to an enum never fails in C#, so the cast alone can produce a value with no
        /// declared member. IsDefined catches that case, and the method returns Undefined instead
        /// of letting a bare number through.
        /// </summary>
        public static ConsumableEnum GetConsumableEnum(int consumableId)
        {
            ConsumableEnum consumable = (ConsumableEnum)consumableId;

            if (IsLegalConsumable(consumable))
            {
                return consumable;
            }

            return ConsumableEnum.Undefined;
        }

        /// <summary>
        /// Enum.GetName returns the member's identifier, or null when the value is not declared. A
        /// caller passing an unchecked cast can therefore get null back.
        /// </summary>
        public static string GetConsumableEnumName(ConsumableEnum val)
        {
            return Enum.GetName(typeof(ConsumableEnum), val);
        }

        /// <summary>
        /// Only exact declared values pass. A combination of members or any other number gives
        /// false.
        /// </summary>
        public static bool IsLegalConsumable(ConsumableEnum consumable)
        {
            return Enum.IsDefined(typeof(ConsumableEnum), consumable);
        }

        // --- Get Names ---

        private static string GetPluralName(ConsumableEnum consumable)
        {
            // Maps each listed consumable to its plural text in the settings store. Undefined and
            // any member not listed here reach the default branch.
            switch (consumable)
            {
                case ConsumableEnum.Absorber:
                    return SettingsStore.Instance.Setting11Value2;

                case ConsumableEnum.AmpFuse:
                    return SettingsStore.Instance.Setting14Value2;

                case ConsumableEnum.Crystallizer:
                    return SettingsStore.Instance.Setting44Value2;

                case ConsumableEnum.Extinguisher:
                    return SettingsStore.Instance.ConsumbaleTitlePluralExtinguisher;

                case ConsumableEnum.DPFCore:
                    return SettingsStore.Instance.Setting61Value2;

                case ConsumableEnum.EnergyRecharge:
                    return SettingsStore.Instance.Setting64Value2;

                case ConsumableEnum.Galvanizer:
                    return SettingsStore.Instance.Setting73Value2;

                case ConsumableEnum.Jammers:
                    return SettingsStore.Instance.ConsumbaleTitlePluralJammers;

                case ConsumableEnum.Nanomissile:
                    return SettingsStore.Instance.SettingText212;

                case ConsumableEnum.Price:
                    return SettingsStore.Instance.SettingText192;

                case ConsumableEnum.ShokPak:
                    return SettingsStore.Instance.ConsumableTitlePluralShokPak;

                case ConsumableEnum.StealthChroma:
                    return SettingsStore.Instance.SettingText342;

                case ConsumableEnum.SyncLockPacket:
                    return SettingsStore.Instance.SettingText352;

                case ConsumableEnum.Warhead:
                    return SettingsStore.Instance.ConsumableTitlePluralWarhead;

                case ConsumableEnum.Weakeners:
                    return SettingsStore.Instance.ConsumbaleTitlePluralWeakeners;

                case ConsumableEnum.Sync1DayAntiVirus:
                    return SettingsStore.Instance.SettingText222;

                case ConsumableEnum.Sync30DayAntiVirus:
                    return SettingsStore.Instance.SettingText372;

                // Falls back to the enum identifier so that an unlisted member still gets some
                // text. For an undeclared value, Enum.GetName gives null.
                default:
                    return Enum.GetName(typeof(ConsumableEnum), consumable);
            }
        }

        /// <summary>
        /// The singular counterpart of GetPluralName. It lists the same seventeen members and has
        /// the same default fallback.
        /// </summary>
        private static string GetName(ConsumableEnum consumable)
        {
            switch (consumable)
            {
                case ConsumableEnum.Absorber:
                    return SettingsStore.Instance.Code;

                case ConsumableEnum.AmpFuse:
                    return SettingsStore.Instance.Setting12Value2;

                case ConsumableEnum.Crystallizer:
                    return SettingsStore.Instance.Setting42Value2;

                case ConsumableEnum.Extinguisher:
                    return SettingsStore.Instance.ConsumbaleTitleExtinguisher;

                case ConsumableEnum.DPFCore:
                    return SettingsStore.Instance.Setting59Value2;

                case ConsumableEnum.EnergyRecharge:
                    return SettingsStore.Instance.Setting62Value2;

                case ConsumableEnum.Galvanizer:
                    return SettingsStore.Instance.Setting71Value2;

                case ConsumableEnum.Jammers:
                    return SettingsStore.Instance.ConsumbaleTitleJammers;

                case ConsumableEnum.Nanomissile:
                    return SettingsStore.Instance.SettingValue75;

                case ConsumableEnum.Price:
                    return SettingsStore.Instance.SettingText172;

                case ConsumableEnum.ShokPak:
                    return SettingsStore.Instance.ConsumableTitleShokPak;

                case ConsumableEnum.StealthChroma:
                    return SettingsStore.Instance.SettingText322;

                // For SyncLockPacket, Sync1DayAntiVirus and Sync30DayAntiVirus, both switches read
                // the same setting, so the singular and plural text are the same.
                case ConsumableEnum.SyncLockPacket:
                    return SettingsStore.Instance.SettingText352;

                case ConsumableEnum.Warhead:
                    return SettingsStore.Instance.ConsumableTitleWarhead;

                case ConsumableEnum.Weakeners:
                    return SettingsStore.Instance.ConsumbaleTitleWeakeners;

                case ConsumableEnum.Sync1DayAntiVirus:
                    return SettingsStore.Instance.SettingText222;

                case ConsumableEnum.Sync30DayAntiVirus:
                    return SettingsStore.Instance.SettingText372;

                default:
                    return Enum.GetName(typeof(ConsumableEnum), consumable);
            }
        }

        /// <summary>
        /// The raw id is checked first. An unknown id becomes Undefined, which reaches the default
        /// branch and returns Undefined's identifier instead of null.
        /// </summary>
        public static string GetName(int consumableId, bool isPlural = false)
        {
            ConsumableEnum itemKey = GetConsumableEnum(consumableId);

            return GetName(itemKey, isPlural);
        }

        /// <summary>
        /// isPlural defaults to false, so callers get the singular form unless they ask for the
        /// plural.
        /// </summary>
        public static string GetName(ConsumableEnum itemKey, bool isPlural = false)
        {
            if (isPlural)
            {
                return GetPluralName(itemKey);
            }

            // This call binds to the private one-argument GetName and does not recurse into this
            // method. C# overload resolution prefers the candidate that needs no default parameter
            // values.
            return GetName(itemKey);
        }

        // --- Get Descriptions ---

        public static string GetDescription(ConsumableEnum itemKey)
        {
            // Twelve members have a description. Extinguisher, Jammers, ShokPak, Warhead,
            // Weakeners, Undefined and any other value get an empty string, so callers should
            // treat empty as "no description".
            switch (itemKey)
            {
                case ConsumableEnum.AmpFuse:
                    return SettingsStore.Instance.Setting13Value2;

                case ConsumableEnum.EnergyRecharge:
                    return SettingsStore.Instance.Setting63Value2;
                
                case ConsumableEnum.Galvanizer:
                    return SettingsStore.Instance.Setting72Value2;
                
                case ConsumableEnum.Nanomissile:
                    return SettingsStore.Instance.SettingText202;
                
                case ConsumableEnum.Price:
                    return SettingsStore.Instance.SettingText182;

                case ConsumableEnum.Absorber:
                    return SettingsStore.Instance.Setting10Value2;
                
                case ConsumableEnum.Crystallizer:
                    return SettingsStore.Instance.Setting43Value2;
                
                case ConsumableEnum.DPFCore:
                    return SettingsStore.Instance.Setting60Value2;
                
                case ConsumableEnum.StealthChroma:
                    return SettingsStore.Instance.SettingText332;

                case ConsumableEnum.SyncLockPacket:
                    return SettingsStore.Instance.SettingText362;

                // Both anti-virus durations read the same description setting and show the same
                // text.
                case ConsumableEnum.Sync1DayAntiVirus:
                    return SettingsStore.Instance.SettingText232;

                case ConsumableEnum.Sync30DayAntiVirus:
                    return SettingsStore.Instance.SettingText232;

                default:
                    return string.Empty;
            }
        }
    }
}
