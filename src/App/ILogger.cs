/*
 * Contract for diagnostics: tracking and releasing object instances with a per-type count report,
 * recording samples, and timing methods with summaries. CallerMemberName fills member with the
 * calling method's name when the argument is left out, so callers normally pass only value or
 * started.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace App
{
    public interface ILogger
    {
        void Track(object instance);
        void Release(object instance);
        string GetTypeCountsReport();
        void BreakUnlessTracking();
        void BreakIfTracking();
        void RecordSample(int value = 0, [CallerMemberName] string member = null);
        void RecordSample(string message);
        void RecordMethodTiming(DateTime started, [CallerMemberName] string member = null);
        void ClearMethodStats();
        List<StatusRecord> GetMethodSummaries();
        List<NamedAmount2> GetRelativeSamples();
        /// <summary>
        /// True when called on the UI thread.
        /// </summary>
        bool IsMainThread { get; }
    }
}
