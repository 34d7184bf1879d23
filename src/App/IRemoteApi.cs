/*
 * Exposes an Endpoint, an awaitable string fetch, submit and key-value update, plus a synchronous
 * Apply that takes a ModeHolder.
 */
using System.Threading.Tasks;

namespace App
{
    public interface IRemoteApi
    {
        string Endpoint { get; }

        Task<string> FetchAsync(string request);

        Task SubmitAsync(string payload);

        Task UpdateAsync(string key, string value);

        void Apply(ModeHolder modeHolder);
    }
}
