/*
 * Tactical response data: a zone and its tunnel zone, damage and shield percentages, bot limits
 * and current bot counts for boosters and strengthening, and per-family formation counts.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class TacticalResponse : ResponseBase
    {
        public ZoneResponse Zone { get; set; }
        public double ZoneDamagePct { get; set; }
        public double ZoneShieldPct { get; set; }
        public int BoostersMaxBots { get; set; }
        public int StrengthenMaxBots { get; set; }
        public int BoostersCurrentBots { get; set; }
        public int StrengthenCurrentBots { get; set; }
        public ZoneResponse TunnelZone { get; set; }
        public List<FormationFamilyCount> Formations { get; set; }
    }
    /// <summary>
    /// Pairs a formation family id with its count.
    /// </summary>
    public class FormationFamilyCount
    {
        public int FormationFamilyId { get; set; }
        public int Count { get; set; }
    }
}
