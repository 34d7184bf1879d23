/*
 * Converts NavPages values to and from their member names. Parsing never throws to the caller:
 * when it fails, it traces the error and returns a fallback page.
 */
using Zennorio.Client.Events;
using System;
using System.Diagnostics;
using Zennorio.Client.Enums;

namespace App
{
    public static class NavPageConverter
    {
        public static String GetPageName(global::Zennorio.Client.Events.NavPages page)
        {
            // Enum.GetName returns null for a value that matches no declared member.
            return Enum.GetName(typeof(global::Zennorio.Client.Events.NavPages), page);
        }

        public static global::Zennorio.Client.Events.NavPages ParsePage(String pageName)
        {
            try
            {
                // Parsing ignores case. A numeric string also parses, even when no member has that
                // value.
                return (global::Zennorio.Client.Events.NavPages) Enum.Parse(typeof(global::Zennorio.Client.Events.NavPages), pageName, true);
            }
            catch (Exception ex)
            {
                // Null, empty or unknown names land here. The message is traced, the debugger
                // breaks only if one is attached, and UnhandledApplicationException is returned in
                // place of an exception.
                TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, StringTable.GetString(1178312) + ex.Message);

                if (Debugger.IsAttached)
                    Debugger.Break();
                return global::Zennorio.Client.Events.NavPages.UnhandledApplicationException;
            }
        }
    }
}
