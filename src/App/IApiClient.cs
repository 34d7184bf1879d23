/*
 * Contract for server calls. Three methods return tasks, while LaunchGame reports its
 * LaunchResponse through a ResultCallback and takes cube counts with coordinates passed as
 * strings.
 */
using System.Threading.Tasks;
using Zennorio.Client.Models.Svc;

namespace App
{
    public interface IApiClient
    {
        void OnReset();
        Task<NumberResponse> GetNumberAsync();
        Task<ResponseBase> SubmitAsync(string value);
        Task<ResponseBase> ValidateAsync(string value);
        void LaunchGame(int txCubes, int rxCubes, string lat, string lng, ResultCallback<LaunchResponse> callBack);
    }
}
