/*
 * The Xamarin.Forms application class: it picks the first page from session state, platform and
 * device idiom, and handles the start, sleep and resume lifecycle. The static LastActiveTime is
 * shared state: OnStart and RestoreMainPage set it, and OnSleep reads it to decide whether to
 * refresh the map position. OnSleep pauses location tracking and OnResume resumes it before
 * RestoreMainPage either refreshes the current MapPage or replaces it. Setting LayoutScale also
 * sets two MapPage sizes, and the version properties expose this assembly's version.
 */
using Zennorio.Client.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Application = Xamarin.Forms.Application;

namespace App
{
  public class App2 : Application
  {
    /// <summary>
    /// Holds UTC time, so the 10-second check in OnSleep compares it against DateTime.UtcNow.
    /// </summary>
    private static DateTime lastActiveTime;
    private static double layoutScale;
    private static double referenceWidth;
    private static double referenceHeight;
    private static float referenceDensity;

    public static DateTime LastActiveTime
    {
      get => App2.lastActiveTime;
      set => App2.lastActiveTime = value;
    }

    public static double LayoutScale
    {
      get => App2.layoutScale;
      // MapPage sizes are derived here: a scale of 2.0 gives BaseUnit 0.3 and FooterOffset 0.58.
      // Writing the field directly would leave them stale.
      set
      {
        App2.layoutScale = value;
        MapPage.BaseUnit = value * 0.15;
        MapPage.FooterOffset = value * 0.29;
      }
    }

    public static double ReferenceWidth
    {
      get => App2.referenceWidth;
      set => App2.referenceWidth = value;
    }

    public static double ReferenceHeight
    {
      get => App2.referenceHeight;
      set => App2.referenceHeight = value;
    }

    public static float ReferenceDensity
    {
      get => App2.referenceDensity;
      set => App2.referenceDensity = value;
    }

    // The app's version, read once from this assembly: VersionText is the whole
    // "major.minor.build.revision" text, and VersionMajor to VersionRevision are its four numbers,
    // which the settings page shows one by one.
    private static readonly Version version = typeof(App2).Assembly.GetName().Version;

    public static string VersionText => App2.version.ToString();

    public static string VersionMajor => App2.version.Major.ToString();

    public static string VersionMinor => App2.version.Minor.ToString();

    public static string VersionBuild => App2.version.Build.ToString();

    public static string VersionRevision => App2.version.Revision.ToString();

    /// <summary>
    /// The checks run in order and the first match sets MainPage. A linked session gets a message
    /// only on one platform, and elsewhere gets an empty StatsPage. If no branch matched, MainPage
    /// is still null and becomes a MapPage.
    /// </summary>
    public App2()
    {
      AppContext.Services.Logger.RecordSample(1000, StringTable.GetString(7270));
      if (AppContext.Services.Session.IsVerified)
      {
        this.MainPage = new StatsPage() { Message = StringTable.GetString(7292) };
      }
      else if (AppContext.Services.Session.IsLinked)
      {
        StatsPage noticePage = new StatsPage();
        if (Device.RuntimePlatform == StringTable.GetString(7308))
          noticePage.Message = AppContext.Services.Session.DisplayName;
        this.MainPage = noticePage;
      }
      else if (Device.RuntimePlatform == StringTable.GetString(7308) && !AppContext.Services.Session.IsActive)
      {
        this.MainPage = new StatsPage() { Message = StringTable.GetString(7300) };
      }
      else if (Device.RuntimePlatform == StringTable.GetString(7375) && (Device.Idiom == TargetIdiom.Desktop || Device.Idiom == TargetIdiom.TV))
      {
        this.MainPage = new StatsPage() { Message = StringTable.GetString(7363) };
      }
      AppContext.Services.Logger.RecordSample(2000, StringTable.GetString(7270));
      if (this.MainPage == null)
        this.MainPage = new MapPage();
      AppContext.Services.Logger.RecordSample(3000, StringTable.GetString(7270));
    }

    /// <summary>
    /// Stamps the active time and turns on the iOS-specific setting that handles control updates on
    /// the main thread.
    /// </summary>
    protected override void OnStart()
    {
      AppContext.Services.Logger.RecordSample(1, StringTable.GetString(7376));
      App2.LastActiveTime = DateTime.UtcNow;
      TraceWriter.WriteTrace(ProgramTraceType.AppState, StringTable.GetString(7376));
      Xamarin.Forms.PlatformConfiguration.iOSSpecific.Application.SetHandleControlUpdatesOnMainThread(Application.Current.On<iOS>(), true);
      AppContext.Services.Logger.RecordSample(2, StringTable.GetString(7376));
    }

