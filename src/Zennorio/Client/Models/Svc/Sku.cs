/*
 * Wraps one SKU entry with display labels, a price fallback, a special-deal test and exchange-rate
 * state for UI binding. The labels and SkuType are recomputed from Quantity and SkuTypeId on every
 * read. Setting ExchangeRate rewrites Quantity from CubeCost, so CubeCost has to be set first. The
 * setters report changes through NotifyPropertyChanged, which stops handler exceptions from
 * reaching the caller.
 */
using App;
using Zennorio.Client.Enums;
using System.ComponentModel;

namespace Zennorio.Client.Models.Svc
{
    public class Sku : SkuResponseEntry, INotifyPropertyChanged
    {
        #region Common Properties

        private int _exchangeRate;
        public string DisplayName
        {
            get
            {
                // CubeV1 maps a fixed set of pack sizes to ready-made texts and CubeV2 builds its
                // text from the quantity. Every other type leaves the switch and gets the generic
                // container label below.
                switch (SkuType)
                {
                    case SkuTypeEnum.CubeV1:
                        {
                            switch (Quantity)
                            {
                                case 1:
                                    {
                                        return $"{SettingsStore.Instance.Setting12Text3} {SettingsStore.Instance.Text123}";
                                    }
                                case 5:
                                    {
                                        return $"{SettingsStore.Instance.Setting16Text3} {SettingsStore.Instance.Text123}";
                                    }
                                case 10:
                                    {
                                        return $"{SettingsStore.Instance.Setting11Text3} {SettingsStore.Instance.Text123}";
                                    }
                                case 25:
                                    {
                                        return SettingsStore.Instance.Setting13Text3;
                                    }
                                case 50:
                                    {
                                        return SettingsStore.Instance.Setting15Text3;
                                    }
                                case 100:
                                    {
                                        return SettingsStore.Instance.Setting10Text3;
                                    }
                                case 500:
                                    {
                                        return SettingsStore.Instance.Setting14Text3;
                                    }
                                default:
                                    {
                                        // Any other CubeV1 size is built from the number: Quantity
                                        // 7 gives "7", then the Text123 value, a space and the
                                        // upper-cased Pack string.
                                        return $"{Quantity}{SettingsStore.Instance.Text123} {Localize.GetString(AppResources.Pack).ToUpper()}";
                                    }
                            }
                        }
                    case SkuTypeEnum.CubeV2:
                        {
                            // A single CubeV2 unit gets a credit label instead of a pack-of label.
                            if (Quantity == 1)
                            {
                                return $"{Localize.GetString(AppResources.AesirCredit)}{SettingsStore.Instance.SettingText662.ToUpper()}";
                            }
                            return $"{Quantity}{Localize.GetString(AppResources.PackOf)}{SettingsStore.Instance.SettingText672.ToUpper()}";
                        }
                    default:
                        {
                            break;
                        }
                }
                return $"{Localize.GetString(AppResources.QContainer)}";
            }
        }
        public string QuantityAndLabel
        {
            get
            {
                // Unlike DisplayName, CubeV1 has no fixed-size cases here, so Quantity 25 gives
                // "25" plus PackOf plus the upper-cased Text123.
                switch (SkuType)
                {
                    case SkuTypeEnum.CubeV1:
                        {
                            var packQuantity = Quantity;
                            return $"{packQuantity}{Localize.GetString(AppResources.PackOf)}{SettingsStore.Instance.Text123.ToUpper()}";
                        }
                    case SkuTypeEnum.CubeV2:
                        {
                            if (Quantity == 1)
                            {
                                return $"{Localize.GetString(AppResources.QCredit)}{SettingsStore.Instance.ConfigValue162.ToUpper()}";
                            }
                            return $"{Quantity}{Localize.GetString(AppResources.PackOf)}{SettingsStore.Instance.SettingText672.ToUpper()}";
                        }
                    default:
                        {
                            break;
                        }
                }
                // Types other than CubeV1 and CubeV2 reuse DisplayName, which returns the
                // container label for them.
                return DisplayName;
            }
        }
        public SkuTypeEnum SkuType
        {
            // Converted from SkuTypeId on each read with no caching, so changing SkuTypeId changes
            // both labels at once.
            get { return SkuTypeConverter.GetSkuType(this.SkuTypeId); }
        }
        public string LocalizedPriceText { get; set; }
        public string LocalizedPriceTextWithFailover
        {
            get
            {
                // A null or empty store text falls back to a USD price from DepotPriceUSD,
                // formatted in the current culture. For example, 1234.5 under an en-US style
                // culture gives "1,234.50" after the currency prefix.
                if (!string.IsNullOrEmpty(this.LocalizedPriceText))
                {
                    return this.LocalizedPriceText;
                }
                return $"{Localize.GetString(AppResources.PriceCurrencyUSD)}{this.DepotPriceUSD:#,0.00}";
            }
        }
        public bool IsSpecialDeal
        {
            get
            {
                // A rate above 7000 counts as a deal even with no bonuses.
                if (this.ExchangeRate > 7000)
                {
                    return true;
                }
                // When BonusConsumables is null the null-conditional Count gives null, and null >
                // 0 is false, so a missing list counts as no bonus items.
                return this.BonusConsumables?.Count > 0 || this.BonusCoins > 0 || this.BonusCubes > 0;
            }
        }
        public bool IsQreditsExchange { get; set; }
        public int ExchangeRate
        {
            get { return _exchangeRate; }
            // Each set recomputes Quantity as rate times CubeCost: a rate of 250 with CubeCost 3
            // gives 750, and with CubeCost still 0 Quantity becomes 0. The notifications are
            // raised even when the value is unchanged.
            set
            {
                _exchangeRate = value;
                Quantity = (_exchangeRate * CubeCost);
                // Listeners bound to these names are refreshed. Quantity and the labels derived
                // from it also change here, but none of the names raised is theirs.
                NotifyPropertyChanged("ReceivedCommunique");
                NotifyPropertyChanged("LabelToUse");
                NotifyPropertyChanged("ExchangeRateUpdated");
                NotifyPropertyChanged("SufficientQCube");
                NotifyPropertyChanged($"{nameof(ExchangeRate)}");
            }
        }
        public int CubeCost { get; set; }
        private bool _hasEnoughCubesForExchange;
        public bool HasEnoughCubesForExchange
        {
            get { return _hasEnoughCubesForExchange; }
            set
            {
                _hasEnoughCubesForExchange = value;
                NotifyPropertyChanged($"{nameof(HasEnoughCubesForExchange)}");
            }
        }

        #endregion  //  Common Properties
        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string info)
        {
            // With no subscribers the method returns before building any event args.
            if (this.PropertyChanged == null)
                return;
            try
            {
                // Handlers run in subscription order. If one throws, the handlers after it are not
                // called for this change, and the exception is logged here instead of reaching the
                // setter's caller.
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.NotifyPropertyChanged, $"{nameof(Sku)}::{nameof(NotifyPropertyChanged)} error [{ex.Message}]");
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }

        #endregion  //  INotifyPropertyChanged Implementation
    }
}
