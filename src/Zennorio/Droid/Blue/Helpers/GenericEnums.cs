/*
 * Two implicitly numbered purchase enums: the default ItemType is InAppPurchase, and an unset
 * PurchaseError reads as BillingUnavailable 0.
 */
namespace Zennorio.Droid.Blue.Helpers
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public enum PurchaseError
    {
        BillingUnavailable,
        DeveloperError,
        ItemUnavailable,
        GeneralError,
        UserCancelled,
        AppStoreUnavailable,
        PaymentNotAllowed,
        PaymentInvalid,
        InvalidProduct,
        ProductRequestFailed,
        RestoreFailed,
        ServiceUnavailable,
        AlreadyOwned,
        NotOwned,
        FeatureNotSupported,
        ServiceDisconnected,
        ServiceTimeout,
        /// <summary>
        /// AppleTermsConditionsChanged is 17; members follow declaration order, so inserting one
        /// renumbers every member after it.
        /// </summary>
        AppleTermsConditionsChanged
    }
}
