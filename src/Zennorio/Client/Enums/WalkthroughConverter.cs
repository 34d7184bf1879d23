/*
 * Converts WalkthroughFamilyEnum and WalkthroughEnum values to their member names and back; each
 * parse method catches any failure, traces it, breaks into an attached debugger and returns that
 * enum's None member.
 */
using System;
using System.Diagnostics;
using App;

namespace Zennorio.Client.Enums
{
    public static class WalkthroughConverter
    {
        public static string WalkthroughFamilyE2S(WalkthroughFamilyEnum valueSet)
        {
            // Enum.GetName returns null when the value matches no named member.
            return Enum.GetName(typeof(WalkthroughFamilyEnum), valueSet);
        }

        public static WalkthroughFamilyEnum WalkthroughFamilyS2E(string valueSet)
        {
            try
            {
                // Parsing ignores case and also accepts numeric strings; a null or unknown name
                // throws and falls to the catch.
                return (WalkthroughFamilyEnum)Enum.Parse(typeof(WalkthroughFamilyEnum), valueSet, ignoreCase: true);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.Diagnostics, "WalkthroughConverter.WalkthroughFamilyS2E Exception: " + ex.Message);
                if (Debugger.IsAttached)
                {
                    // Pauses only when debugging, so the bad input can be inspected; otherwise
                    // execution continues to the fallback.
                    Debugger.Break();
                }
                return WalkthroughFamilyEnum.None;
            }
        }

        public static string WalkthroughE2S(WalkthroughEnum valueSet)
        {
            return Enum.GetName(typeof(WalkthroughEnum), valueSet);
        }

        public static WalkthroughEnum WalkthroughS2E(string valueSet)
        {
            try
            {
                return (WalkthroughEnum)Enum.Parse(typeof(WalkthroughEnum), valueSet, ignoreCase: true);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.Diagnostics, "WalkthroughConverter.WalkthroughS2E Exception: " + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return WalkthroughEnum.None;
            }
        }
    }
}
