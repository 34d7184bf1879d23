/*
 * Cached exchange rate as a whole number, paired with the UTC time it was refreshed.
 */
using System;

namespace Zennorio.Client.Models.Storage
{
    public class CubesToCreditsExchangeRate : StorageModelBase
    {
        public Int32 ExchangeRate { get; set; }
        public DateTime ExchangeRefreshUtc { get; set; }
    }
}
