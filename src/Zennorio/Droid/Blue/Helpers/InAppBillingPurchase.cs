/*
 * Holds one in-app billing purchase as settable properties with value equality, so copies built
 * from the same billing data compare and hash alike in lists and set operations. Equality and
 * hashing cover fourteen of the fifteen properties and leave out ConsumptionState.
 */
using System;
using System.Collections.Generic;
using App;
using Zennorio.Droid.Blue.Helpers;

namespace Zennorio.Droid.Blue.Helpers
{
    /// <summary>
    /// Preserve with AllMembers keeps every member from being stripped by the Android linker.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    /// <summary>
    /// InAppBillingPurchase : Equatable because of lists(or, Concat)
    /// </summary>
    public class InAppBillingPurchase : IEquatable<InAppBillingPurchase>
    {
        public string Id { get; set; }
        public DateTime TransactionDateUtc { get; set; }
        public string ProductId { get; set; }
        public IList<string> ProductIds { get; set; }
        /// <summary>
        /// Starts at 1 unless a value is assigned.
        /// </summary>
        public int Quantity { get; set; } = 1;
        public bool AutoRenewing { get; set; }
        public string PurchaseToken { get; set; }
        public PaymentStatus State { get; set; }
        public SwitchState ConsumptionState { get; set; }
        public bool IsAcknowledged { get; set; }
        public string ObfuscatedAccountId { get; set; }
        public string ObfuscatedProfileId { get; set; }
        public string Payload { get; set; }
        public string OriginalJson { get; set; }
        public string Signature { get; set; }

        #region Equatable
        /// <summary>
        /// Static object.Equals treats two nulls as equal and one null as unequal before it calls
        /// the overrides, so these operators never throw on null.
        /// </summary>
        public static bool operator ==(InAppBillingPurchase left, InAppBillingPurchase right) => Equals(left, right);
        public static bool operator !=(InAppBillingPurchase left, InAppBillingPurchase right) => !Equals(left, right);
        public override bool Equals(object obj)
        {
            if (obj is not InAppBillingPurchase other)
                return false;
            return Equals(other);
        }
        public bool Equals(InAppBillingPurchase other)
        {
            // Tuple == compares element by element with each type's ==, so strings match by
            // content but ProductIds matches only when both sides refer to the same list instance.
            return (Id, TransactionDateUtc, IsAcknowledged, ProductId, AutoRenewing, PurchaseToken, State,
                Payload, ObfuscatedAccountId, ObfuscatedProfileId, Quantity, ProductIds, OriginalJson, Signature) ==
                (other.Id, other.TransactionDateUtc, other.IsAcknowledged, other.ProductId, other.AutoRenewing, other.PurchaseToken, other.State,
                 other.Payload, other.ObfuscatedAccountId, other.ObfuscatedProfileId, other.Quantity, other.ProductIds, other.OriginalJson, other.Signature);
        }
        public override int GetHashCode()
        {
            // The last seven fields sit in a nested tuple; the hash uses the same fields as
            // Equals, so equal purchases hash equal.
            return (Id, TransactionDateUtc, IsAcknowledged, ProductId,
                AutoRenewing, PurchaseToken, State, (Payload, ObfuscatedAccountId,
                ObfuscatedProfileId, Quantity, ProductIds, OriginalJson, Signature)).GetHashCode();
        }
        #endregion

        /// <summary>
        /// Lists ten of the properties and omits TransactionDateUtc, PurchaseToken, Payload,
        /// ProductIds and ConsumptionState.
        /// </summary>
        public override string ToString() =>
            $"{nameof(ProductId)}: {ProductId}, " +
            $"{nameof(IsAcknowledged)}: {IsAcknowledged}, " +
            $"{nameof(AutoRenewing)}: {AutoRenewing}, " +
            $"{nameof(State)}: {State}, " +
            $"{nameof(Id)}: {Id}, " +
            $"{nameof(ObfuscatedAccountId)}: {ObfuscatedAccountId}, " +
            $"{nameof(ObfuscatedProfileId)}: {ObfuscatedProfileId}, " +
            $"{nameof(Signature)}: {Signature}, " +
            $"{nameof(OriginalJson)}: {OriginalJson}, " +
            $"{nameof(Quantity)}: {Quantity}";
    }
}
