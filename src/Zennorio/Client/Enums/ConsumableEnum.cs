/*
 * Every value is an explicit id, so declaration order does not matter: Undefined is -1, None is 0,
 * two small ids are 10 and 20, and the rest are grouped by hundreds digit, from the 1xx to the 4xx
 * range.
 */
namespace Zennorio.Client.Enums
{
    // Consumable Types
    public enum ConsumableEnum
    {
        Undefined = -1,
        None = 0,
        BotRefresh = 10,
        EnergyRecharge = 20,
        DPFCore = 103,
        Warhead = 104,
        Nanomissile = 106,
        ShokPak = 107,
        Absorber = 202,
        Crystallizer = 203,
        Extinguisher = 204,
        StealthChroma = 205,
        AmpFuse = 301,
        Galvanizer = 302,
        Jammers = 303,
        Weakeners = 304,
        SyncLockPacket = 401,
        Sync1DayAntiVirus = 402,
        Sync30DayAntiVirus = 403,
        Keycard = 404,
        Lockpick = 405,
        Price = 406,
    }
}
