// Stand-in for Google Play Billing (Xamarin.Android.Google.BillingClient). Nothing is ever paid here:
// the device has no purchases, and only a test's own call may make one.
using System.Collections.Generic;

namespace Android.BillingClient.Api
{
    public enum PurchaseState
    {
        UnspecifiedState = 0,
        Purchased = 1,
        Pending = 2,
    }

    public class AccountIdentifiers : Java.Lang.Object
    {
        public string ObfuscatedAccountId { get; set; }
        public string ObfuscatedProfileId { get; set; }
    }

    public class Purchase : Java.Lang.Object
    {
        public bool IsAutoRenewing { get; set; }
        public string OrderId { get; set; }
        public string OriginalJson { get; set; }
        public string Signature { get; set; }
        public bool IsAcknowledged { get; set; }
        public string DeveloperPayload { get; set; }
        public IList<string> Skus { get; set; } = new List<string>();
        public int Quantity { get; set; } = 1;
        public string PurchaseToken { get; set; }
        public long PurchaseTime { get; set; }
        public AccountIdentifiers AccountIdentifiers { get; set; }
        public PurchaseState PurchaseState { get; set; }
    }
}
