namespace Zennorio.Client.Enums
{
    /// <summary>
    /// Ordered by severity, from no report through warnings to errors.
    /// </summary>
    public enum ExceptionReportingEnum
    {
        // Send a null report
        Ignore,
        // Send the exception and continue
        WarningSilent,
        // Send the exception and show an alert
        WarningAlert,
        // Send the exception and force crash
        ErrorSilent,
        // Send the exception and show an alert and exit
        ErrorAlert,
        InnerConsoleMessage,
        DirectConsoleMessage,
    }
}
