/*
 * Walkthrough groups numbered None 0 and GlobalDisable 1, then implicitly up to NewPlayerChat 8.
 */
namespace Zennorio.Client.Enums
{
    public enum WalkthroughFamilyEnum
    {
        None = 0,
        GlobalDisable = 1,
        GameIntro,
        GameTips,
        CreateBase,
        PurchaseRefresh,
		UseRefresh,
        Missions,
        NewPlayerChat
    }
}
