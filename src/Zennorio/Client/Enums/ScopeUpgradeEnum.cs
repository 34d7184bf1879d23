/*
 * Identifies individual scope upgrades by integer, with Undefined at -1, None at 0 and
 * NoFurtherUpgradeExists at 1. Every other member's value is its ScopeUpgradeFamilyEnum value
 * times ten plus a tier number, written in hexadecimal. For example, BotTank01 is 0x65, which is
 * 101: family BotTank 10 times ten plus tier 1.
 */
namespace Zennorio.Client.Enums
{
    public enum ScopeUpgradeEnum
    {
        Undefined = -1,
        None = 0,
        /// <summary>
        /// NoFurtherUpgradeExists sits at 1, below the lowest tiered value of 101, so it cannot
        /// collide with any family-times-ten-plus-tier value.
        /// </summary>
        NoFurtherUpgradeExists = 1,
        BotTank01 = 0x65,
        BotTank02 = 0x66,
        BotTank03 = 0x67,
        BotTank04 = 0x68,
        BotTank05 = 0x69,
        BotTank06 = 0x6a,
        BotTank07 = 0x6b,
        BotTank08 = 0x6c,
        BotTank09 = 0x6d,
        /// <summary>
        /// BotTank10 is 0x6E, which is 110, from 10 times ten plus tier 10. The tier reaches the
        /// tens digit here, so dividing by ten gives 11 rather than the family value 10.
        /// </summary>
        BotTank10 = 0x6e,
        BotRegenAccelerator1 = 0xc9,
        EnergyTank01 = 0x12d,
        EnergyTank02 = 0x12e,
        EnergyTank03 = 0x12f,
        EnergyTank04 = 0x130,
        EnergyTank05 = 0x131,
        EnergyRegenAccelerator1 = 0x191,
        /// <summary>
        /// Family values of 100 and up give four-digit codes; BotLauncher01 is 0x3E9, which is
        /// 1001, family 100 tier 1.
        /// </summary>
        BotLauncher01 = 0x3e9,
        BotLauncher02 = 0x3ea,
        BotLauncher03 = 0x3eb,
        BotLauncher04 = 0x3ec,
        BotLauncher05 = 0x3ed,
        MX_Rack01 = 0x44d,
        MX_Rack02 = 0x44e,
        MX_Rack03 = 0x44f,
        MX_Rack04 = 0x450,
        MX_Rack05 = 0x451,
        IonCannon01 = 0x4b1,
        IonCannon02 = 0x4b2,
        IonCannon03 = 0x4b3,
        IonCannon04 = 0x4b4,
        IonCannon05 = 0x4b5,
        SequenceReactor01 = 0x515,
        SequenceReactor02 = 0x516,
        SequenceReactor03 = 0x517,
        SequenceReactor04 = 0x518,
        SequenceReactor05 = 0x519,
        MagmaCoil01 = 0x579,
        MagmaCoil02 = 0x57a,
        MagmaCoil03 = 0x57b,
        MagmaCoil04 = 0x57c,
        Pinch01 = 0x5dd,
        Pinch02 = 0x5de,
        XNozzle01 = 0x7d1,
        XNozzle02 = 0x7d2,
        XNozzle03 = 0x7d3,
        XNozzle04 = 0x7d4,
        DistortionGenerator01 = 0x835,
        DistortionGenerator02 = 0x836,
        DistortionGenerator03 = 0x837,
        DistortionGenerator04 = 0x838,
        Agitator01 = 0x899,
        Agitator02 = 0x89a,
        Agitator03 = 0x89b,
        Agitator04 = 0x89c,
        Amplifier01 = 0xbb9,
        Amplifier02 = 0xbba,
        Amplifier03 = 0xbbb,
        Amplifier04 = 0xbbc,
        GalvicStryke01 = 0xc1d,
        GalvicStryke02 = 0xc1e,
        GalvicStryke03 = 0xc1f,
        GalvicStryke04 = 0xc20,
        HarmonicInverter01 = 0xc81,
        HarmonicInverter02 = 0xc82,
        HarmonicInverter03 = 0xc83,
        HarmonicInverter04 = 0xc84,
        QuanticEcho01 = 0xce5,
        QuanticEcho02 = 0xce6,
        QuanticEcho03 = 0xce7,
        QuanticEcho04 = 0xce8,
        /// <summary>
        /// DamageEnhancer01 is 0x1389, which is 5001, family 500 tier 1.
        /// </summary>
        DamageEnhancer01 = 0x1389,
        DamageEnhancer02 = 0x138a,
        DamageEnhancer03 = 0x138b,
        DamageEnhancer04 = 0x138c,
        DamageEnhancer05 = 0x138d,
        DamageEnhancer06 = 0x138e,
        ShieldEnhancer01 = 0x13ed,
        ShieldEnhancer02 = 0x13ee,
        ShieldEnhancer03 = 0x13ef,
        ShieldEnhancer04 = 0x13f0,
        ShieldEnhancer05 = 0x13f1,
        ShieldEnhancer06 = 0x13f2,
        ThreatRedcucer01 = 0x1451,
        ThreatRedcucer02 = 0x1452,
        ThreatRedcucer03 = 0x1453,
        ThreatRedcucer04 = 0x1454,
        ThreatRedcucer05 = 0x1455,
        ThreatRedcucer06 = 0x1456,
        SurvivabiltyEnhancer01 = 0x14b5,
        SurvivabiltyEnhancer02 = 0x14b6,
        SurvivabiltyEnhancer03 = 0x14b7,
        SurvivabiltyEnhancer04 = 0x14b8,
        RangeEnhancer01 = 0x1519,
        RangeEnhancer02 = 0x151a,
        RangeEnhancer03 = 0x151b,
        RangeEnhancer04 = 0x151c,
        RangeEnhancer05 = 0x151d,
        RangeEnhancer06 = 0x151e,
        AggressionEnhancer01 = 0x157d,
        AggressionEnhancer02 = 0x157e,
        AggressionEnhancer03 = 0x157f,
        AggressionEnhancer04 = 0x1580,
        /// <summary>
        /// MagmaCoil05 is 0x57D, which is 1405, family 140 tier 5. By value it lies between
        /// MagmaCoil04 and Pinch01 even though it is declared last, and values, not declaration
        /// order, decide comparisons and Enum.GetValues order.
        /// </summary>
        MagmaCoil05 = 0x57d
    }
}
