/*
 * Response that returns player inventory data for an item-use call.
 */
namespace Zennorio.Client.Models.Svc
{
    public class UseItemResponse : ResponseBase
    {
        public PlayerInventoryResponse PlayerInventory { get; set; }
    }
}
