/*
 * Upgrade purchase response whose only payload is a PlayerScopeUpgradesResponse.
 */
namespace Zennorio.Client.Models.Svc
{
    public class BuyUpgradeResponse : ResponseBase
    {
        public PlayerScopeUpgradesResponse PlayerUpgrades { get; set; }
    }
}
