/*
 * Groups the player's daily, primary and secondary MissionRecord slots. Each slot comes with the
 * minutes until a next mission is available in it.
 */
namespace Zennorio.Client.Models.Svc
{
    public class MissionSummary
    {
        public MissionRecord DailyMission { get; set; }
        public MissionRecord PrimaryMission { get; set; }
        public MissionRecord SecondaryMission { get; set; }
        public int DailyMinutesUntilNextMissionAvailable { get; set; }
        public int PrimaryMinutesUntilNextMissionAvailable { get; set; }
       
        public int SecondaryMinutesUntilNextMissionAvailable { get; set; }
    }
}
