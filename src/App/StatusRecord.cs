/*
 * A titled status record with seven integer counters and a last-updated timestamp, all settable
 * without validation.
 */
using System;

namespace App
{
    public class StatusRecord
    {
        public string Title { get; set; }
        public int Level { get; set; }
        public int Rank { get; set; }
        public int Score { get; set; }
        public int Total { get; set; }
        public int Bonus { get; set; }
        public int Penalty { get; set; }
        public int Limit { get; set; }
        public DateTime LastUpdated { get; set; }
    }
}
