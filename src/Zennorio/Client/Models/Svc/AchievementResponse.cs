/*
 * Achievement data as received from the service: medal and group ids, names, images, display
 * ordering, rank points, award time and progress levels.
 */
using System;

namespace Zennorio.Client.Models.Svc
{
    public class AchievementResponse
    {
        public Int32 MedalId { get; set; }
        public Int32 GroupId { get; set; }
        public string GroupName { get; set; }
        public string GroupHeaderImage { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string DisabledImageUrl { get; set; }
        public Int32 RankPoints { get; set; }
        public Int32 GroupDisplayOrder { get; set; }
        public Int32 DisplayOrder { get; set; }
        public string AwardedOn { set; get; } //UTC
        /// <summary>
        /// CurrentLevel is a long while TargetLevel is an Int32; Achievement compares them and
        /// casts the capped value to int.
        /// </summary>
        public long CurrentLevel { set; get; }
        public Int32 TargetLevel { get; set; }
    }
}
