/*
 * Contract for in-app purchases: restoring, buying one or more product ids, and loading products.
 */
using System.Threading.Tasks;

namespace App
{
    public interface IPurchaseService
    {
        Task RestorePurchasesAsync();
        Task PurchaseAsync(params string[] productIds);
        Task LoadProductsAsync();
    }
}
