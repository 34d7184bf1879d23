/*
 * Holds the service fields for one SKU. Sku extends it with display labels, a price fallback and
 * exchange-rate logic.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class SkuResponseEntry
    {
        public int SkuId { get; set; }
        public int DeviceTypeId { get; set; }
        public int PaymentProviderTypeId { get; set; }
        public string PaymentProviderSkuId { get; set; }
        public string DepotName { get; set; }
        public int Quantity { get; set; }
        public string DepotDescription { get; set; }
        public string DepotImageUrl { get; set; }
        public decimal DepotPriceUSD { get; set; }
        public string VerificationCallbackUrl { get; set; }
        public bool IsActive { get; set; }
        public int SkuTypeId { get; set; }
        /// <summary>
        /// Can be null; Sku.IsSpecialDeal treats a null list the same as an empty one.
        /// </summary>
        public List<SpecialBonusDto> BonusConsumables { get; set; }
        public int BonusCubes { get; set; }
        public int BonusCoins { get; set; }
    }
}
