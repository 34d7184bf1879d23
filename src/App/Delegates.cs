/*
 * Declares callback signatures: five single-argument change or use handlers, plus
 * ResultCallback<T>, which the callback-style methods in this namespace use to hand back one
 * result.
 */
namespace App
{
    public delegate void FormationChangedHandler(SkuDetail detail);

    public delegate void InventoryChangedHandler(SkuInfo info);

    public delegate void UpgradeChangedHandler(SkuCatalog catalog);

    public delegate void ExchangeRateChangedHandler(LabelModel model);

    public delegate void ItemUsedHandler(ProfileOptions options);

    public delegate void ResultCallback<T>(T result);
}
