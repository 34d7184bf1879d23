/*
 * Contract for the SKU list: loading, refreshing, restoring by an action string, and clearing
 * cached data.
 */
using System.Collections.Generic;
using Zennorio.Client.Models.Svc;

namespace App
{
    public interface ISkuCatalog
    {
        bool IsAvailable { get; }
        List<Sku> Skus { get; }

        void Load();
        void Restore(string action);
        void Refresh();
        void ClearCache();
    }
}
