using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.BillingClient.Api;
using App;

namespace Zennorio.Droid.Blue.Helpers
{
    /// <summary>
    /// The Play Billing side of the store: connects the billing client, lists products and owned
    /// purchases, runs the purchase flow, and acknowledges or consumes purchases. Products and
    /// purchases come back as the game's own InAppBillingProduct and InAppBillingPurchase records.
    /// The two lookups return null when Play answers with an error; a purchase, acknowledge or
    /// consume that Play refuses throws InAppBillingPurchaseException with the matching
    /// PurchaseError.
    /// </summary>
    public class InAppBillingImplementation4
    {
        private readonly Android.App.Activity activity;
        private BillingClient billingClient;
        private TaskCompletionSource<bool> connectCompletion;
        private TaskCompletionSource<PurchaseUpdate> purchaseCompletion;

        public InAppBillingImplementation4(Android.App.Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// True while the billing client is set up and ready for calls.
        /// </summary>
        public bool IsConnected => billingClient?.IsReady ?? false;

        /// <summary>
        /// When the last connection was set up; stays at its default until a connection succeeds.
        /// </summary>
        public DateTime LastConnectTimeUtc { get; private set; }

        /// <summary>
        /// Builds a new billing client and connects it. The result is true once Play reports the
        /// setup as OK, and false when it reports an error or the service disconnects first.
        /// </summary>
        public Task<bool> ConnectAsync(bool enablePendingPurchases)
        {
            // A connect still waiting is answered false, since its client is replaced here.
            connectCompletion?.TrySetResult(false);
            TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>();
            connectCompletion = completion;

            BillingClient.Builder builder = BillingClient.NewBuilder(activity);
            builder.SetListener(OnPurchasesUpdated);
            if (enablePendingPurchases)
            {
                builder.EnablePendingPurchases();
            }
            billingClient = builder.Build();

            billingClient.StartConnection(
                result =>
                {
                    bool connected = result != null && result.ResponseCode == BillingResponseCode.Ok;
                    if (connected)
                    {
                        LastConnectTimeUtc = DateTime.UtcNow;
                    }
                    completion.TrySetResult(connected);
                },
                () => completion.TrySetResult(false));

            return completion.Task;
        }

        /// <summary>
        /// Ends the connection; IsConnected is false afterwards until the next ConnectAsync.
        /// </summary>
        public Task DisconnectAsync()
        {
            billingClient?.EndConnection();
            billingClient = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The purchases the player owns of the given type. Play lists only purchases that are not
        /// consumed yet.
        /// </summary>
        public async Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            QueryPurchasesResult result = await billingClient.QueryPurchasesAsync(ToSkuType(itemType));

            if (result?.Result == null || result.Result.ResponseCode != BillingResponseCode.Ok || result.Purchases == null)
            {
                return null;
            }

            return result.Purchases.Select(p => p.ToInAppPurchase()).ToArray();
        }

        /// <summary>
        /// The store's entries for the given product ids, with their prices in the account's
        /// currency. Ids that Play does not know are missing from the result.
        /// </summary>
        public async Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            SkuDetailsParams query = SkuDetailsParams.NewBuilder()
                .SetSkusList(new List<string>(productIds))
                .SetType(ToSkuType(itemType))
                .Build();

            QuerySkuDetailsResult result = await billingClient.QuerySkuDetailsAsync(query);

            if (result?.Result == null || result.Result.ResponseCode != BillingResponseCode.Ok || result.SkuDetails == null)
            {
                return null;
            }

            return result.SkuDetails.Select(d => new InAppBillingProduct
            {
                ProductId = d.Sku,
                LocalizedPrice = d.Price
            }).ToArray();
        }

