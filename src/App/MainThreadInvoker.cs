/*
 * Moves callbacks between the Xamarin.Forms main thread and background threads, and runs timed
 * work. MainThreadInvoker's Notify overloads, NotifyWith and SyncCollection put work on the main
 * thread, and the Dispatch overloads keep it off the main thread. Most of these paths trace
 * callback exceptions through TraceWriter and do not pass them on, and posted calls are bracketed
 * by Timer traces tagged with the caller's member name. ScheduleAction runs a callback once after
 * a Task.Delay. CreateAction returns a DelayedAction, whose Device.StartTimer loop is started
 * through AppContext.Services.PropertyNotifier and stopped by Cancel. NavigationContext simply
 * holds four values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App
{
	/// <summary>
	/// Plain holder for the values passed to its constructor; every property is freely settable
	/// afterwards.
	/// </summary>
	internal class NavigationContext
	{
		private NavPages _navigation;
		private VisualElement _anchor;
		private bool _isEnabled;
		private Action<int> _host;

		public NavigationContext(NavPages navigation, bool isEnabled, VisualElement anchor, Action<int> host)
		{
			Navigation = navigation;
			Anchor = anchor;
			IsEnabled = isEnabled;
			Host = host;
		}

		public NavPages Navigation
		{
			get => _navigation;
			set => _navigation = value;
		}

		public VisualElement Anchor
		{
			get => _anchor;
			set => _anchor = value;
		}

		public bool IsEnabled
		{
			get => _isEnabled;
			set => _isEnabled = value;
		}

		public Action<int> Host
		{
			get => _host;
			set => _host = value;
		}
	}

	internal class DelayedAction : IScheduledAction
	{
		private TimeSpan _timeout;
		private bool _isRepeating;
		/// <summary>
		/// Set by Cancel and read at the next tick to end the timer loop; Start clears it, so a
		/// Cancel made before Schedule has no lasting effect.
		/// </summary>
		private bool _isExpired;
		/// <summary>
		/// Set true by Start while the timer loop runs and reset to false by the stopping tick;
		/// OnTimerTick treats false as "not running".
		/// </summary>
		private bool _isCancelled;
		private Action _callback;
		/// <summary>
		/// When true, InvokeCallback traces and swallows callback exceptions; when false they
		/// propagate. The constructor sets it true.
		/// </summary>
		private bool _isActive;
		private string _tag;

		/// <summary>
		/// Pairs with the Track call in the constructor, releasing this instance from the logger
		/// when it is collected.
		/// </summary>
		~DelayedAction()
		{
			AppContext.Services.Logger.Release(this);
		}

		internal DelayedAction(int seconds, int milliseconds, string tag)
		{
			IsActive = true;
			Tag = tag;
			// For example, seconds 2 and milliseconds 500 give a 2.5 second tick interval.
			Timeout = new TimeSpan(0, 0, 0, seconds, milliseconds);
			AppContext.Services.Logger.Track(this);
		}

		public TimeSpan Timeout
		{
			get => _timeout;
			set => _timeout = value;
		}

		public bool IsRepeating
		{
			get => _isRepeating;
			set => _isRepeating = value;
		}

		public bool IsExpired
		{
			get => _isExpired;
			private set => _isExpired = value;
		}

		public bool IsCancelled
		{
			get => _isCancelled;
			private set => _isCancelled = value;
		}

		/// <summary>
		/// Requires a non-zero Timeout and a callback. Calling it again while the loop runs
		/// replaces the callback without starting a second timer, because Start checks IsCancelled.
		/// </summary>
		public void Schedule(Action callback)
		{
			if (Timeout.TotalMilliseconds == 0.0)
			{
				throw new InvalidOperationException(StringTable.GetString(18152));
			}

			if (callback == null)
			{
				throw new InvalidOperationException(StringTable.GetString(18170));
			}

			_callback = callback;
			AppContext.Services.PropertyNotifier.Notify(Start, StringTable.GetString(18186));
		}

		/// <summary>
		/// Timer callback for Device.StartTimer, where the return value decides whether the timer
		/// fires again.
		/// </summary>
		private bool OnTimerTick()
		{
			// Stop branch, taken after Cancel or when the loop is not marked running; it resets
			// both flags and drops the callback so Schedule can start a fresh loop.
			if (IsExpired || !IsCancelled)
			{
				IsCancelled = false;
				IsExpired = false;
				_callback = null;
				return false;
			}

			// A repeating action runs its callback on the thread pool so the tick returns at once;
			// otherwise the callback runs inside the tick.
			if (IsRepeating)
			{
				Task.Run(RunCallback);
			}
			else
			{
				InvokeCallback();
			}

			// Returning true keeps the timer firing every Timeout, for non-repeating actions too;
			// the loop ends only at the first tick after Cancel.
			return true;
		}

		private void InvokeCallback()
		{
			if (IsActive)
			{
				try
				{
					_callback();
				}
				catch (Exception ex)
				{
					TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(18176) + ex.Message);
					if (Debugger.IsAttached) Debugger.Break();
				}
			}
			else
			{
				// Exceptions here escape to whichever caller ran the callback: the timer tick or
				// the Task.Run task.
				_callback();
			}
		}

		/// <summary>
		/// Takes effect only at the next tick, so the callback can still run once more if a tick is
		/// already under way.
		/// </summary>
		public void Cancel()
		{
			IsExpired = true;
		}

		public bool IsActive
		{
			get => _isActive;
			set => _isActive = value;
		}

		public string Tag
		{
			get => _tag;
			private set => _tag = value;
		}

		/// <summary>
		/// The IsCancelled guard ensures that only one Device timer is started per running loop.
		/// </summary>
		private void Start()
		{
			if (!IsCancelled)
			{
				IsCancelled = true;
				IsExpired = false;
				Device.StartTimer(Timeout, OnTimerTick);
			}
		}

		private void RunCallback()
		{
			InvokeCallback();
		}
	}

	/// <summary>
	/// Stateless helper: each call captures its callback and arguments in a closure, and callerName
	/// is filled by the compiler with the calling member's name.
	/// </summary>
	public class MainThreadInvoker : IPropertyRaiser
	{
		/// <summary>
		/// Runs the callback inline when already on the main thread; otherwise it posts the
		/// callback and returns before the callback runs. In both cases exceptions are traced,
		/// break into an attached debugger, and are swallowed.
		/// </summary>
		public void Notify(Action callback, [CallerMemberName] string callerName = null)
		{
			if (AppContext.Services.Logger.IsMainThread)
			{
				try
				{
					callback();
				}
				catch (Exception ex)
				{
					TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(18196) + ex.Message);
					if (Debugger.IsAttached) Debugger.Break();
				}
			}
			else
			{
				// The two Timer traces bracket the posted call with UTC time and milliseconds, so
				// the time spent on the main thread can be read from the trace.
				Device.BeginInvokeOnMainThread(() =>
				{
					TraceWriter.WriteTrace(ProgramTraceType.Timer,
						StringTable.GetString(18342) + DateTime.UtcNow.ToString(StringTable.GetString(18376), CultureInfo.InvariantCulture) + StringTable.GetString(18371) +
						DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(18373)));
					try
					{
						callback();
					}
					catch (Exception ex)
					{
						TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(18399) + ex.Message);
						if (Debugger.IsAttached) Debugger.Break();
					}

					TraceWriter.WriteTrace(ProgramTraceType.Timer,
						StringTable.GetString(18403) + DateTime.UtcNow.ToString(StringTable.GetString(18376), CultureInfo.InvariantCulture) + StringTable.GetString(18371) +
						DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(18373)));
				});
			}
		}

		/// <summary>
		/// Same as Notify, with the argument captured for the posted lambda; an extra trace records
		/// the moment of posting.
		/// </summary>
		public void Notify<T>(Action<T> callback, T argument, [CallerMemberName] string callerName = null)
		{
			if (AppContext.Services.Logger.IsMainThread)
			{
				try
				{
					callback(argument);
				}
				catch (Exception ex)
				{
					TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(18232) + ex.Message);
					if (Debugger.IsAttached) Debugger.Break();
				}
			}
			else
			{
				TraceWriter.WriteTrace(ProgramTraceType.Timer, StringTable.GetString(18252) + (callerName ?? StringTable.GetString(18264)));
				Device.BeginInvokeOnMainThread(() =>
				{
					TraceWriter.WriteTrace(ProgramTraceType.Timer,
						StringTable.GetString(18418) + DateTime.UtcNow.ToString(StringTable.GetString(17412), CultureInfo.InvariantCulture) + StringTable.GetString(17439) +
						DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(17425)));
					try
					{
						callback(argument);
					}
					catch (Exception ex)
					{
						TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(17451) + ex.Message);
						if (Debugger.IsAttached) Debugger.Break();
					}

					TraceWriter.WriteTrace(ProgramTraceType.Timer,
						StringTable.GetString(17471) + DateTime.UtcNow.ToString(StringTable.GetString(17412), CultureInfo.InvariantCulture) + StringTable.GetString(17439) +
						DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(17425)));
				});
			}
		}

		/// <summary>
		/// Always posts, even from the main thread, and has no try/catch, so a callback exception
		/// escapes on the main thread.
		/// </summary>
		public void NotifyWith<T>(ResultCallback<T> callback, T argument, [CallerMemberName] string callerName = null)
		{
			TraceWriter.WriteTrace(ProgramTraceType.Timer, StringTable.GetString(18258) + (callerName ?? StringTable.GetString(18286)));
			Device.BeginInvokeOnMainThread(() =>
			{
				TraceWriter.WriteTrace(ProgramTraceType.Timer,
					StringTable.GetString(17486) + DateTime.UtcNow.ToString(StringTable.GetString(17488), CultureInfo.InvariantCulture) + StringTable.GetString(17515) +
					DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(17517)));
				callback(argument);
				TraceWriter.WriteTrace(ProgramTraceType.Timer,
					StringTable.GetString(17511) + DateTime.UtcNow.ToString(StringTable.GetString(17488), CultureInfo.InvariantCulture) + StringTable.GetString(17515) +
					DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(17517)));
			});
		}

		/// <summary>
		/// Clearing and refilling happen in one posted action on the main thread. The source is
		/// enumerated only when that action runs, so a null source leaves the target empty, and
		/// completed is called after the last Add.
		/// </summary>
		public void SyncCollection<T>(IEnumerable<T> source, ObservableCollection<T> target, bool notify = true, Action completed = null)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				target.Clear();
				if (source != null)
				{
					foreach (var item in source)
					{
						target.Add(item);
					}
				}

				if (completed != null)
				{
					completed();
				}
			});
		}

		/// <summary>
		/// Returns an action that is not yet running; the caller sets IsRepeating if needed and
		/// then calls Schedule.
		/// </summary>
		public IScheduledAction CreateAction(int seconds, int milliseconds, string tag)
		{
			return new DelayedAction(seconds, milliseconds, tag);
		}

		/// <summary>
		/// A null callback is ignored. Otherwise the callback goes through Notify after the delay,
		/// so it ends up on the main thread.
		/// </summary>
		public void ScheduleAction(int seconds, int milliseconds, Action callback, string callerName, bool suppressErrors = false)
		{
			if (callback == null)
			{
				return;
			}

			// For example, seconds 1 and milliseconds 250 delay the continuation by 1.25 seconds.
			Task.Delay(new TimeSpan(0, 0, 0, seconds, milliseconds))
				.ContinueWith(task =>
				{
					// Notify already catches callback exceptions, so these handlers only see
					// failures from Notify itself.
					if (suppressErrors)
					{
						try
						{
							Notify(callback, callerName);
						}
						catch (Exception ex)
						{
							TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(17526) + ex.Message);
							if (Debugger.IsAttached) Debugger.Break();
						}
					}
					else
					{
						try
						{
							Notify(callback, callerName);
						}
						catch (Exception ex)
						{
							TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(17562) + ex.Message);
							if (Debugger.IsAttached) Debugger.Break();
							// Rethrowing faults the continuation task, which this method does not
							// return to its caller.
							throw;
						}
					}
				});
		}

		/// <summary>
		/// For a DelayedAction this only marks it, and the loop stops at its next tick; a null
		/// action throws.
		/// </summary>
		public void CancelAction(IScheduledAction action)
		{
			action.Cancel();
		}

		/// <summary>
		/// Device.StartTimer calls condition every given number of seconds and keeps doing so while
		/// it returns true; the first false return stops it.
		/// </summary>
		public void WaitUntil(int seconds, Func<bool> condition)
		{
			Device.StartTimer(new TimeSpan(0, 0, seconds), condition);
		}

		/// <summary>
		/// Mirror of Notify: runs inline when off the main thread, and from the main thread moves
		/// the callback to the thread pool, so the callback never runs on the main thread.
		/// </summary>
		public void Dispatch(Action callback, [CallerMemberName] string callerName = null)
		{
			if (!AppContext.Services.Logger.IsMainThread)
			{
				try
				{
					callback();
				}
				catch (Exception ex)
				{
					TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(18296) + ex.Message);
					if (Debugger.IsAttached) Debugger.Break();
				}
			}
			else
			{
				Task.Run(() =>
				{
					TraceWriter.WriteTrace(ProgramTraceType.Timer,
						StringTable.GetString(17597) + DateTime.UtcNow.ToString(StringTable.GetString(17615), CultureInfo.InvariantCulture) + StringTable.GetString(17606) +
						DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(17624)));
					try
					{
						callback();
					}
					catch (Exception ex)
					{
						TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(17618) + ex.Message);
						if (Debugger.IsAttached) Debugger.Break();
					}

					TraceWriter.WriteTrace(ProgramTraceType.Timer,
						StringTable.GetString(17638) + DateTime.UtcNow.ToString(StringTable.GetString(17615), CultureInfo.InvariantCulture) + StringTable.GetString(17606) +
						DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(17624)));
				});
			}
		}

		/// <summary>
		/// Generic form of Dispatch that passes argument to the callback; an extra trace records
		/// the handoff before Task.Run.
		/// </summary>
		public void Dispatch<T>(Action<T> callback, T argument, [CallerMemberName] string callerName = null)
		{
			if (!AppContext.Services.Logger.IsMainThread)
			{
				try
				{
					callback(argument);
				}
				catch (Exception ex)
				{
					TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(18316) + ex.Message);
					if (Debugger.IsAttached) Debugger.Break();
				}
			}
			else
			{
				TraceWriter.WriteTrace(ProgramTraceType.Timer, StringTable.GetString(18320) + (callerName ?? StringTable.GetString(18348)));
				Task.Run(() =>
				{
					TraceWriter.WriteTrace(ProgramTraceType.Timer,
						StringTable.GetString(17673) + DateTime.UtcNow.ToString(StringTable.GetString(17691), CultureInfo.InvariantCulture) + StringTable.GetString(17682) +
						DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(17684)));
					try
					{
						callback(argument);
					}
					catch (Exception ex)
					{
						TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(17710) + ex.Message);
						if (Debugger.IsAttached) Debugger.Break();
					}

					TraceWriter.WriteTrace(ProgramTraceType.Timer,
						StringTable.GetString(17714) + DateTime.UtcNow.ToString(StringTable.GetString(17691), CultureInfo.InvariantCulture) + StringTable.GetString(17682) +
						DateTime.UtcNow.Millisecond + (callerName ?? StringTable.GetString(17684)));
				});
			}
		}
	}
}
