/*
 * Service response describing one Atlantis event: status and tournament types, stack and battle
 * schedule, discovery, the winning faction and who discovered it first, per-faction leaderboards,
 * the zones involved and three public hints. All schedule times are strings, not parsed dates.
 */
using System.Collections.Generic;

using Zennorio.Client.Enums;
using Zennorio.Client.Models.Storage;
using Zennorio.Client.Resources;

namespace Zennorio.Client.Models.Svc
{
	public class AtlantisResponse : ResponseBase
	{
	    public int AtlantisStatus { get; set; }
	    public string BattleEndDateUtc { get; set; }
	    public string BattleStartDateUtc { get; set; }
	    public string StackStartDateUtc { get; set; }
	    /// <summary>
	    /// StackDays and BattleDays are counts held alongside the start dates; no member here
	    /// derives one from the other.
	    /// </summary>
	    public int StackDays { get; set; }
	    public int BattleDays { get; set; }
	    public int TournamentTypeId { get; set; }
	    public int NextTournamentTypeId { get; set; }
	    public string NextStackStartDateUtc { get; set; }
	    public string DiscoveryDateUtc { get; set; }
	    public string LastCachedUtc { get; set; }
	    public int WinningFactionId { get; set; }
	    public PlayerProfile FirstDiscoverdBy { get; set; }
        
        //Leaderboard
	    public List<Leaderboard> LegionTop3 { get; set; }
	    public List<Leaderboard> SwarmTop3 { get; set; }
	    public List<Leaderboard> FacelessTop3 { get; set; }
        public List<Leaderboard> AllLegion { get; set; }
        public List<Leaderboard> AllSwarm { get; set; }
        public List<Leaderboard> AllFaceless { get; set; }

	    public List<Zone> Zones { get; set; }
	    public string PublicHint1 { get; set; }
	    public string PublicHint2 { get; set; }
	    public string PublicHint3 { get; set; }
	}
}
