/*
 * Request that names a codename as the target of a memorial launch.
 */
namespace Zennorio.Client.Models.Svc
{
    public class MemorialLaunchRequest : RequestBase
    {
        public string Codename { get; set; }
    }
}
