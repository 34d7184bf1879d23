
/*
 * Request naming the zone and formation for a launch, with auth and device text; its constructor
 * does nothing.
 */
namespace Zennorio.Client.Models.Svc
{
    public class LaunchRequest : RequestBase
    {
        public int ZoneId { get; set; }
        public int FormationId { get; set; }
        public string LaunchAuth { get; set; }
        public string DeviceInfo { get; set; }
        public LaunchRequest()
        {
        }
    }
}
