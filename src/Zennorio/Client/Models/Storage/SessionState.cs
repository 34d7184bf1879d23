/*
 * Saves the map position, as a LatLong centre and a zoom level, plus two free-form page data
 * strings.
 */
namespace Zennorio.Client.Models.Storage
{
    public class SessionState : StorageModelBase
    {
        public LatLong MapLatLon { get; set; }
        public double MapZoom { get; set; }
        public string PageData1 { get; set; }
        public string PageData2 { get; set; }
    }
}
