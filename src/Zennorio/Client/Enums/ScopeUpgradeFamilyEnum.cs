/*
 * Groups scope upgrades into families whose values are spaced by ten, apart from -1 and 0. Each
 * ScopeUpgradeEnum member equals its family value times ten plus a tier, as with IonCannon 120 and
 * IonCannon03 at 0x4B3, which is 1203.
 */
namespace Zennorio.Client.Enums
{
    public enum ScopeUpgradeFamilyEnum
    {
        Undefined = -1,
        None = 0,
        BotTank = 10,
        BotRegenAccelerator = 20,
        EnergyTank = 30,
        EnergyRegenAccelerator = 40,
        BotLauncher = 100,
        MX_Rack = 110,
        IonCannon = 120,
        SequenceReactor = 130,
        MagmaCoil = 140,
        Pinch = 150,
        XNozzle = 200,
        DistortionGenerator = 210,
        Agitator = 220,
        Amplifier = 300,
        GalvicStryke = 310,
        HarmonicInverter = 320,
        QuanticEcho = 330,
        DamageEnhancer = 500,
        ShieldEnhancer = 510,
        ThreatRedcucer = 520,
        SurvivabiltyEnhancer = 530,
        RangeEnhancer = 540,
        AggressionEnhancer = 550
    }
}
