/*
 * Loads a tactical snapshot for one zone and exposes it as bindable properties. Refresh sets
 * IsRefreshing and passes OnTacticalResponse to the session client as its callback. That callback
 * clears the flag and applies zone data. Only on success does it copy bot counts, percentages,
 * formations and the tunnel zone, and stamp LastRefreshUtc. Response statuses go to the overlay in
 * every case. TacticalCopyText turns the current zone into a multi-line summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Models.Svc;

namespace App
{
  public class TacticalView : DateParser
  {
    /// <summary>
    /// Starts non-null so the first response can call ApplyZone on it directly.
    /// </summary>
    private ZoneViewModel zone = new ZoneViewModel();
    private double zoneDamagePct;
    private double zoneShieldPct;
    private int boostersMaxBots;
    private int strengthenMaxBots;
    private int boostersCurrentBots;
    private int strengthenCurrentBots;
    private List<FormationInfo> formations;
    private ZoneViewModel tunnelZone;
    private bool isRefreshing;
    private DateTime lastRefreshUtc;

    public ZoneViewModel Zone
    {
      get => this.zone;
      set => this.SetProperty<ZoneViewModel>(ref this.zone, value, "Zone");
    }

    public double ZoneDamagePct
    {
      get => this.zoneDamagePct;
      set
      {
        if (!this.SetProperty<double>(ref this.zoneDamagePct, value, nameof (ZoneDamagePct)))
          return;
        // The text form is re-announced only when the value actually changed, keeping bound labels
        // in step with the number.
        this.RaisePropertyChanged<string>((System.Linq.Expressions.Expression<System.Func<string>>) (() => this.ZoneDamagePctText));
      }
    }

    /// <summary>
    /// Treats the value as a fraction and truncates toward zero: 0.456 gives 45.6, then 45, shown
    /// as "45%".
    /// </summary>
    public string ZoneDamagePctText => ((int) (this.zoneDamagePct * 100.0)).ToString() + "%";

    public double ZoneShieldPct
    {
      get => this.zoneShieldPct;
      set
      {
        if (!this.SetProperty<double>(ref this.zoneShieldPct, value, nameof (ZoneShieldPct)))
          return;
        this.RaisePropertyChanged<string>((System.Linq.Expressions.Expression<System.Func<string>>) (() => this.ZoneShieldPctText));
      }
    }

    public string ZoneShieldPctText => ((int) (this.zoneShieldPct * 100.0)).ToString() + "%";

    public int BoostersMaxBots
    {
      get => this.boostersMaxBots;
      set => this.SetProperty<int>(ref this.boostersMaxBots, value, nameof (BoostersMaxBots));
    }

    public int StrengthenMaxBots
    {
      get => this.strengthenMaxBots;
      set => this.SetProperty<int>(ref this.strengthenMaxBots, value, nameof (StrengthenMaxBots));
    }

    public int BoostersCurrentBots
    {
      get => this.boostersCurrentBots;
      set => this.SetProperty<int>(ref this.boostersCurrentBots, value, nameof (BoostersCurrentBots));
    }

    public int StrengthenCurrentBots
    {
      get => this.strengthenCurrentBots;
      set => this.SetProperty<int>(ref this.strengthenCurrentBots, value, nameof (StrengthenCurrentBots));
    }

    /// <summary>
    /// Computed on each read from the current counts; with both still at their default zero it is
    /// already true (0 &gt;= 0).
    /// </summary>
    public bool BoosterMaxReached => this.BoostersCurrentBots >= this.BoostersMaxBots;

    public bool StrengthenMaxReached => this.StrengthenCurrentBots >= this.StrengthenMaxBots;

    public List<FormationInfo> Formations
    {
      get => this.formations;
      // Each successful response replaces the whole list with a newly built one.
      private set => this.formations = value;
    }

    /// <summary>
    /// False both when there is no tunnel zone and when its ZoneId is 0.
    /// </summary>
    public bool ShowTunnelZone => this.TunnelZone != null && this.TunnelZone.ZoneId != 0;

    public ZoneViewModel TunnelZone
    {
      get => this.tunnelZone;
      set => this.SetProperty<ZoneViewModel>(ref this.tunnelZone, value, "TunnelZone");
    }

    public bool IsRefreshing
    {
      get => this.isRefreshing;
      set => this.SetProperty<bool>(ref this.isRefreshing, value, "IsRefreshing");
    }

    public DateTime LastRefreshUtc
    {
      get => this.lastRefreshUtc;
      set => this.SetProperty<DateTime>(ref this.lastRefreshUtc, value, "LastRefreshUtc");
    }

    /// <summary>
    /// IsRefreshing stays true until the callback runs.
    /// </summary>
    public void Refresh(int zoneId)
    {
      this.IsRefreshing = true;
      AppContext.Api.SessionClient.FetchTactical(zoneId, new ResultCallback<TacticalResponse>(this.OnTacticalResponse));
    }

    private void OnTacticalResponse(TacticalResponse response)
    {
      // Cleared before anything else so a failed response also ends the refreshing state. The zone
      // is applied even when Success is false.
      this.IsRefreshing = false;
      this.Zone.ApplyZone(response.Zone);
      if (response.Success)
      {
        this.BoostersMaxBots = response.BoostersMaxBots;
        this.StrengthenMaxBots = response.StrengthenMaxBots;
        this.BoostersCurrentBots = response.BoostersCurrentBots;
        this.ZoneShieldPct = response.ZoneShieldPct;
        this.ZoneDamagePct = response.ZoneDamagePct;
        this.StrengthenCurrentBots = response.StrengthenCurrentBots;
        // Each family count becomes one FormationInfo holding the family id and its quantity.
        this.Formations = response.Formations.Select<FormationFamilyCount, FormationInfo>((Func<FormationFamilyCount, FormationInfo>) (familyCount => new FormationInfo()
        {
          FamilyId = familyCount.FormationFamilyId,
          Quantity = familyCount.Count
        })).ToList<FormationInfo>();
        // An existing tunnel zone is updated in place; a missing one is created first.
        if (response.TunnelZone != null)
          (this.TunnelZone ??= new ZoneViewModel()).ApplyZone(response.TunnelZone);
        else
          this.TunnelZone = (ZoneViewModel) null;
        // Set only on success, so it marks the last successful refresh, not the last attempt.
        this.LastRefreshUtc = DateTime.UtcNow;
      }
      // Runs for failed responses too, so their statuses are still shown.
      AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
    }

    public string TacticalCopyText
    {
      get
      {
        // Stays empty when the zone has been set to null.
        string str = string.Empty;
        // Labels come from SettingsStore, and the three bot-count labels are upper-cased. Blank
        // lines split the output into capture details, id and coordinates, and bot counts.
        if (this.Zone != null)
          str = this.Zone.ZoneRegionCountryName + Environment.NewLine + SettingsStore.Instance.Text95 + ": " + this.Zone.CapturedByCodenameText + Environment.NewLine + SettingsStore.Instance.Setting09Value2 + ": " + this.Zone.LeaderCodenameText + Environment.NewLine + this.Zone.CaptureDateFullText + Environment.NewLine + Environment.NewLine + SettingsStore.Instance.CacheEntry70Text + ": " + this.Zone.ZoneId.ToString() + Environment.NewLine + SettingsStore.Instance.SettingText573 + ": " + this.Zone.Latitude.ToString() + Environment.NewLine + SettingsStore.Instance.SettingText583 + ": " + this.Zone.Longitude.ToString() + Environment.NewLine + Environment.NewLine + SettingsStore.Instance.Value66 + Environment.NewLine + SettingsStore.Instance.CacheEntry47Text.ToUpper() + ": " + this.Zone.SwarmBotCountText + Environment.NewLine + SettingsStore.Instance.SettingValue59.ToUpper() + ": " + this.Zone.LegionBotCountText + Environment.NewLine + SettingsStore.Instance.SettingValue26.ToUpper() + ": " + this.Zone.FacelessBotCountText;
        return str;
      }
    }
  }
}
