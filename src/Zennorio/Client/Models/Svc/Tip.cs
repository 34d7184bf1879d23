/*
 * Holds a tip's text, its priority, and its start and end dates.
 */
using System;

namespace Zennorio.Client.Models.Svc
{
    public class Tip
    {
        public string Text { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int Priority { get; set; }
    }
}
