/*
 * Billing exception that carries a PurchaseError code. The constructors differ only in the
 * message, which is fixed billing-error text unless one is passed, and in whether a causing
 * exception becomes InnerException.
 */
using System;

namespace Zennorio.Droid.Blue.Helpers
{
    public class InAppBillingPurchaseException : Exception
    {
        public PurchaseError PurchaseError { get; }

        public InAppBillingPurchaseException(PurchaseError error, Exception ex) : base("Billing error: ", ex)
        {
            PurchaseError = error;
        }

        public InAppBillingPurchaseException(PurchaseError error) : base("Billing error")
        {
            PurchaseError = error;
        }

        public InAppBillingPurchaseException(PurchaseError error, string message) : base(message)
        {
            PurchaseError = error;
        }
    }
}