    /// <summary>
    /// Starts the save on the thread pool and returns at once, so the second sample marks only the
    /// launch, not the save's end.
    /// </summary>
    public static void RunSavePropertiesInBackground()
    {
      AppContext.Services.Logger.RecordSample(1, StringTable.GetString(7400));
      Task.Run(new Func<Task>(App2.SavePropertiesAsync));
      AppContext.Services.Logger.RecordSample(2, StringTable.GetString(7400));
    }

    /// <summary>
    /// The profile save is not awaited, and its failures are reported at Warning severity. Location
    /// is paused here and resumed in OnResume.
    /// </summary>
    protected override void OnSleep()
    {
      TraceWriter.WriteTrace(ProgramTraceType.AppState, StringTable.GetString(7420));
      AppContext.Services.Animations.Dim();
      AppContext.Services.Animations.Glow();
      AppContext.Services.Location.Pause();
      SafeTaskRunner.FireAndForget(new Func<Task>(AppContext.Services.Profile.SaveAsync), StringTable.GetString(7412), LogSeverityEnum.Warning);
      DateTime lastActive = App2.LastActiveTime;
      // A refresh needs all three conditions. For example, if LastActiveTime was set 15 seconds
      // ago, the first condition holds.
      if (lastActive.AddSeconds(10.0) < DateTime.UtcNow && AppContext.GameState.Hud.IsAuthenticated && AppContext.Services.Navigation.IsStackEmpty)
      {
        AppContext.GameState.RefreshMapPosition();
        return;
      }
      if (Device.RuntimePlatform != StringTable.GetString(7429) && Debugger.IsAttached)
        Debugger.Break();
    }

    /// <summary>
    /// Location resumes before the page is restored, so a refreshed MapPage can use live positions.
    /// </summary>
    protected override void OnResume()
    {
      AppContext.Services.Logger.RecordSample(1, StringTable.GetString(7449));
      AppContext.Services.Location.Resume();
      base.OnResume();
      this.RestoreMainPage();
      AppContext.Services.Logger.RecordSample(2, StringTable.GetString(7449));
    }

    /// <summary>
    /// A verified session always gets a new StatsPage. Otherwise only a MapPage is handled, and any
    /// other page is left in place. An active MapPage is polled for up to 5 seconds until
    /// IsRefreshing is true, then RefreshData runs once. If that never happens, or the page is
    /// inactive, a new MapPage replaces it.
    /// </summary>
    private void RestoreMainPage()
    {
      AppContext.Services.Logger.RecordSample(1, StringTable.GetString(7440));
      App2.LastActiveTime = DateTime.UtcNow;
      TraceWriter.WriteTrace(ProgramTraceType.AppState, StringTable.GetString(7482));
      if (AppContext.Services.Session.IsVerified)
      {
        this.MainPage = new StatsPage() { Message = StringTable.GetString(7467) };
        return;
      }
      bool refreshed = false;
      MapPage mapPage = this.MainPage as MapPage;
      if (mapPage != null)
      {
        if (mapPage.IsActive)
        {
          DateTime started = DateTime.UtcNow;
          int attempts = 0;
          while (!refreshed && started.AddSeconds(5.0) > DateTime.UtcNow)
          {
            attempts++;
            if (mapPage.IsRefreshing)
            {
              refreshed = true;
              mapPage.RefreshData();
              continue;
            }
            // Starts a delay task on the thread pool, and the loop goes on checking.
            Task.Run(new Func<Task<int>>(App2.DelayAsync));
          }
          // Breaks into the debugger when more than one pass was needed.
          if (attempts > 1 && Debugger.IsAttached)
            Debugger.Break();
        }
        if (!refreshed)
        {
          if (Debugger.IsAttached)
            Debugger.Break();
          this.MainPage = new MapPage();
        }
      }
      AppContext.Services.Logger.RecordSample(2, StringTable.GetString(7440));
    }

    /// <summary>
    /// Runs the same restore as OnResume from outside the lifecycle, with samples around it.
    /// </summary>
    public void ReloadMainPage()
    {
      AppContext.Services.Logger.RecordSample(1, StringTable.GetString(7477));
      this.RestoreMainPage();
      AppContext.Services.Logger.RecordSample(2, StringTable.GetString(7477));
    }

    /// <summary>
    /// Any exception is caught here, so the task never faults. It only breaks into an attached
    /// debugger.
    /// </summary>
    private static async Task SavePropertiesAsync()
    {
      try
      {
        ((IDictionary<string, object>) Application.Current.Properties)[StringTable.GetString(7488)] = StringTable.GetString(7516);
        await Application.Current.SavePropertiesAsync();
      }
      catch (Exception)
      {
        if (Debugger.IsAttached)
          Debugger.Break();
      }
    }

    /// <summary>
    /// Waits 500 ms and returns that length in milliseconds.
    /// </summary>
    private static async Task<int> DelayAsync()
    {
      await Task.Delay(500);
      return 500;
    }
  }
}
