/*
 * Keeps recent client messages in a static queue that every instance shares, and each constructor
 * call replaces that queue. ReportError and ReportWarning both go through Log, which forwards to
 * telemetry only when an exception object is given.
 */
using System;
using Zennorio.Client.Enums;

namespace App;

public class RouteService : IErrorReporter
{
  private ITelemetrySink telemetrySink;
  private IStorageProvider storageProvider;

  private static IBatchQueue<string> client_exceptions;

  public RouteService(ITelemetrySink telemetrySink, IStorageProvider storageProvider, IRepositoryFactory repositoryFactory)
  {
    this.telemetrySink = telemetrySink;
    this.storageProvider = storageProvider;

    client_exceptions = repositoryFactory.CreateCollection<string>();

    AppContext.Services.Logger.Track(this);
  }

  /// <summary>
  /// Undoes the Track registration that the constructor made.
  /// </summary>
  ~RouteService()
  {
    AppContext.Services.Logger.Release(this);
  }

  public void ReportInfo(string strMessage)
  {
    client_exceptions.TryAppend(strMessage, 50, 5);

    // Calls TryTake until Count is at most 10; which entry each call removes depends on the queue.
    while (client_exceptions.Count > 10)
    {
      string str1 = null;

      client_exceptions.TryTake(out str1, 50, 5);
    }
  }

  public static string GetRecentClientExceptions()
  {
    string str1 = string.Empty;

    try
    {
      if (client_exceptions != null)
      {
        foreach (string recentClientException in client_exceptions.Items)
        {
          // Each later entry goes in front of the text built so far. Entries A, B, C in
          // enumeration order therefore read C, B, A.
          if (str1.Length != 0)
            str1 = recentClientException + "\n-------------------------------------------------\n" + str1;
          else
            str1 = recentClientException;
        }
      }

      if (str1.Length == 0)
      {
        str1 = "[No exceptions]";
      }
    }
    catch (Exception ex)
    {
      // A failure while reading the queue replaces the whole body with this fixed text.
      str1 = "GetRecentClientExceptions threw an exception";
    }

    return "BEGIN-CLIENT-EXCEPTIONS\n-------------------------------------------------\n" + str1 +
          "END-CLIENT-EXCEPTIONS\n";
  }

  public void ReportError(string strMessage, Exception exError = null)
  {
    Log(LogSeverityEnum.Error, strMessage, exError);
  }

  public void ReportWarning(string strMessage, Exception exError = null)
  {
    Log(LogSeverityEnum.Warning, strMessage, exError);
  }

  void Log(LogSeverityEnum eSeverity, string strMessage, Exception exError = null)
  {
    if (System.Diagnostics.Debugger.IsAttached)
    {
      System.Diagnostics.Debugger.Break();
    }

    try
    {
      // Calls with no exception return here, before anything is sent to telemetry.
      if (exError == null)
      {
        return;
      }

      if (telemetrySink == null)
      {
        return;
      }

      telemetrySink.Log(LogSeverityEnum.Error, strMessage ?? string.Empty, exError);
    }
    catch (Exception ex)
    {
      if (System.Diagnostics.Debugger.IsAttached)
        System.Diagnostics.Debugger.Break();
    }
  }
}
