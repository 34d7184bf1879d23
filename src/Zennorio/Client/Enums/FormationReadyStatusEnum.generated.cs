/*
 * Lists eleven readiness outcomes for a formation, numbered 0 to 10 without gaps. Ready is 0,
 * which is the default for an unset value.
 */
namespace Zennorio.Client.Enums
{
    public enum FormationReadyStatusEnum
    {
        Ready = 0,
        NeedItem = 1,
        NeedBots = 2,
        NeedBotsUseRefresh = 3,
        NeedEnergy = 4,
        NeedEnergyUseRecharge = 5,
        OutOfRange = 6,
        Upgradable = 7,
        Locked = 8,
        GpsTooOld = 9,
        NotApproachedForDisplay = 10,
    }
}
