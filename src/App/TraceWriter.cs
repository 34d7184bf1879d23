/*
 * Filters a trace by its type, then drops property-change traces whose trailing source name is
 * ignored, then pads the type's enum name; the public static fields are mutable settings read on
 * every call.
 */
using Zennorio.Client.Enums;
using System;
using System.Linq;

namespace App
{
  public static class TraceWriter
  {
    public static bool TraceEnabled = false;

    public static int MaxLineLength = 30;

    /// <summary>
    /// Types listed here skip the type filter below, so they pass it whatever TraceEnabled is.
    /// </summary>
    public static ProgramTraceType[] ErrorTraceTypes = new ProgramTraceType[]
    {
      ProgramTraceType.ServiceError,
      ProgramTraceType.UnexpectedProgramException
    };

    public static ProgramTraceType[] SuppressedTraceTypes = new ProgramTraceType[]
    {
      ProgramTraceType.ZoneHistoryList
    };

    public static string[] IgnoredSourceNames = new string[] { StringTable.GetString(1109316) };

    public static void WriteTrace(ProgramTraceType traceType, string message)
    {
      if (SuppressedTraceTypes.Length != 0 && !ErrorTraceTypes.Contains(traceType))
      {
        // Returns when TraceEnabled equals list membership: with TraceEnabled false, only listed
        // types continue; with true, listed types are dropped.
        if (TraceEnabled == SuppressedTraceTypes.Contains(traceType))
          return;
      }

      int separatorIndex = message.LastIndexOf(StringTable.GetString(1109314));
      if (traceType == ProgramTraceType.NotifyPropertyChanged && IgnoredSourceNames.Length != 0 && separatorIndex > -1)
      {
        // The substring starts at the separator's index, so it includes the separator before
        // trimming.
        string sourceName = message.Substring(separatorIndex).Trim();
        if (IgnoredSourceNames.Contains(sourceName, StringComparer.CurrentCultureIgnoreCase))
          return;
      }

      string traceName = Enum.GetName(typeof(ProgramTraceType), traceType);
      // Appends one separator per pass from the name length up to MaxLineLength inclusive: a
      // 12-character name with limit 30 gets 19 appends.
      for (int length = traceName.Length; length <= MaxLineLength; length++)
        traceName += StringTable.GetString(1109314);
    }
  }
}
