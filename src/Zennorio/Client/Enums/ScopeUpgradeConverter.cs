/*
 * Converts scope upgrade values between their enum form, their integer ids and display text, and
 * groups single upgrades into families. Incoming integer ids are cast to the enum; for single
 * upgrades they are then checked against the declared members, so unknown ids become Undefined.
 * One large switch maps a per-upgrade id to its family id. That family drives the name and long
 * description lookups, while the short description is keyed on the single upgrade. Display text
 * comes either from properties of the SettingsStore.Instance singleton or from StringTable by
 * numeric key, and any family or upgrade without a case yields an empty string.
 */
namespace Zennorio.Client.Enums
{	
    using System;
    using App;

    /// <summary>
    /// Converter for ScopeUpgradeEnum
    /// </summary>
    public static class ScopeUpgradeConverter
    {
        /// <summary>
        /// Returns the underlying integer value of the member unchanged. GetScopeUpgradeEnum
        /// reverses it for every declared member, so an id written with this method reads back as
        /// the same upgrade.
        /// </summary>
        public static int GetScopeUpgradeId(ScopeUpgradeEnum scopeUpgrade)
        {
            return (int)scopeUpgrade;
        }

        /// <summary>
        /// Turns a stored or received integer id back into an upgrade. The cast accepts any int, so
        /// the IsDefined check is what keeps unknown ids out: an id that matches no member comes
        /// back as ScopeUpgradeEnum.Undefined rather than as a nameless enum value.
        /// </summary>
        public static ScopeUpgradeEnum GetScopeUpgradeEnum(int scopeUpgradeId)
        {
            // Casting an int to an enum in C# never throws, even when no member has that value, so
            // retVal may hold an undeclared value at this point.
            ScopeUpgradeEnum retVal = (ScopeUpgradeEnum)scopeUpgradeId;
            
            // Any value that is not a declared member is replaced here. Callers therefore only
            // receive a declared member, with Undefined standing for everything unrecognised.
            if (!IsLegalScopeUpgrade(retVal))
            {
                retVal = ScopeUpgradeEnum.Undefined;
            }

            return retVal;
        }

        /// <summary>
        /// Gives the member name as written in code, not text from SettingsStore or StringTable;
        /// use GetUpgradeFamilyName or the description methods for that.
        /// </summary>
        public static string GetScopeUpgradeEnumName(ScopeUpgradeEnum val)
        {
            // Enum.GetName returns null when the value matches no declared member, so a caller
            // passing an unchecked cast should expect null rather than an empty string.
            return Enum.GetName(typeof(ScopeUpgradeEnum), val);
        }
        
        /// <summary>
        /// The same plain cast as GetScopeUpgradeId, applied to the family enum. The result equals
        /// the id that GetScopeUpgradeFamilyIdByScopeUpgradeId returns for any member of that
        /// family.
        /// </summary>
        public static int GetScopeUpgradeFamilyId(ScopeUpgradeFamilyEnum scopeUpgradeFamily)
        {
            return (int)scopeUpgradeFamily;
        }
        
        /// <summary>
        /// Turns a family id, such as the result of GetScopeUpgradeFamilyIdByScopeUpgradeId, back
        /// into the family enum; GetUpgradeFamilyName(int) relies on it.
        /// </summary>
        public static ScopeUpgradeFamilyEnum GetScopeUpgradeFamilyEnum(int scopeUpgradeFamilyId)
        {
            ScopeUpgradeFamilyEnum retVal;
            try
            {
                // The cast keeps the id as it is, declared or not. An id with no matching family
                // later reaches the default branch of GetUpgradeFamilyName or
                // GetUpgradeDescription and yields an empty string.
                retVal = (ScopeUpgradeFamilyEnum)scopeUpgradeFamilyId;                
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1178573) + ex.Message);
                retVal = ScopeUpgradeFamilyEnum.Undefined;
            }
            
