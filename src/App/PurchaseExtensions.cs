/*
 * Converts a Google Play Billing Purchase into the app's InAppBillingPurchase. It copies
 * identifiers, tokens and flags, turns the millisecond Unix purchase time into a DateTime and
 * translates the purchase state.
 */
using System;
using System.Linq;
using Android.BillingClient.Api;
using Zennorio.Droid.Blue.Helpers;
namespace App
{
    public static class PurchaseExtensions{
        public static InAppBillingPurchase ToInAppPurchase(this Purchase purchase)
        {
            // ProductId is the first SKU, or null when there are none, and ConsumptionState always
            // starts Off. A null AccountIdentifiers leaves both account fields null. Purchased
            // maps to PaymentStatus.None, Pending to Authorized, and anything else to Settled.
            return new InAppBillingPurchase
            {
                AutoRenewing = purchase.IsAutoRenewing,
                ConsumptionState = SwitchState.Off,
                Id = purchase.OrderId, // Android uses OrderId as Id
                OriginalJson = purchase.OriginalJson,
                Signature = purchase.Signature,
                IsAcknowledged = purchase.IsAcknowledged,
                Payload = purchase.DeveloperPayload,
                ProductId = purchase.Skus.FirstOrDefault(),
                Quantity = purchase.Quantity,
                ProductIds = purchase.Skus,
                PurchaseToken = purchase.PurchaseToken,
                TransactionDateUtc = DateTimeOffset.FromUnixTimeMilliseconds(purchase.PurchaseTime).DateTime,
                ObfuscatedAccountId = purchase.AccountIdentifiers?.ObfuscatedAccountId,
                ObfuscatedProfileId = purchase.AccountIdentifiers?.ObfuscatedProfileId,
                State = purchase.PurchaseState switch
                {
                    Android.BillingClient.Api.PurchaseState.Purchased => PaymentStatus.None,
                    Android.BillingClient.Api.PurchaseState.Pending => PaymentStatus.Authorized,
                    _ => PaymentStatus.Settled,
                }
            };
        }
    }

}
