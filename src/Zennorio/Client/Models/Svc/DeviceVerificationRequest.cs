/*
 * Request that sends device information for verification, alongside the RequestBase fields.
 */
namespace Zennorio.Client.Models.Svc
{
    public class DeviceVerificationRequest : RequestBase
    {
        public string DeviceInfo { get; set; }
    }
}
