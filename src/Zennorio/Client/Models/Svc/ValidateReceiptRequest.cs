/*
 * Request carrying a purchase receipt, its signature and the purchased product id.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ValidateReceiptRequest : RequestBase
    {
        public string Receipt { get; set; }
        public string Signature { get; set; }
        public string PurchasedProductId { get; set; }
    }
}
