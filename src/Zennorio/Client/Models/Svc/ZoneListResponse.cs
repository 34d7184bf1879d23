/*
 * Response holding a zone list and a count. The parameterless constructor starts Zones as an empty
 * list, but the seed constructor does not create one. Count is not tied to Zones.Count.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class ZoneListResponse : ResponseBase, IResponseBase
    {
        public ZoneListResponse(IResponseBase seed) : base(seed)
        {
        }

        public int Count { get; set; }

        public List<Zone> Zones { get; set; }

        public ZoneListResponse() : base()
        {
            Zones = new List<Zone>();
        }
    }
}
