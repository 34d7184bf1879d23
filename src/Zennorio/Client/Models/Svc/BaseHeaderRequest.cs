/*
 * Per-request header fields: credentials, client version and type, and the device position as
 * float latitude and longitude.
 */
namespace Zennorio.Client.Models.Svc
{
    public class BaseHeaderRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public int ClientAppVersion { get; set; }
        public string ClientType { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
    }
}
