/*
 * Puts a guard around each reporting override of the base logger: it calls the base method,
 * discards any exception, and breaks into an attached debugger so failures show up while
 * debugging. Reporting errors therefore never reach the game code that calls these methods. The
 * two protected hooks are the only code here that sends data out. Exceptions go to App Center
 * Crashes, and events go to App Center Analytics, each with its string dictionary attached as
 * properties.
 */
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Zennorio.Client.Enums;
using Android.App;

namespace App;

public class AnalyticsReporter : AnalyticsLogger
{

    /// <summary>
    /// Stored from the constructor and not read anywhere in this class.
    /// </summary>
    private Android.App.Activity _activity;
    public AnalyticsReporter(IUserSession session, IDeviceInfo deviceInfo, Android.App.Activity activity) : base(session, deviceInfo) => this._activity = activity;

    /// <summary>
    /// Every public override below follows this pattern, so a reporting call returns normally even
    /// when the base logic throws; outside a debugger the failure is lost without a trace.
    /// </summary>
    public override void Notify(string report, bool isError)
    {
        try
        {
            base.Notify(report, isError);
        }
        catch
        {
            if (Debugger.IsAttached) Debugger.Break();
        }
    }

    public override void RecordDeployment(int count, string? name, DateTime? time, string? first, string? second)
    {
        try { base.RecordDeployment(count, name, time, first, second); }
        catch { if (Debugger.IsAttached) Debugger.Break(); }
    }

    public override void SetFlags(bool first, bool second)
    {
        try { base.SetFlags(first, second); }
        catch { if (Debugger.IsAttached) Debugger.Break(); }
    }

    public override void RecordSpend(InGameCurrencyEnum qreditsCurrency, string? item, int energy)
    {
        try
        {
            base.RecordSpend(qreditsCurrency, item, energy);
        }
        catch
        {
            if (Debugger.IsAttached) Debugger.Break();
        }
    }

    public override void SetLevel(int level)
    {
        try { base.SetLevel(level); }
        catch { if (Debugger.IsAttached) Debugger.Break(); }
    }

    public override void SetName(int id, string? fieldName)
    {
        try { base.SetName(id, fieldName); }
        catch { if (Debugger.IsAttached) Debugger.Break(); }
    }

    public override void SetCounts(int fieldEnum, int currentValue)
    {
        try { base.SetCounts(fieldEnum, currentValue); }
        catch { if (Debugger.IsAttached) Debugger.Break(); }
    }

    public override void RecordPurchase(double price, string? productId, InGameCurrencyEnum currency, int amount)
    {
        try { base.RecordPurchase(price, productId, currency, amount); }
        catch { if (Debugger.IsAttached) Debugger.Break(); }
    }

    public override void SetBalance(double balance)
    {
        try { base.SetBalance(balance); }
        catch { if (Debugger.IsAttached) Debugger.Break(); }
    }

    /// <summary>
    /// Sends the exception and its dictionary to App Center Crashes, where they appear as a handled
    /// error, not as a crash.
    /// </summary>
    protected override void SendException(Exception ex, Dictionary<string, string> dictionary)
    {
        Crashes.TrackError(ex, dictionary);
    }

    /// <summary>
    /// Sends the message to App Center Analytics as the event name, with the dictionary as its
    /// properties.
    /// </summary>
    protected override void SendEvent(string message, Dictionary<string, string> dictionary)
    {
        Analytics.TrackEvent(message, dictionary);
    }
}
