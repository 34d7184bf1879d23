/*
 * Returns leaderboard entries along with the id and name of the country they belong to.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class CountryLeaderboardResponse : ResponseBase
    {
        public List<Leaderboard> LeaderboardItems { get; set; }

        public int CountryId { get; set; }

        public string CountryName { get; set; }
    }
}
