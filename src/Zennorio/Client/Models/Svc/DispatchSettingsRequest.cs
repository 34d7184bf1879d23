/*
 * Dispatch settings request; the nullable flag lets the request carry no value for public
 * dispatches.
 */
namespace Zennorio.Client.Models.Svc
{
    public class DispatchSettingsRequest : RequestBase
    {
        public bool? AllowPublicDispatches { get; set; }
    }
}
