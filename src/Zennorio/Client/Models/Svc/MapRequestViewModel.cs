/*
 * Request for a map area given by two corner points, top-left and bottom-right, each as latitude
 * and longitude floats.
 */
using Zennorio.Client.Enums;

namespace Zennorio.Client.Models.Svc
{
    public class MapRequestViewModel : BaseHeaderRequest
    {
        public float TopLeftLatitude { get; set; }
        public float TopLeftLongitude { get; set; }

        public float BottomRightLatitude { get; set; }
        public float BottomRightLongitude { get; set; }

      
    }
}