            return retVal;
        }
        
        /// <summary>
        /// True only for values equal to a declared ScopeUpgradeEnum member; GetScopeUpgradeEnum
        /// uses it to decide when to fall back. Undefined is itself a declared member, so it passes
        /// this check.
        /// </summary>
        public static bool IsLegalScopeUpgrade(ScopeUpgradeEnum scopeUpgrade)
        {
            // Enum.IsDefined compares the exact value, so a number that equals no single member
            // counts as not legal even if it could be built from several members.
            return Enum.IsDefined(typeof(ScopeUpgradeEnum), scopeUpgrade);
        }
        
        /// <summary>
        /// Overload for callers that hold only an integer family id: it converts through
        /// GetScopeUpgradeFamilyEnum and then uses the enum overload. For example, the id of
        /// ScopeUpgradeFamilyEnum.IonCannon leads to SettingsStore.Instance.SettingText0310, while
        /// an id that matches no family ends in the default branch and returns an empty string.
        /// </summary>
        public static string GetUpgradeFamilyName(int scopeUpgradeFamilyId)
        {
            return GetUpgradeFamilyName(GetScopeUpgradeFamilyEnum(scopeUpgradeFamilyId));
        }
        
        /// <summary>
        /// Maps a single upgrade id to the id of its family, working on plain integers so callers
        /// need not convert first. Several numbered members fold into one family; for example
        /// BotTank01 through BotTank10 all give the BotTank family id. Any id with no case,
        /// including that of ScopeUpgradeEnum.Undefined, gives the Undefined family id. A newly
        /// added ScopeUpgradeEnum member has to be listed here, or it is treated as Undefined.
        /// </summary>
        public static int GetScopeUpgradeFamilyIdByScopeUpgradeId(int scopeUpgradeId)
        {
            // The case labels are enum members cast to int, which are compile-time constants. If
            // two members of ScopeUpgradeEnum ever shared a value, this switch would fail to
            // compile with a duplicate case label.
            switch (scopeUpgradeId)
            {
                // Stacked labels with no statements between them share the return below them,
                // which is the only fall-through C# allows.
                case (int)ScopeUpgradeEnum.BotTank01:
                case (int)ScopeUpgradeEnum.BotTank02:
                case (int)ScopeUpgradeEnum.BotTank03:
                case (int)ScopeUpgradeEnum.BotTank04:
                case (int)ScopeUpgradeEnum.BotTank05:
                case (int)ScopeUpgradeEnum.BotTank06:
                case (int)ScopeUpgradeEnum.BotTank07:
                case (int)ScopeUpgradeEnum.BotTank08:
                case (int)ScopeUpgradeEnum.BotTank09:
                case (int)ScopeUpgradeEnum.BotTank10:
                    return (int)ScopeUpgradeFamilyEnum.BotTank;
                    
                // This family has a single member, BotRegenAccelerator1, so that id alone selects
                // it; EnergyRegenAccelerator below works the same way.
                case (int)ScopeUpgradeEnum.BotRegenAccelerator1:
                    return (int)ScopeUpgradeFamilyEnum.BotRegenAccelerator;

                case (int)ScopeUpgradeEnum.BotLauncher01:
                case (int)ScopeUpgradeEnum.BotLauncher02:
                case (int)ScopeUpgradeEnum.BotLauncher03:
                case (int)ScopeUpgradeEnum.BotLauncher04:
                case (int)ScopeUpgradeEnum.BotLauncher05:
                    return (int)ScopeUpgradeFamilyEnum.BotLauncher;

                case (int)ScopeUpgradeEnum.EnergyTank01:
                case (int)ScopeUpgradeEnum.EnergyTank02:
                case (int)ScopeUpgradeEnum.EnergyTank03:
                case (int)ScopeUpgradeEnum.EnergyTank04:
                case (int)ScopeUpgradeEnum.EnergyTank05:
                    return (int)ScopeUpgradeFamilyEnum.EnergyTank;
                    
                case (int)ScopeUpgradeEnum.EnergyRegenAccelerator1:
                    return (int)ScopeUpgradeFamilyEnum.EnergyRegenAccelerator;

                case (int)ScopeUpgradeEnum.MX_Rack01:
                case (int)ScopeUpgradeEnum.MX_Rack02:
                case (int)ScopeUpgradeEnum.MX_Rack03:
                case (int)ScopeUpgradeEnum.MX_Rack04:
                case (int)ScopeUpgradeEnum.MX_Rack05:
                    return (int)ScopeUpgradeFamilyEnum.MX_Rack;
                    
                case (int)ScopeUpgradeEnum.IonCannon01:
                case (int)ScopeUpgradeEnum.IonCannon02:
                case (int)ScopeUpgradeEnum.IonCannon03:
                case (int)ScopeUpgradeEnum.IonCannon04:
                case (int)ScopeUpgradeEnum.IonCannon05:
                    return (int)ScopeUpgradeFamilyEnum.IonCannon;
                    
                case (int)ScopeUpgradeEnum.SequenceReactor01:
                case (int)ScopeUpgradeEnum.SequenceReactor02:
                case (int)ScopeUpgradeEnum.SequenceReactor03:
                case (int)ScopeUpgradeEnum.SequenceReactor04:
                case (int)ScopeUpgradeEnum.SequenceReactor05:
                    return (int)ScopeUpgradeFamilyEnum.SequenceReactor;                

                case (int)ScopeUpgradeEnum.MagmaCoil01:
                case (int)ScopeUpgradeEnum.MagmaCoil02:
                case (int)ScopeUpgradeEnum.MagmaCoil03:
                case (int)ScopeUpgradeEnum.MagmaCoil04:
                case (int)ScopeUpgradeEnum.MagmaCoil05:
                    return (int)ScopeUpgradeFamilyEnum.MagmaCoil;
                    
                case (int)ScopeUpgradeEnum.Amplifier01:
                case (int)ScopeUpgradeEnum.Amplifier02:
                case (int)ScopeUpgradeEnum.Amplifier03:
                case (int)ScopeUpgradeEnum.Amplifier04:
                    return (int)ScopeUpgradeFamilyEnum.Amplifier;
                    
                case (int)ScopeUpgradeEnum.DistortionGenerator01:
                case (int)ScopeUpgradeEnum.DistortionGenerator02:
                case (int)ScopeUpgradeEnum.DistortionGenerator03:
                case (int)ScopeUpgradeEnum.DistortionGenerator04:
                    return (int)ScopeUpgradeFamilyEnum.DistortionGenerator;

                case (int)ScopeUpgradeEnum.Pinch01:
                case (int)ScopeUpgradeEnum.Pinch02:
                    return (int)ScopeUpgradeFamilyEnum.Pinch;
                    
                case (int)ScopeUpgradeEnum.GalvicStryke01:
                case (int)ScopeUpgradeEnum.GalvicStryke02:
                case (int)ScopeUpgradeEnum.GalvicStryke03:
                case (int)ScopeUpgradeEnum.GalvicStryke04:
                    return (int)ScopeUpgradeFamilyEnum.GalvicStryke;
                    
                case (int)ScopeUpgradeEnum.HarmonicInverter01:
                case (int)ScopeUpgradeEnum.HarmonicInverter02:
                case (int)ScopeUpgradeEnum.HarmonicInverter03:
                case (int)ScopeUpgradeEnum.HarmonicInverter04:
                    return (int)ScopeUpgradeFamilyEnum.HarmonicInverter;                

                case (int)ScopeUpgradeEnum.XNozzle01:
                case (int)ScopeUpgradeEnum.XNozzle02:
                case (int)ScopeUpgradeEnum.XNozzle03:
                case (int)ScopeUpgradeEnum.XNozzle04:
                    return (int)ScopeUpgradeFamilyEnum.XNozzle;
                    
                case (int)ScopeUpgradeEnum.QuanticEcho01:
                case (int)ScopeUpgradeEnum.QuanticEcho02:
                case (int)ScopeUpgradeEnum.QuanticEcho03:
                case (int)ScopeUpgradeEnum.QuanticEcho04:
                    return (int)ScopeUpgradeFamilyEnum.QuanticEcho;
                    
                // The damage, shield and range enhancer groups and the ThreatRedcucer group have
                // six members each. BotTank has ten and Pinch two, and most other groups stop at
                // four or five.
                case (int)ScopeUpgradeEnum.DamageEnhancer01:
                case (int)ScopeUpgradeEnum.DamageEnhancer02:
                case (int)ScopeUpgradeEnum.DamageEnhancer03:
                case (int)ScopeUpgradeEnum.DamageEnhancer04:
                case (int)ScopeUpgradeEnum.DamageEnhancer05:
                case (int)ScopeUpgradeEnum.DamageEnhancer06:
                    return (int)ScopeUpgradeFamilyEnum.DamageEnhancer;

                case (int)ScopeUpgradeEnum.ShieldEnhancer01:
                case (int)ScopeUpgradeEnum.ShieldEnhancer02:
                case (int)ScopeUpgradeEnum.ShieldEnhancer03:
                case (int)ScopeUpgradeEnum.ShieldEnhancer04:
                case (int)ScopeUpgradeEnum.ShieldEnhancer05:
                case (int)ScopeUpgradeEnum.ShieldEnhancer06:
                    return (int)ScopeUpgradeFamilyEnum.ShieldEnhancer;
                    
                case (int)ScopeUpgradeEnum.Agitator01:
                case (int)ScopeUpgradeEnum.Agitator02:
                case (int)ScopeUpgradeEnum.Agitator03:
                case (int)ScopeUpgradeEnum.Agitator04:
                    return (int)ScopeUpgradeFamilyEnum.Agitator;

                case (int)ScopeUpgradeEnum.RangeEnhancer01:
                case (int)ScopeUpgradeEnum.RangeEnhancer02:
                case (int)ScopeUpgradeEnum.RangeEnhancer03:
                case (int)ScopeUpgradeEnum.RangeEnhancer04:
                case (int)ScopeUpgradeEnum.RangeEnhancer05:
                case (int)ScopeUpgradeEnum.RangeEnhancer06:
                    return (int)ScopeUpgradeFamilyEnum.RangeEnhancer;
                    
                case (int)ScopeUpgradeEnum.AggressionEnhancer01:
                case (int)ScopeUpgradeEnum.AggressionEnhancer02:
                case (int)ScopeUpgradeEnum.AggressionEnhancer03:
                case (int)ScopeUpgradeEnum.AggressionEnhancer04:
                    return (int)ScopeUpgradeFamilyEnum.AggressionEnhancer;
                    
                case (int)ScopeUpgradeEnum.SurvivabiltyEnhancer01:
                case (int)ScopeUpgradeEnum.SurvivabiltyEnhancer02:
                case (int)ScopeUpgradeEnum.SurvivabiltyEnhancer03:
                case (int)ScopeUpgradeEnum.SurvivabiltyEnhancer04:
                    return (int)ScopeUpgradeFamilyEnum.SurvivabiltyEnhancer;
                    
                case (int)ScopeUpgradeEnum.ThreatRedcucer01:
                case (int)ScopeUpgradeEnum.ThreatRedcucer02:
                case (int)ScopeUpgradeEnum.ThreatRedcucer03:
                case (int)ScopeUpgradeEnum.ThreatRedcucer04:
                case (int)ScopeUpgradeEnum.ThreatRedcucer05:
                case (int)ScopeUpgradeEnum.ThreatRedcucer06:
                    return (int)ScopeUpgradeFamilyEnum.ThreatRedcucer;

                // Reached by the id of ScopeUpgradeEnum.Undefined and by any id that matches no
                // listed member, whether it is an undeclared number or a declared member that has
                // no case above.
                default:
                    return (int)ScopeUpgradeFamilyEnum.Undefined;
            }
        }
        
        /// <summary>
        /// Returns the display name of a family. Names come from two sources: some from properties
        /// of the SettingsStore.Instance singleton and others from StringTable by numeric key, so
        /// changing a name means first finding which source its case reads. Every family that
        /// GetScopeUpgradeFamilyIdByScopeUpgradeId can return, other than Undefined, has a case
        /// here.
        /// </summary>
        public static string GetUpgradeFamilyName(ScopeUpgradeFamilyEnum family)
        {
            switch (family)
            {
                // Each case reads SettingsStore.Instance when the method runs, so the result
                // reflects whatever the store holds at that moment; nothing is cached in this
                // class.
                case ScopeUpgradeFamilyEnum.BotTank:
                    return SettingsStore.Instance.Value12;

                case ScopeUpgradeFamilyEnum.BotRegenAccelerator:
                    return SettingsStore.Instance.Setting28Value2;

                case ScopeUpgradeFamilyEnum.EnergyTank:
                    return SettingsStore.Instance.Value14;

                case ScopeUpgradeFamilyEnum.EnergyRegenAccelerator:
                    return SettingsStore.Instance.SettingText712;

                case ScopeUpgradeFamilyEnum.BotLauncher:
                    return SettingsStore.Instance.Setting21Value2;
                    
                case ScopeUpgradeFamilyEnum.MX_Rack:
                    return SettingsStore.Instance.SettingText102;
                    
                case ScopeUpgradeFamilyEnum.IonCannon:
                    return SettingsStore.Instance.SettingText0310;
                    
                // SequenceReactor is the first case whose name comes from StringTable by an inline
                // numeric key instead of from a SettingsStore property. The cases after it mix
                // both sources.
                case ScopeUpgradeFamilyEnum.SequenceReactor:
                    return StringTable.GetString(1178577);
                    
                case ScopeUpgradeFamilyEnum.MagmaCoil:
                    return StringTable.GetString(1178592);
                    
                case ScopeUpgradeFamilyEnum.Pinch:
                    return StringTable.GetString(1178621);
                    
                case ScopeUpgradeFamilyEnum.XNozzle:
                    return StringTable.GetString(1178611);
                    
                case ScopeUpgradeFamilyEnum.Amplifier:
                    return SettingsStore.Instance.Setting15Value2;

                case ScopeUpgradeFamilyEnum.DistortionGenerator:
                    return SettingsStore.Instance.Setting53Value2;
                    
                case ScopeUpgradeFamilyEnum.Agitator:
                    return StringTable.GetString(1177611);
                    
                case ScopeUpgradeFamilyEnum.GalvicStryke:
                    return SettingsStore.Instance.Setting74Value2;
                    
                case ScopeUpgradeFamilyEnum.HarmonicInverter:
                    return StringTable.GetString(1177602);
                    
                case ScopeUpgradeFamilyEnum.QuanticEcho:
                    return StringTable.GetString(1177620);
                    
                case ScopeUpgradeFamilyEnum.DamageEnhancer:
                    return SettingsStore.Instance.Setting45Value2;
                    
                case ScopeUpgradeFamilyEnum.ShieldEnhancer:
                    return SettingsStore.Instance.SettingText242;
                    
                case ScopeUpgradeFamilyEnum.ThreatRedcucer:
                    return StringTable.GetString(1177635);
                    
                case ScopeUpgradeFamilyEnum.SurvivabiltyEnhancer:
                    return StringTable.GetString(1177651);
                    
                case ScopeUpgradeFamilyEnum.RangeEnhancer:
                    return StringTable.GetString(1177689);
                    
                case ScopeUpgradeFamilyEnum.AggressionEnhancer:
                    return StringTable.GetString(1177686);

                // Reached by Undefined and by any value without a case. The result is an empty
                // string, not null.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns a longer description for a family, read only from SettingsStore properties. Just
        /// eleven families have a case. The rest fall to the default and return an empty string, so
        /// callers should treat an empty result as no description. These are
        /// EnergyRegenAccelerator, SequenceReactor, MagmaCoil, Pinch, XNozzle, HarmonicInverter,
        /// QuanticEcho, Agitator, RangeEnhancer, AggressionEnhancer, SurvivabiltyEnhancer and
        /// ThreatRedcucer.
        /// </summary>
        public static string GetUpgradeDescription(ScopeUpgradeFamilyEnum family)
        {
            switch (family)
            {
                case ScopeUpgradeFamilyEnum.BotTank:
                    return SettingsStore.Instance.Setting31Value2;

                case ScopeUpgradeFamilyEnum.BotRegenAccelerator:
                    return SettingsStore.Instance.Setting29Value2;

                case ScopeUpgradeFamilyEnum.EnergyTank:
                    return SettingsStore.Instance.Setting65Value2;

                case ScopeUpgradeFamilyEnum.BotLauncher:
                    return SettingsStore.Instance.Setting22Value2;
                    
                case ScopeUpgradeFamilyEnum.MX_Rack:
                    return SettingsStore.Instance.SettingText112;
                    
                case ScopeUpgradeFamilyEnum.IonCannon:
                    return SettingsStore.Instance.SettingText0410;
                    
                case ScopeUpgradeFamilyEnum.Amplifier:
                    return SettingsStore.Instance.Setting16Value2;

                case ScopeUpgradeFamilyEnum.DistortionGenerator:
                    return SettingsStore.Instance.Setting54Value2;
                    
                case ScopeUpgradeFamilyEnum.GalvicStryke:
                    return SettingsStore.Instance.Setting75Value2;
                    
                case ScopeUpgradeFamilyEnum.DamageEnhancer:
                    return SettingsStore.Instance.Setting46Value2;
                    
                case ScopeUpgradeFamilyEnum.ShieldEnhancer:
                    return SettingsStore.Instance.SettingText252;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns short per-level text for a single upgrade, so it takes ScopeUpgradeEnum rather
        /// than the family. Passing a value from GetScopeUpgradeEnum instead of a raw cast means
        /// unknown ids arrive as Undefined, which has its own text here.
        /// </summary>
        public static string GetUpgradeShortDescription(ScopeUpgradeEnum upgrade)
        {
            switch (upgrade)
            {
                // Undefined gets its own SettingsStore text instead of the empty string, so an
                // unrecognised id that was first normalised by GetScopeUpgradeEnum still maps to
                // that text.
                case ScopeUpgradeEnum.Undefined:
                    return SettingsStore.Instance.SettingValue00;

                // Every numbered member of the BotTank, BotLauncher, EnergyTank, MX_Rack,
                // IonCannon, DistortionGenerator, Amplifier, GalvicStryke, DamageEnhancer and
                // ShieldEnhancer families has its own case, as does BotRegenAccelerator1. Each
                // case reads a different SettingsStore property, so the text can differ per level
                // within a family.
                case ScopeUpgradeEnum.BotTank01:
                    return SettingsStore.Instance.Setting32Value2;
                    
                case ScopeUpgradeEnum.BotTank02:
                    return SettingsStore.Instance.Setting33Value2;
                    
                case ScopeUpgradeEnum.BotTank03:
                    return SettingsStore.Instance.Setting34Value2;
                    
                case ScopeUpgradeEnum.BotTank04:
                    return SettingsStore.Instance.Setting35Value2;
                    
                case ScopeUpgradeEnum.BotTank05:
                    return SettingsStore.Instance.Setting36Value2;
                    
                case ScopeUpgradeEnum.BotTank06:
                    return SettingsStore.Instance.Setting37Value2;
                    
                case ScopeUpgradeEnum.BotTank07:
                    return SettingsStore.Instance.Setting38Value2;
                    
                case ScopeUpgradeEnum.BotTank08:
                    return SettingsStore.Instance.Setting39Value2;
                    
                case ScopeUpgradeEnum.BotTank09:
                    return SettingsStore.Instance.Setting40Value2;
                    
                case ScopeUpgradeEnum.BotTank10:
                    return SettingsStore.Instance.Setting41Value2;
                    
                case ScopeUpgradeEnum.BotRegenAccelerator1:
                    return SettingsStore.Instance.Setting30Value2;
                    
                case ScopeUpgradeEnum.BotLauncher01:
                    return SettingsStore.Instance.Setting23Value2;
                    
                case ScopeUpgradeEnum.BotLauncher02:
                    return SettingsStore.Instance.Setting24Value2;
                    
                case ScopeUpgradeEnum.BotLauncher03:
                    return SettingsStore.Instance.Setting25Value2;
                    
                case ScopeUpgradeEnum.BotLauncher04:
                    return SettingsStore.Instance.Setting26Value2;
                    
                case ScopeUpgradeEnum.BotLauncher05:
                    return SettingsStore.Instance.Setting27Value2;
                    
                case ScopeUpgradeEnum.EnergyTank01:
                    return SettingsStore.Instance.Setting66Value2;
                    
                case ScopeUpgradeEnum.EnergyTank02:
                    return SettingsStore.Instance.Setting67Value2;

                case ScopeUpgradeEnum.EnergyTank03:
                    return SettingsStore.Instance.Setting68Value2;

                case ScopeUpgradeEnum.EnergyTank04:
                    return SettingsStore.Instance.Setting69Value2;
                    
                case ScopeUpgradeEnum.EnergyTank05:
                    return SettingsStore.Instance.Setting70Value2;
                    
                case ScopeUpgradeEnum.MX_Rack01:
                    return SettingsStore.Instance.SettingText122;
                    
                case ScopeUpgradeEnum.MX_Rack02:
                    return SettingsStore.Instance.SettingText132;
                    
                case ScopeUpgradeEnum.MX_Rack03:
                    return SettingsStore.Instance.SettingText142;
                    
                case ScopeUpgradeEnum.MX_Rack04:
                    return SettingsStore.Instance.SettingText152;
                    
                case ScopeUpgradeEnum.MX_Rack05:
                    return SettingsStore.Instance.SettingText162;
                    
                case ScopeUpgradeEnum.IonCannon01:
                    return SettingsStore.Instance.SettingText0510;
                    
                case ScopeUpgradeEnum.IonCannon02:
                    return SettingsStore.Instance.SettingText0610;
                    
                case ScopeUpgradeEnum.IonCannon03:
                    return SettingsStore.Instance.SettingText0710;
                    
                case ScopeUpgradeEnum.IonCannon04:
                    return SettingsStore.Instance.SettingText082;
                    
                case ScopeUpgradeEnum.IonCannon05:
                    return SettingsStore.Instance.SettingText092;
                    
                case ScopeUpgradeEnum.DistortionGenerator01:
                    return SettingsStore.Instance.Setting55Value2;
                    
                case ScopeUpgradeEnum.DistortionGenerator02:
                    return SettingsStore.Instance.Setting56Value2;
                    
                case ScopeUpgradeEnum.DistortionGenerator03:
                    return SettingsStore.Instance.Setting57Value2;
                    
                case ScopeUpgradeEnum.DistortionGenerator04:
                    return SettingsStore.Instance.Setting58Value2;
                    
                case ScopeUpgradeEnum.Amplifier01:
                    return SettingsStore.Instance.Setting17Value2;
                    
                case ScopeUpgradeEnum.Amplifier02:
                    return SettingsStore.Instance.Setting18Value2;
                    
                case ScopeUpgradeEnum.Amplifier03:
                    return SettingsStore.Instance.Setting19Value2;
                    
                case ScopeUpgradeEnum.Amplifier04:
                    return SettingsStore.Instance.Setting20Value2;
                    
                case ScopeUpgradeEnum.GalvicStryke01:
                    return SettingsStore.Instance.Setting76Value2;
                    
                case ScopeUpgradeEnum.GalvicStryke02:
                    return SettingsStore.Instance.Setting77Value2;
                    
                case ScopeUpgradeEnum.GalvicStryke03:
                    return SettingsStore.Instance.Setting78Value2;
                    
                case ScopeUpgradeEnum.GalvicStryke04:
                    return SettingsStore.Instance.SettingText0210;
                    
                case ScopeUpgradeEnum.DamageEnhancer01:
                    return SettingsStore.Instance.Setting47Value2;
                    
                case ScopeUpgradeEnum.DamageEnhancer02:
                    return SettingsStore.Instance.Setting48Value2;
                    
                case ScopeUpgradeEnum.DamageEnhancer03:
                    return SettingsStore.Instance.Setting49Value2;
                    
                case ScopeUpgradeEnum.DamageEnhancer04:
                    return SettingsStore.Instance.Setting50Value2;
                    
                case ScopeUpgradeEnum.DamageEnhancer05:
                    return SettingsStore.Instance.Setting51Value2;
                    
                case ScopeUpgradeEnum.DamageEnhancer06:
                    return SettingsStore.Instance.Setting52Value2;
                    
                case ScopeUpgradeEnum.ShieldEnhancer01:
                    return SettingsStore.Instance.SettingText262;
                    
                case ScopeUpgradeEnum.ShieldEnhancer02:
                    return SettingsStore.Instance.SettingText272;
                    
                case ScopeUpgradeEnum.ShieldEnhancer03:
                    return SettingsStore.Instance.SettingText282;
                    
                case ScopeUpgradeEnum.ShieldEnhancer04:
                    return SettingsStore.Instance.SettingText292;
                    
                case ScopeUpgradeEnum.ShieldEnhancer05:
                    return SettingsStore.Instance.SettingText302;
                    
                case ScopeUpgradeEnum.ShieldEnhancer06:
                    return SettingsStore.Instance.SettingText312;

                // Members of the remaining families land here and return an empty string, as does
                // any undeclared value. These include EnergyRegenAccelerator1, SequenceReactor01
                // to 05, MagmaCoil01 to 05, and the Range, Aggression and Survivabilty enhancer
                // groups.
                default:
                    return string.Empty;
            }
        }

    }
}
