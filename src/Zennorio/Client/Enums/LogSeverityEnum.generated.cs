/*
 * Each severity is a distinct power of two, so each uses a single bit, but no Flags attribute is
 * declared.
 */
namespace Zennorio.Client.Enums
{
    public enum LogSeverityEnum
    {
        None = 0,
        Critical = 1,
        Error = 2,
        Warning = 4,
        Information = 8,
        Verbose = 16,
    }
}
