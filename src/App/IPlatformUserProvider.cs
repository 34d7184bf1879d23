using System.Threading.Tasks;
using Zennorio.Client.Models.Storage;

namespace App
{
    /// <summary>
    /// Supplies the platform account state for the current device user; the result may need
    /// awaiting before profile data is usable.
    /// </summary>
    public interface IPlatformUserProvider
    {
        Task<PlatformUserState> GetPlatformUserAsync();
    }
}
