/*
 * Exposes InAppBillingPurchase's own content equality and hash as an IEqualityComparer for
 * collections and LINQ calls that take one; both methods call through on x, so a null x throws.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Zennorio.Droid.Blue.Helpers
{
    [Preserve(AllMembers = true)]
    public class InAppBillingPurchaseComparer : IEqualityComparer<InAppBillingPurchase>
    {
        public bool Equals(InAppBillingPurchase x, InAppBillingPurchase y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(InAppBillingPurchase x)
        {
            return x.GetHashCode();
        }
    }
}
