/*
 * Runs asynchronous delegates so that their exceptions are caught and logged rather than
 * propagated. Every public entry point funnels into RunLogged, RunLoggedWithArg or
 * RunSafelyCoreAsync, and every caught exception goes through LogFailure. The FireAndForget and
 * RunSafely methods start the work without handing back its task, while the Async variants let
 * callers await completion. RunSafelyCoreAsync reads profile and session state from AppContext to
 * choose between the action and a fallback.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Zennorio.Client.Enums;

namespace App
{
    public class SafeTaskRunner
    {
        /// <summary>
        /// Returns once the action first yields; later exceptions are still caught and logged, but
        /// the caller cannot observe completion.
        /// </summary>
        public static void FireAndForget(Func<Task> action, string message, LogSeverityEnum severity)
        {
            RunLogged(action, message, severity);
        }
        
        public static void FireAndForgetWithArg<T>(Func<T, Task> func,T arg, string message,LogSeverityEnum severity)
        {
            SafeTaskRunner.RunLoggedWithArg<T>(func, arg, message, severity);
        }
        
        public static async Task RunLoggedAsync(Func<Task> action,string message, LogSeverityEnum severity)
        {
            await RunLogged(action, message, severity);
        }
        public static async Task RunLoggedWithArgAsync<T>(Func<T, Task> func,T arg, string message, LogSeverityEnum severity)
        {
            await RunLoggedWithArg<T>(func,arg, message, severity);
        }

        protected static async Task RunLogged(Func<Task> action,string message=null, LogSeverityEnum severity = LogSeverityEnum.Verbose)
        {
            // A null action is ignored silently, with nothing logged.
            if (action != null)
            {
                try
                {
                    await action();
                }
                catch (Exception ex)
                {
                    LogFailure(message, severity, ex);
                }
            }
        }
        protected static async Task RunLoggedWithArg<T>(Func<T, Task> func, T arg, string message = null, LogSeverityEnum severity = LogSeverityEnum.Verbose)
        {
            if (func != null)
            {
                try
                {
                    await func(arg);
                }
                catch (Exception ex)
                {
                    LogFailure(message, severity, ex);
                }
            }
        }
        protected static void LogFailure(string message , LogSeverityEnum severity, Exception exception)
        {
            // A null message becomes empty, so the trace reads newline, message, newline,
            // exception text.
            var traceMessage = Environment.NewLine +  (message ?? string.Empty) + Environment.NewLine + exception.Message;
            TraceWriter.WriteTrace(ProgramTraceType.BugCatcher, traceMessage);
            // Breaking here pauses an attached debugger before the storage log is written.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
            // Logged at the caller's severity, with the exception object passed along to the
            // storage log.
            global::App.AppContext.Services.Storage.Log(severity, "LogSafe Exception Caught:" + (message ?? string.Empty) + Environment.NewLine + (exception.Message ?? string.Empty), exception);
        }
        public static void RunSafely( Func<Task> action)
        {
            
            RunSafelyCoreAsync(action, null);
        }

        public static void RunSafelyWithFallback( Func<Task> action, Func<Task> fallback)
        {
            
            RunSafelyCoreAsync(action, fallback); 
        }

        public static void RunSafelyWithCallback( Func<Task> action, Action callback )
        {
            // Wrapping the callback as a Func<Task> lets it share the fallback path, so it runs
            // only when a fallback would.
            if (callback != null)
                RunSafelyCoreAsync(action, async () => { await Task.Delay(0); callback(); });
            else
               RunSafelyCoreAsync( action, null);
        }
        
        private static async Task RunSafelyCoreAsync(Func<Task> action, Func<Task> fallback)
        {
            // Either flag forces the fallback path: with DisableAnimations or IsTrial true, the
            // action is skipped entirely.
            bool runFallback = global::App.AppContext.Services.Profile.Settings.DisableAnimations;
            if (!runFallback)
            {
                runFallback = global::App.AppContext.Services.Session.IsTrial;
            }

            // Example: both flags false and the action throws, so the failure is logged and
            // runFallback becomes true, giving the fallback a turn; if the action succeeds, the
            // fallback never runs.
            if (!runFallback && action != null)
            {
                try
                {
                    await action();
                }
                catch (Exception ex)
                {
                    LogFailure(null, LogSeverityEnum.Verbose, ex);
                    runFallback = true;
                }
            }

            // When the action is null and both flags are false, neither delegate runs.
            if (runFallback && fallback != null)
            {
                try
                {
                    await fallback();
                }
                catch (Exception ex)
                {
                    if (global::System.Diagnostics.Debugger.IsAttached) { global::System.Diagnostics.Debugger.Break(); }
                    LogFailure(null, LogSeverityEnum.Verbose, ex);
                }
            }
        }

    }
}
