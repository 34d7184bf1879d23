/*
 * Contract for reporting errors, warnings and info; the exception argument is optional and
 * defaults to null.
 */
namespace App
{
    public interface IErrorReporter
    {
        void ReportError(string message, System.Exception ex = null);
        void ReportWarning(string message, System.Exception ex = null);
        void ReportInfo(string message);
    }
}
