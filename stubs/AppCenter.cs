// Stand-in for Microsoft App Center (Microsoft.AppCenter, .Analytics, .Crashes): Microsoft.AppCenter,
// Microsoft.AppCenter.Analytics, Microsoft.AppCenter.Crashes. Nothing is sent: once AppCenter.Start
// has started a service, its events and errors are kept in memory (before that they are dropped, as
// App Center drops them). Only the members the app calls, plus what a host or test reads back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly HashSet<Type> started = new HashSet<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            lock (started)
            {
                started.UnionWith(services);
            }
        }

        internal static bool IsStarted(Type service)
        {
            lock (started)
            {
                return started.Contains(service);
            }
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly List<(string Name, IDictionary<string, string> Properties)> events = new List<(string, IDictionary<string, string>)>();

        /// <summary>Host: the events tracked so far.</summary>
        public static IReadOnlyList<(string Name, IDictionary<string, string> Properties)> Events
        {
            get
            {
                lock (events)
                {
                    return events.ToList();
                }
            }
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Analytics)))
            {
                return;
            }
            lock (events)
            {
                events.Add((name, properties == null ? null : new Dictionary<string, string>(properties)));
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>Gives the attachments to send with the report of an earlier crash.</summary>
    public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

    public static class Crashes
    {
        private static readonly List<(Exception Error, IDictionary<string, string> Properties, ErrorAttachmentLog[] Attachments)> errors =
            new List<(Exception, IDictionary<string, string>, ErrorAttachmentLog[])>();

        /// <summary>Asked for attachments when a crash of an earlier run is reported; no run crashes into a report here.</summary>
        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        /// <summary>Host: the errors tracked so far.</summary>
        public static IReadOnlyList<(Exception Error, IDictionary<string, string> Properties, ErrorAttachmentLog[] Attachments)> Errors
        {
            get
            {
                lock (errors)
                {
                    return errors.ToList();
                }
            }
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            if (!AppCenter.IsStarted(typeof(Crashes)))
            {
                return;
            }
            lock (errors)
            {
                errors.Add((exception, properties == null ? null : new Dictionary<string, string>(properties), attachments));
            }
        }
    }

    public sealed class ErrorAttachmentLog
    {
        private ErrorAttachmentLog(string text, string fileName)
        {
            Text = text;
            FileName = fileName;
        }

        public string FileName { get; }

        public string Text { get; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) => new ErrorAttachmentLog(text, fileName);
    }

    /// <summary>The report of a crash of an earlier run.</summary>
    public sealed class ErrorReport
    {
        private ErrorReport()
        {
        }
    }
}
