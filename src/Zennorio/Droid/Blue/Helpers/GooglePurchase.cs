using Newtonsoft.Json;
using App;

namespace Zennorio.Droid.Blue.Helpers
{
    /// <summary>
    /// Preserve keeps the members from being linked away, since only Json.NET reaches them via
    /// reflection.
    /// </summary>
    [Android.Runtime.PreserveAttribute(AllMembers = true)]
    class GooglePurchase
    {
        /// <summary>
        /// Marks the empty constructor for Json.NET, which then fills each property by its JSON
        /// name.
        /// </summary>
        [JsonConstructor]
        public GooglePurchase()
        {
        }

        [JsonProperty(PropertyName = "autoRenewing")]
        public bool AutoRenewing { get; set; }

        [JsonProperty(PropertyName = "packageName")]
        public string PackageName { get; set; }

        [JsonProperty(PropertyName = "orderId")]
        public string OrderId { get; set; }

        [JsonProperty(PropertyName = "productId")]
        public string ProductId { get; set; }

        [JsonProperty(PropertyName = "developerPayload")]
        public string DeveloperPayload { get; set; }

        /// <summary>
        /// Taken as long, as the value can exceed the int range.
        /// </summary>
        [JsonProperty(PropertyName = "purchaseTime")]
        public long PurchaseTime { get; set; }

        [JsonProperty(PropertyName = "purchaseState")]
        public int PurchaseState { get; set; }

        [JsonProperty(PropertyName = "purchaseToken")]
        public string PurchaseToken { get; set; }

        [JsonProperty(PropertyName = "consumptionState")]
        public int ConsumptionState { get; set; }

        [JsonProperty(PropertyName = "paymentState")]
        public int PaymentState { get; set; }

        /// <summary>
        /// ConsumptionState, PaymentState and AutoRenewing are not in the formatted text; the
        /// format string must take seven arguments in this order.
        /// </summary>
        public override string ToString()
        {
            return string.Format(StringTable.GetString(1164386),
                                PackageName,
                                OrderId,
                                ProductId,
                                DeveloperPayload,
                                PurchaseTime,
                                PurchaseState,
                                PurchaseToken);
        }
    }
}
