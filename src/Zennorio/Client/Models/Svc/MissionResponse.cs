/*
 * Response to a mission action: the player's current daily, primary and secondary missions, and a
 * MissionRewardDto. That reward carries the cubes, qredits and star count awarded, and whether it
 * came from the daily mission.
 */
namespace Zennorio.Client.Models.Svc
{
    public class MissionResponse : ResponseBase
    {
        public MissionSummary MissionSummary { get; set; }
        public MissionRewardDto MissionReward { get; set; }
    }

    public class MissionRewardDto
    {
        public int MissionId { get; set; }     
        public string Title { get; set; }
        public string Message { get; set; }
        public int MissionActionId { get; set; }
        public int CubesAwarded { get; set; }
        public int QreditsAwarded { get; set; }
        public int Stars { get; set; }
        public bool IsDaily { get; set; }
    }
}
