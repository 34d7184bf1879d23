/*
 * Provides the IPurchaseService used by the push messaging service; the constructor stores neither
 * argument, and each async method has an empty body, so its task completes at once.
 */
using System.Threading.Tasks;
namespace App
{
    /// <summary>
    /// Class ApiClient.
    /// Implements the <see cref="App.IPurchaseService" />
    /// </summary>
    /// <seealso cref="App.IPurchaseService" />
    public class ApiClient : IPurchaseService
    {
        public ApiClient(string endpoint, string accessToken)
        {
        }

        #region Methods

        public async Task RestorePurchasesAsync()
        {
        }

        public async Task PurchaseAsync(params string [] topics)
        {
        }

        public async Task LoadProductsAsync()
        {
        }

        #endregion
    }
}
