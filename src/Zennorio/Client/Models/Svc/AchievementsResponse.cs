/*
 * Response pairing a player id with that player's list of Achievement objects.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class AchievementsResponse : ResponseBase
    {
        public int PlayerId { get; set; }
        public List<Achievement> AchievementList { get; set; }
    }
}
