/*
 * Contract for one timed action: Timeout and IsRepeating configure it, Schedule and Cancel control
 * it, and the flags report its state.
 */
using System;

namespace App
{
    public interface IScheduledAction
    {
        TimeSpan Timeout { get; set; }
        bool IsRepeating { get; set; }
        void Schedule(Action action);
        void Cancel();
        bool IsActive { get; set; }
        string Tag { get; }
        bool IsExpired { get; }
        bool IsCancelled { get; }
    }
}
