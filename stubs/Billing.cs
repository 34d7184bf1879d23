// Stand-in for Google Play Billing (Xamarin.Android.Google.BillingClient). Nothing is ever paid here:
// the device has no purchases, and only a test's own call may make one.
//
// The Play Store of this device takes no money:
// - connecting works (StartConnection answers Ok at once; IsReady until EndConnection);
// - the purchases it holds are none, unless a test adds one (BillingClient.AddTestPurchase; tests only);
// - it knows every product it is asked about: QuerySkuDetailsAsync answers a SkuDetails for each id
//   asked, with Sku = the id and Price = "" (empty: the store has no price list of its own, so no
//   price text is made up; the app then shows the game server's own price for the product);
// - a billing flow opens (LaunchBillingFlow answers Ok) and ends at once without a purchase: the
//   listener is told BillingUnavailable (Play could not charge the account) and no purchases;
// - acknowledging or consuming answers Ok only for a purchase the store holds (consuming removes it,
//   acknowledging marks it acknowledged); an unknown token answers ItemNotOwned.
// Callbacks are made at once, on the caller's thread. Calls on a client that is not connected answer
// ServiceDisconnected. Only the members the app calls, plus the test hook.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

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

    /// <summary>Play's answer codes (BillingClient.BillingResponseCode).</summary>
    public enum BillingResponseCode
    {
        ServiceTimeout = -3,
        FeatureNotSupported = -2,
        ServiceDisconnected = -1,
        Ok = 0,
        UserCancelled = 1,
        ServiceUnavailable = 2,
        BillingUnavailable = 3,
        ItemUnavailable = 4,
        DeveloperError = 5,
        Error = 6,
        ItemAlreadyOwned = 7,
        ItemNotOwned = 8,
    }

    /// <summary>The outcome of a billing call: its code and a message for developers.</summary>
    public class BillingResult : Java.Lang.Object
    {
        internal BillingResult(BillingResponseCode responseCode, string debugMessage)
        {
            ResponseCode = responseCode;
            DebugMessage = debugMessage;
        }

        public BillingResponseCode ResponseCode { get; }

        public string DebugMessage { get; }
    }

    /// <summary>The billing client: the app's connection to this device's Play Store (see the top of the file).</summary>
    public class BillingClient : Java.Lang.Object
    {
        private static readonly object storeGate = new object();
        private static readonly List<(string SkuType, Purchase Purchase)> heldPurchases = new List<(string SkuType, Purchase Purchase)>();
        private readonly Action<BillingResult, IList<Purchase>> purchasesUpdated;

        private BillingClient(Action<BillingResult, IList<Purchase>> purchasesUpdated)
        {
            this.purchasesUpdated = purchasesUpdated;
        }

        public bool IsReady { get; private set; }

        public static Builder NewBuilder(Android.Content.Context context) => new Builder();

        /// <summary>
        /// Tests only: the Play Store of this device now holds the purchase, of the given SkuType (Inapp or
        /// Subs). Nothing in the app or the device calls this.
        /// </summary>
        public static void AddTestPurchase(string skuType, Purchase purchase)
        {
            lock (storeGate)
            {
                heldPurchases.Add((skuType, purchase));
            }
        }

        /// <summary>Tests only: the Play Store of this device holds no purchases again.</summary>
        public static void ClearTestPurchases()
        {
            lock (storeGate)
            {
                heldPurchases.Clear();
            }
        }

        /// <summary>Connects at once: the setup is reported Ok.</summary>
        public void StartConnection(Action<BillingResult> setupFinished, Action serviceDisconnected)
        {
            IsReady = true;
            setupFinished(Ok());
        }

        public void EndConnection() => IsReady = false;

        /// <summary>The purchases of the type the store holds (not consumed yet).</summary>
        public Task<QueryPurchasesResult> QueryPurchasesAsync(string skuType)
        {
            if (!IsReady)
            {
                return Task.FromResult(new QueryPurchasesResult(Disconnected(), new List<Purchase>()));
            }
            lock (storeGate)
            {
                IList<Purchase> purchases = heldPurchases.Where(p => p.SkuType == skuType).Select(p => p.Purchase).ToList();
                return Task.FromResult(new QueryPurchasesResult(Ok(), purchases));
            }
        }

        /// <summary>A SkuDetails for each id asked: Sku is the id, Price is empty (no price list here).</summary>
        public Task<QuerySkuDetailsResult> QuerySkuDetailsAsync(SkuDetailsParams skuDetailsParams)
        {
            if (!IsReady)
            {
                return Task.FromResult(new QuerySkuDetailsResult(Disconnected(), null));
            }
            IList<SkuDetails> details = skuDetailsParams.SkusList.Select(id => new SkuDetails(id, string.Empty)).ToList();
            return Task.FromResult(new QuerySkuDetailsResult(Ok(), details));
        }

        /// <summary>
        /// The flow opens (Ok) and ends at once without a purchase: the listener is told
        /// BillingUnavailable, since this store cannot charge the account.
        /// </summary>
        public BillingResult LaunchBillingFlow(Android.App.Activity activity, BillingFlowParams billingFlowParams)
        {
            if (!IsReady)
            {
                return Disconnected();
            }
            purchasesUpdated?.Invoke(
                new BillingResult(BillingResponseCode.BillingUnavailable, "This device's Play Store takes no payments."),
                null);
            return Ok();
        }

        /// <summary>Ok for a purchase the store holds, which is then acknowledged; ItemNotOwned otherwise.</summary>
        public Task<BillingResult> AcknowledgePurchaseAsync(AcknowledgePurchaseParams acknowledgePurchaseParams)
        {
            if (!IsReady)
            {
                return Task.FromResult(Disconnected());
            }
            lock (storeGate)
            {
                Purchase purchase = FindHeld(acknowledgePurchaseParams.PurchaseToken);
                if (purchase == null)
                {
                    return Task.FromResult(NotOwned());
                }
                purchase.IsAcknowledged = true;
                return Task.FromResult(Ok());
            }
        }

        /// <summary>Ok for a purchase the store holds, which is then gone; ItemNotOwned otherwise.</summary>
        public Task<ConsumeResult> ConsumeAsync(ConsumeParams consumeParams)
        {
            string token = consumeParams.PurchaseToken;
            if (!IsReady)
            {
                return Task.FromResult(new ConsumeResult(Disconnected(), token));
            }
            lock (storeGate)
            {
                Purchase purchase = FindHeld(token);
                if (purchase == null)
                {
                    return Task.FromResult(new ConsumeResult(NotOwned(), token));
                }
                heldPurchases.RemoveAll(p => p.Purchase == purchase);
                return Task.FromResult(new ConsumeResult(Ok(), token));
            }
        }

        private static Purchase FindHeld(string purchaseToken) =>
            heldPurchases.Select(p => p.Purchase).FirstOrDefault(p => purchaseToken != null && p.PurchaseToken == purchaseToken);

        private static BillingResult Ok() => new BillingResult(BillingResponseCode.Ok, string.Empty);

        private static BillingResult Disconnected() =>
            new BillingResult(BillingResponseCode.ServiceDisconnected, "The billing client is not connected.");

        private static BillingResult NotOwned() =>
            new BillingResult(BillingResponseCode.ItemNotOwned, "The Play Store holds no purchase with this token.");

        /// <summary>The product types (BillingClient.SkuType).</summary>
        public static class SkuType
        {
            public const string Inapp = "inapp";
            public const string Subs = "subs";
        }

        public sealed class Builder : Java.Lang.Object
        {
            private Action<BillingResult, IList<Purchase>> purchasesUpdated;

            internal Builder()
            {
            }

            public Builder SetListener(Action<BillingResult, IList<Purchase>> listener)
            {
                purchasesUpdated = listener;
                return this;
            }

            /// <summary>Pending purchases are allowed; this store never makes one.</summary>
            public Builder EnablePendingPurchases() => this;

            public BillingClient Build() => new BillingClient(purchasesUpdated);
        }
    }

    public sealed class QueryPurchasesResult : Java.Lang.Object
    {
        internal QueryPurchasesResult(BillingResult result, IList<Purchase> purchases)
        {
            Result = result;
            Purchases = purchases;
        }

        public BillingResult Result { get; }

        public IList<Purchase> Purchases { get; }
    }

    public sealed class QuerySkuDetailsResult : Java.Lang.Object
    {
        internal QuerySkuDetailsResult(BillingResult result, IList<SkuDetails> skuDetails)
        {
            Result = result;
            SkuDetails = skuDetails;
        }

        public BillingResult Result { get; }

        public IList<SkuDetails> SkuDetails { get; }
    }

    public sealed class ConsumeResult : Java.Lang.Object
    {
        internal ConsumeResult(BillingResult billingResult, string purchaseToken)
        {
            BillingResult = billingResult;
            PurchaseToken = purchaseToken;
        }

        public BillingResult BillingResult { get; }

        public string PurchaseToken { get; }
    }

    /// <summary>A product of the store: its id and its price text.</summary>
    public class SkuDetails : Java.Lang.Object
    {
        internal SkuDetails(string sku, string price)
        {
            Sku = sku;
            Price = price;
        }

        public string Sku { get; }

        public string Price { get; }
    }

    public sealed class SkuDetailsParams : Java.Lang.Object
    {
        private SkuDetailsParams(IList<string> skusList, string skuType)
        {
            SkusList = skusList;
            SkuType = skuType;
        }

        public IList<string> SkusList { get; }

        public string SkuType { get; }

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            private IList<string> skusList = new List<string>();
            private string skuType;

            public Builder SetSkusList(IList<string> skusList)
            {
                this.skusList = skusList;
                return this;
            }

            public Builder SetType(string type)
            {
                skuType = type;
                return this;
            }

            public SkuDetailsParams Build() => new SkuDetailsParams(skusList, skuType);
        }
    }

    public sealed class BillingFlowParams : Java.Lang.Object
    {
        private BillingFlowParams(SkuDetails skuDetails, string obfuscatedAccountId, string obfuscatedProfileId)
        {
            SkuDetails = skuDetails;
            ObfuscatedAccountId = obfuscatedAccountId;
            ObfuscatedProfileId = obfuscatedProfileId;
        }

        public SkuDetails SkuDetails { get; }

        public string ObfuscatedAccountId { get; }

        public string ObfuscatedProfileId { get; }

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            private SkuDetails skuDetails;
            private string obfuscatedAccountId;
            private string obfuscatedProfileId;

            public Builder SetSkuDetails(SkuDetails skuDetails)
            {
                this.skuDetails = skuDetails;
                return this;
            }

            public Builder SetObfuscatedAccountId(string obfuscatedAccountId)
            {
                this.obfuscatedAccountId = obfuscatedAccountId;
                return this;
            }

            public Builder SetObfuscatedProfileId(string obfuscatedProfileId)
            {
                this.obfuscatedProfileId = obfuscatedProfileId;
                return this;
            }

            public BillingFlowParams Build() => new BillingFlowParams(skuDetails, obfuscatedAccountId, obfuscatedProfileId);
        }
    }

    public sealed class AcknowledgePurchaseParams : Java.Lang.Object
    {
        private AcknowledgePurchaseParams(string purchaseToken)
        {
            PurchaseToken = purchaseToken;
        }

        public string PurchaseToken { get; }

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            private string purchaseToken;

            public Builder SetPurchaseToken(string purchaseToken)
            {
                this.purchaseToken = purchaseToken;
                return this;
            }

            public AcknowledgePurchaseParams Build() => new AcknowledgePurchaseParams(purchaseToken);
        }
    }

    public sealed class ConsumeParams : Java.Lang.Object
    {
        private ConsumeParams(string purchaseToken)
        {
            PurchaseToken = purchaseToken;
        }

        public string PurchaseToken { get; }

        public static Builder NewBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            private string purchaseToken;

            public Builder SetPurchaseToken(string purchaseToken)
            {
                this.purchaseToken = purchaseToken;
                return this;
            }

            public ConsumeParams Build() => new ConsumeParams(purchaseToken);
        }
    }
}
