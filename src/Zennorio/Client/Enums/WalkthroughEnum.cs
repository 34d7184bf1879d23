/*
 * Walkthrough steps numbered from None 0 and CreateBaseToggleMap 1 onward in declaration order.
 */
namespace Zennorio.Client.Enums
{
    public enum WalkthroughEnum
    {
        None = 0,
        CreateBaseToggleMap = 1,
        CreateBaseTapCreate,
        CreateBaseDoneCreate,
        CreateBaseBackToMap,
        CreateBaseFinalStep,
        NewPlayerChatOpenComCenter,
        PurchaseRefreshGoToLaunch,
        PurchaseRefreshTapOpenDetail,
		PurchaseRefreshTapBuy,
		PurchaseRefreshFinalStep,
		UseRefreshFinalStep,

        MissionsIntro,
        /// <summary>
        /// NewPlayerChatSelectNewPlayersRoom is 13, after MissionsIntro at 12, because values
        /// follow declaration order.
        /// </summary>
        NewPlayerChatSelectNewPlayersRoom
    }
}