        /// <summary>
        /// Runs Play's purchase flow for one product, with the player's ids attached to the
        /// purchase. Returns the purchase Play reports for the product, or null when the flow ends
        /// without one.
        /// </summary>
        public async Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId, string obfuscatedProfileId)
        {
            SkuDetailsParams query = SkuDetailsParams.NewBuilder()
                .SetSkusList(new List<string> { productId })
                .SetType(ToSkuType(itemType))
                .Build();

            QuerySkuDetailsResult details = await billingClient.QuerySkuDetailsAsync(query);
            ThrowOnError(details?.Result);

            SkuDetails skuDetails = details.SkuDetails?.FirstOrDefault(d => d.Sku == productId);
            if (skuDetails == null)
            {
                throw new InAppBillingPurchaseException(PurchaseError.InvalidProduct);
            }

            BillingFlowParams flowParams = BillingFlowParams.NewBuilder()
                .SetSkuDetails(skuDetails)
                .SetObfuscatedAccountId(obfuscatedAccountId)
                .SetObfuscatedProfileId(obfuscatedProfileId)
                .Build();

            // The flow's outcome arrives through OnPurchasesUpdated.
            TaskCompletionSource<PurchaseUpdate> completion = new TaskCompletionSource<PurchaseUpdate>();
            purchaseCompletion = completion;

            BillingResult launched = billingClient.LaunchBillingFlow(activity, flowParams);
            if (launched == null || launched.ResponseCode != BillingResponseCode.Ok)
            {
                purchaseCompletion = null;
                ThrowOnError(launched);
            }

            PurchaseUpdate update = await completion.Task;
            ThrowOnError(update.Result);

            Purchase purchase = update.Purchases?.FirstOrDefault(p => p.Skus != null && p.Skus.Contains(productId));
            return purchase?.ToInAppPurchase();
        }

        /// <summary>
        /// Acknowledges a purchase (subscriptions); Play refunds purchases left unacknowledged.
        /// </summary>
        public async Task AcknowledgePurchaseAsync(string purchaseToken)
        {
            AcknowledgePurchaseParams acknowledgeParams = AcknowledgePurchaseParams.NewBuilder()
                .SetPurchaseToken(purchaseToken)
                .Build();

            BillingResult result = await billingClient.AcknowledgePurchaseAsync(acknowledgeParams);
            ThrowOnError(result);
        }

        /// <summary>
        /// Consumes a purchase, so that the product can be bought again. Play identifies the
        /// purchase by its token.
        /// </summary>
        public async Task ConsumePurchaseAsync(string productId, string purchaseToken)
        {
            ConsumeParams consumeParams = ConsumeParams.NewBuilder()
                .SetPurchaseToken(purchaseToken)
                .Build();

            ConsumeResult result = await billingClient.ConsumeAsync(consumeParams);
            ThrowOnError(result?.BillingResult);
        }

        /// <summary>
        /// Play's answer to a purchase flow. Updates with no flow waiting (e.g. a pending purchase
        /// that completes later) are left to the next GetPurchasesAsync.
        /// </summary>
        private void OnPurchasesUpdated(BillingResult result, IList<Purchase> purchases)
        {
            TaskCompletionSource<PurchaseUpdate> completion = purchaseCompletion;
            purchaseCompletion = null;
            completion?.TrySetResult(new PurchaseUpdate { Result = result, Purchases = purchases });
        }

        private static string ToSkuType(ItemType itemType)
        {
            return itemType == ItemType.Subscription ? BillingClient.SkuType.Subs : BillingClient.SkuType.Inapp;
        }

        private static void ThrowOnError(BillingResult result)
        {
            if (result == null)
            {
                throw new InAppBillingPurchaseException(PurchaseError.GeneralError);
            }

            if (result.ResponseCode != BillingResponseCode.Ok)
            {
                throw new InAppBillingPurchaseException(ToPurchaseError(result.ResponseCode), result.DebugMessage);
            }
        }

        private static PurchaseError ToPurchaseError(BillingResponseCode code)
        {
            switch (code)
            {
                case BillingResponseCode.UserCancelled:
                    return PurchaseError.UserCancelled;
                case BillingResponseCode.ServiceUnavailable:
                    return PurchaseError.ServiceUnavailable;
                case BillingResponseCode.BillingUnavailable:
                    return PurchaseError.BillingUnavailable;
                case BillingResponseCode.ItemUnavailable:
                    return PurchaseError.ItemUnavailable;
                case BillingResponseCode.DeveloperError:
                    return PurchaseError.DeveloperError;
                case BillingResponseCode.ItemAlreadyOwned:
                    return PurchaseError.AlreadyOwned;
                case BillingResponseCode.ItemNotOwned:
                    return PurchaseError.NotOwned;
                case BillingResponseCode.ServiceDisconnected:
                    return PurchaseError.ServiceDisconnected;
                case BillingResponseCode.FeatureNotSupported:
                    return PurchaseError.FeatureNotSupported;
                case BillingResponseCode.ServiceTimeout:
                    return PurchaseError.ServiceTimeout;
                default:
                    return PurchaseError.GeneralError;
            }
        }

        /// <summary>
        /// What OnPurchasesUpdated hands to the purchase flow that waits for it.
        /// </summary>
        private sealed class PurchaseUpdate
        {
            public BillingResult Result;
            public IList<Purchase> Purchases;
        }
    }
}
