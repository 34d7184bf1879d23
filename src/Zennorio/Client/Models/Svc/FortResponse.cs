/*
 * Holds a fort record as received from the service: ids, owner state, place names, coordinates,
 * tank amount and type id. It has no logic; Fort builds its display values on these fields.
 */
using  Zennorio.Client.Statics;

namespace Zennorio.Client.Models.Svc
{
    public class FortResponse : ResponseBase
    {
        public int FortId { get; set; }
        public int ZoneId { get; set; }
        public int ZoneControlState { get; set; }  //0 = 50/50, 1 = legion, 2 = swarm, 3 = faceless
        public string ZoneName { get; set; }
        public string RegionName { get; set; }
        public string CountryName { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int CurrentAmountInTank { get; set; }
        public int FortTypeId { get; set; } //1=Regular, 2=HQ, 4=Fuel Depot, 8=Art
    }
}
