/*
 * Presents one consumable shop item to the UI. Its id, names, pack sizes, price strings and
 * inventory count all come from a consumable enum fixed at construction. Prices per currency are
 * set from outside, and a price of int.MaxValue marks that currency as unavailable, which gates
 * every price string and purchase check. Three packs are offered: one item, QtyPack2 items and
 * QtyPack3 items, with prices scaled by pack size and checked against the qredit and cube balances
 * in AppContext.GameState.Hud. Change notices for the computed inventory and enablement properties
 * are raised only through the two Refresh methods.
 */
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
    public class ConsumableItemViewModel : ObservableObject
    {
        public ConsumableItemViewModel(ConsumableEnum consumableEnum)
        {
            ConsumableItemEnum = consumableEnum;
        }

        ConsumableEnum _consumableItemEnum;
        public ConsumableEnum ConsumableItemEnum
        {
            get { return _consumableItemEnum; }
            // Only the constructor assigns this, so every derived property stays tied to one
            // consumable for the object's life.
            private set { _consumableItemEnum = value; }
        }

        public int ConsumableItemId
        {
            get { return ConsumableConverter.GetConsumableId(ConsumableItemEnum); }
        }

        public string Name
        {
            get { return ConsumableConverter.GetName(ConsumableItemEnum, false); }
        }

        public string PurchaseName
        {
            get
            {
                if (ConsumableItemEnum == ConsumableEnum.EnergyRecharge)
                    return SettingsStore.Instance.Setting53Text3;

                return Name;
            }
        }

        /// <summary>
        /// Units granted by one item: 4 for EnergyRecharge, 1 otherwise. It feeds the quantity
        /// texts but not the prices.
        /// </summary>
        private int QtyPerItem1
        {
            get
            {
                switch (ConsumableItemEnum)
                {
                    case ConsumableEnum.EnergyRecharge:    return 4;
                    default:                               return 1;
                }
            }
        }

        /// <summary>
        /// Item count in the middle pack: 4 for Lockpick and Keycard, 5 for every other consumable.
        /// </summary>
        public int QtyPack2
        {
            get
            {
                switch (ConsumableItemEnum)
                {
                    case ConsumableEnum.Lockpick:
                    case ConsumableEnum.Keycard:  return 4;
                    default:                      return 5;
                }
            }
        }

        /// <summary>
        /// Item count in the largest pack: 8 for Lockpick and Keycard, 10 for Crystallizer, 25
        /// otherwise.
        /// </summary>
        public int QtyPack3
        {
            get
            {
                switch (ConsumableItemEnum)
                {
                    case ConsumableEnum.Lockpick:
                    case ConsumableEnum.Keycard:         return 8;
                    case ConsumableEnum.Crystallizer:    return 10;
                    default:                             return 25;
                }
            }
        }

        public string QtyPerItemPack1Text
        {
            get { return "Get " + QtyPerItem1.ToString() + " in 1 item."; }
        }

        /// <summary>
        /// Units per pack are pack count times units per item, so EnergyRecharge reads 5 * 4 = 20
        /// and Keycard reads 4 * 1 = 4.
        /// </summary>
        public string QtyPerItemPack2Text
        {
            get { return "Get " + (QtyPack2 * QtyPerItem1).ToString() + " per item."; }
        }

        public string QtyPerItemPack3Text
        {
            get { return "Get " + (QtyPack3 * QtyPerItem1).ToString() + " per item."; }
        }

        public string EachText
        {
            get
            {
                switch (ConsumableItemEnum)
                {
                    case ConsumableEnum.EnergyRecharge:  return SettingsStore.Instance.Setting52Text3;
                    default:                             return SettingsStore.Instance.FallbackText2;
                }
            }
        }

        /// <summary>
        /// This property, LevelRequired and HelpUrl raise no change notice, unlike
        /// HasRequiredUpgrade, so assigning them later does not notify bound views.
        /// </summary>
        int _prereqUpgradeFamilyId;
        public int PrereqUpgradeFamilyId
        {
            get { return _prereqUpgradeFamilyId; }
            set { _prereqUpgradeFamilyId = value; }
        }

        bool _hasRequiredUpgrade;
        public bool HasRequiredUpgrade
        {
            get { return _hasRequiredUpgrade; }
            set { SetProperty(ref _hasRequiredUpgrade, value); }
        }

        int _levelRequired;
        public int LevelRequired
        {
            get { return _levelRequired; }
            set { _levelRequired = value; }
        }

        /// <summary>
        /// InventoryCount is recomputed from the profile on each read, so bound views see a new
        /// count only after this raises notices for both the count and its text.
        /// </summary>
        public void RefreshInventoryBindings()
        {
            RaisePropertyChanged(() => InventoryCount);
            RaisePropertyChanged(() => InventoryCountText);
        }

        public int InventoryCount
        {
            get
            {
                // Takes the first inventory entry with this item's id, and an item with no entry
                // counts as 0.
                var entry = AppContext.Services.Profile.Inventory.Where(x => x.ConsumableItemId == ConsumableItemId).FirstOrDefault();
                return entry != null ? entry.Quantity : 0;
            }
        }

        public string InventoryCountText
        {
            get { return NumberFormatter.FormatOrDefault(InventoryCount, 1, Resources.Shop33); }
        }

        int _qreditPrice;
        public int QreditPrice
        {
            get { return _qreditPrice; }
            set
            {
                // Enablement is re-announced only when SetProperty returns true, because all three
                // pack checks read this price.
                if (SetProperty(ref _qreditPrice, value))
                {
                    RefreshPurchaseEnablement();
                }
            }
        }

        int _cubePrice;
        public int CubePrice
        {
            get { return _cubePrice; }
            set
            {
                if (SetProperty(ref _cubePrice, value))
                {
                    RefreshPurchaseEnablement();
                }
            }
        }

        string _helpUrl;
        public string HelpUrl
        {
            get { return _helpUrl; }
            set { _helpUrl = value; }
        }

        /// <summary>
        /// int.MaxValue marks a currency this item cannot be bought with. Any lower price,
        /// including zero, counts as available.
        /// </summary>
        public bool CanPurchaseForQredits
        {
            get { return QreditPrice < int.MaxValue; }
        }

        public bool CanPurchaseForCubes
        {
            get { return CubePrice < int.MaxValue; }
        }

        public string CubePriceText
        {
            // Returns null instead of text when cubes are unavailable, so the marker price is
            // never shown.
            get { return CanPurchaseForCubes ? CubePrice.ToString() + Resources.ShopCubesEach + EachText : null; }
        }

        public string QreditPriceText
        {
            get { return CanPurchaseForQredits ? QreditPrice.ToString() + Resources.ShopQreditEach + EachText : null; }
        }

        public string CubePricePack1Text
        {
            get { return CanPurchaseForCubes ? NumberFormatter.FormatOrDefault(CubePrice, 1, Resources.ShopCubeEach) : null; }
        }

        public string QreditPricePack1Text
        {
            get { return CanPurchaseForQredits ? NumberFormatter.FormatOrDefault(QreditPrice, 1, Resources.ShopQreditEach9) : null; }
        }

        /// <summary>
        /// The pack price scales the unit price by the pack's item count, not by units per item. A
        /// cube price of 3 for EnergyRecharge gives 3 * 5 = 15.
        /// </summary>
        public string CubePricePack2Text
        {
            get { return CanPurchaseForCubes ? NumberFormatter.FormatOrDefault(CubePrice * QtyPack2, 1, Resources.ShopCubeEach8) : null; }
        }

        public string QreditPricePack2Text
        {
            get { return CanPurchaseForQredits ? NumberFormatter.FormatOrDefault(QreditPrice * QtyPack2, 1, Resources.ShopQreditEach25) : null; }
        }

        public string CubePricePack3Text
        {
            get { return CanPurchaseForCubes ? NumberFormatter.FormatOrDefault(CubePrice * QtyPack3, 1, Resources.ShopCubeEach31) : null; }
        }

        public string QreditPricePack3Text
        {
            get { return CanPurchaseForQredits ? NumberFormatter.FormatOrDefault(QreditPrice * QtyPack3, 1, Resources.ShopQreditEach33) : null; }
        }

        /// <summary>
        /// The enablement flags also depend on the HUD balances, which nothing here watches. This
        /// method is the only source of their change notices, and both price setters call it.
        /// </summary>
        public void RefreshPurchaseEnablement()
        {
            RaisePropertyChanged(() => EnablePurchasePack1);
            RaisePropertyChanged(() => EnablePurchasePack2);
            RaisePropertyChanged(() => EnablePurchasePack3);
        }

        /// <summary>
        /// True when either currency is available and its price fits the balance. Qredits are
        /// checked first, and cubes only if that fails. For example, a qredit price of 10 with 8
        /// qredits fails, then a cube price of 2 with 5 cubes succeeds.
        /// </summary>
        public bool EnablePurchasePack1
        {
            get
            {
                if (CanPurchaseForQredits)
                {
                    if (QreditPrice <= AppContext.GameState.Hud.Qredits)
                        return true;
                }

                if (CanPurchaseForCubes)
                {
                    if (CubePrice <= AppContext.GameState.Hud.Cubes)
                        return true;
                }

                return false;
            }
        }

        public bool EnablePurchasePack2
        {
            get
            {
                if (CanPurchaseForQredits)
                {
                    // The availability check above keeps the int.MaxValue marker out of this
                    // multiplication.
                    if ((QreditPrice * QtyPack2) <= AppContext.GameState.Hud.Qredits)
                        return true;
                }

                if (CanPurchaseForCubes)
                {
                    if ((CubePrice * QtyPack2) <= AppContext.GameState.Hud.Cubes)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same rule as the smaller packs but with QtyPack3, so a Crystallizer priced at 3 qredits
        /// needs 30 qredits here.
        /// </summary>
        public bool EnablePurchasePack3
        {
            get
            {
                if (CanPurchaseForQredits)
                {
                    if ((QreditPrice * QtyPack3) <= AppContext.GameState.Hud.Qredits)
                        return true;
                }

                if (CanPurchaseForCubes)
                {
                    if ((CubePrice * QtyPack3) <= AppContext.GameState.Hud.Cubes)
                        return true;
                }

                return false;
            }
        }
    }
}
