/*
 * Consumable purchase response whose only payload is a PlayerInventoryResponse.
 */
namespace Zennorio.Client.Models.Svc
{
    public class BuyConsumableResponse : ResponseBase
    {
        public PlayerInventoryResponse PlayerInventory { get; set; }
    }
}
