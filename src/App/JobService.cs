/*
 * Implements the remote API interface without contacting anything: submit and fetch only await a
 * zero-length delay, fetch returns null, and Apply and UpdateAsync do nothing. The endpoint passed
 * to the constructor is the only state, readable through Endpoint and settable only inside the
 * class.
 */
using System.Threading.Tasks;

namespace App
{
    public class JobService : IRemoteApi
    {
        string endpoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobService"/> class.
        /// </summary>
        public JobService(string endpoint)
        {
            Endpoint = endpoint;
        }

        public async Task SubmitAsync(string request)
        {
            await Task.Delay(0);
        }

        public string Endpoint
        {
            get
            {
                return endpoint;
            }
            private set
            {
                endpoint = value;
            }
        }

        public async Task<string> FetchAsync(string request)
        {
            await Task.Delay(0);
            // Every request yields null, so callers must handle a null reply.
            return null;
        }

        public void Apply(ModeHolder mode)
        {
        }

        public async Task UpdateAsync(string key, string value)
        {
        }
    }
}
