/*
 * Contract for UI-side helpers: running actions with the caller's member name captured, copying a
 * sequence into an ObservableCollection, and creating, scheduling, cancelling and waiting on timed
 * actions. In SyncCollection, clear defaults to true and completed to null, so a plain call passes
 * only source and target. In ScheduleAction, repeat defaults to false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace App
{
    public interface IPropertyRaiser
    {
        void Notify(Action action, [CallerMemberName] string member = null);
        void Notify<T>(Action<T> action, T value, [CallerMemberName] string member = null);
        void NotifyWith<T>(ResultCallback<T> callback, T value, [CallerMemberName] string member = null);
        void SyncCollection<T>(IEnumerable<T> source, ObservableCollection<T> target, bool clear = true, Action completed = null);
        IScheduledAction CreateAction(int interval, int delay, string tag);
        void ScheduleAction(int interval, int delay, Action action, string tag, bool repeat = false);
        void CancelAction(IScheduledAction scheduledAction);
        void WaitUntil(int timeout, Func<bool> condition);
        void Dispatch(Action action, [CallerMemberName] string member = null);
        void Dispatch<T>(Action<T> action, T value, [CallerMemberName] string member = null);
    }
}
