/*
 * Receives server messages through Publish, picks a handler by each message's runtime type, and
 * writes the data into shared state in AppContext before passing it on to game-state screens.
 * Screen updates are guarded by the matching IsXCreated flag, so a message that arrives before a
 * screen exists only updates the stored state. The instance is registered with the logger on
 * construction and released in its finalizer.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Zennorio.Client.Enums;
using Zennorio.Client.Models;
using Zennorio.Client.Models.Svc;
using Zennorio.Client.Models.Storage;

namespace App
{
    public class ServerResponseHandler : IMessageBus
    {
        public ServerResponseHandler()
        {
            AppContext.Services.Logger.Track(this);
        }

        ~ServerResponseHandler()
        {
            AppContext.Services.Logger.Release(this);
        }

        /// <summary>
        /// The first matching type wins; messages of any other type are ignored.
        /// </summary>
        public void Publish(object message)
        {
            if (message is HudResponse hr) HandleMessage(hr);
            else if (message is PlayerInventoryResponse pr) HandleMessage(pr);
            else if (message is PlayerScopeUpgradesResponse psr) HandleMessage(psr);
            else if (message is Zone zone) HandleMessage(zone);
            else if (message is MapLayerState location) HandleMessage(location);
            else if (message is Content content)
            {
                // The content is stored before the check, so the profile keeps it even when no
                // launch screen exists.
                AppContext.Services.Profile.CurrentContent = content;

                if (!AppContext.GameState.IsNewLaunchCreated) return;

                var fms = AppContext.GameState.NewLaunch.FormationModels;
                int fmCount = (fms != null) ? fms.Count : 0;
                // Pauses an attached debugger only when the launch screen already has formation
                // models; without a debugger nothing happens.
                if (fmCount > 0 && Debugger.IsAttached) Debugger.Break();
            }
            else if (message is CubesToCreditsExchangeRate creR)
            {
                // Same pattern: the profile always gets the rate, and the store only gets it if it
                // has been created.
                AppContext.Services.Profile.ExchangeRate = creR;

                if (!AppContext.GameState.IsStoreCreated) return;

                AppContext.GameState.Store.UpdateExchangeRate(creR);
            }
            else if (message is TextModel cap)
                HandleMessage(cap);
        }

        private void HandleMessage(TextModel cap)
        {
            // Falls back to the settings text when the message or its text is null, and always
            // passes -1 as the second argument.
            AppContext.GameState.ResetSession(cap?.Text ?? SettingsStore.Instance.SettingValue13, -1);
        }

        private void HandleMessage(HudResponse hudResponse)
        {
            DateTime serverTime = DateTime.UtcNow;
            // Parsing uses the invariant format and converts to UTC; a positive result means the
            // server's time is earlier than the local clock, and a null or unparseable time gives
            // 0.
            if (DateTime.TryParse(hudResponse.ServerTimeUTC
                                , CultureInfo.InvariantCulture.DateTimeFormat
                                , DateTimeStyles.AdjustToUniversal
                                , out serverTime))
                hudResponse.ServerIsBehindBySeconds = (DateTime.UtcNow - serverTime).TotalSeconds;
            else hudResponse.ServerIsBehindBySeconds = 0;

            bool playerLevelChanged = false;
            // A change counts only when a level was already stored (above 0) and the new one is
            // higher, so the first HUD after start and any drop in level don't trigger it; it must
            // be read before ApplyHud overwrites the stored values.
            if (AppContext.GameState.Hud.CurrentLevel > 0
             && AppContext.GameState.Hud.CurrentLevel < hudResponse.Level)
                playerLevelChanged = true;

            // gold status
            if (AppContext.GameState.Hud.WeekKillCount < 1000000)
            {
                // The prize shows when the weekly count crosses 1,000,000 by a step under 100,000:
                // going from 950,000 to 1,020,000 shows it, while going from 0 to 1,200,000 does
                // not.
                if (hudResponse.WeekKillCount >= 1000000
                 && hudResponse.WeekKillCount - AppContext.GameState.Hud.WeekKillCount < 100000)
                {
                    PrizeDto prize = new PrizeDto()
                    {
                        Title = SettingsStore.Instance.Value52.ToUpper(),
                        Message = SettingsStore.Instance.SettingText033,
                        ImageEnum = ImageEnum.ICN_GOLDSTATUS,
                    };
                    AppContext.Services.Navigation.ShowPrize(prize);
                }
            }

            // now store
            AppContext.GameState.Hud.ApplyHud(hudResponse);

            // Purchase state is reset on every HUD response, not only when the level changes.
            if (AppContext.GameState.IsNewScopeCreated)
                AppContext.GameState.NewScope.ResetAllPurchaseState();

            if (playerLevelChanged && AppContext.GameState.IsNewScopeCreated)
                AppContext.GameState.NewScope.UpdateUpgradesForLevel(hudResponse.Level);

            // Reads the Hud after ApplyHud has run, so it gets whatever that call stored.
            if (AppContext.GameState.IsNewLaunchCreated && playerLevelChanged)
                AppContext.GameState.NewLaunch.OnLevelChanged(
                    AppContext.GameState.Hud.CurrentLevel,
                    AppContext.GameState.Hud.CurrentBotCount,
                    AppContext.GameState.Hud.CurrentEnergyCount,
                    true
                );

            if (AppContext.GameState.IsStoreCreated)
                AppContext.GameState.Store.UpdateCubeExchangeAvailability(hudResponse.Cubes);
        }

        private void HandleMessage(PlayerInventoryResponse invResponse)
        {
            // A null entry list leaves the stored inventory untouched, while an empty one clears
            // it.
            if (invResponse.Entries == null) return;

            // Clear followed by AddRange replaces the whole inventory instead of merging.
            AppContext.Services.Profile.Inventory.Clear();
            AppContext.Services.Profile.Inventory.AddRange(invResponse.Entries);

            if (AppContext.GameState.IsNewScopeCreated) AppContext.GameState.NewScope.RefreshConsumableQuantities();
            if (AppContext.GameState.IsNewLaunchCreated) AppContext.GameState.NewLaunch.OnInventoryChanged(AppContext.Services.Profile.Inventory, true);
        }

        private void HandleMessage(PlayerScopeUpgradesResponse upResponse)
        {
            // Compared before the stored value is overwritten below; otherwise the change could
            // never be seen.
            bool missileRangeChanged = AppContext.Services.Profile.ScopeUpgrades.MissileRangeBonusMiles != upResponse.MissileRangeBonusMiles;

            AppContext.Services.Profile.ScopeUpgrades.Entries.Clear();
            AppContext.Services.Profile.ScopeUpgrades.Entries.AddRange(upResponse.Entries);
            AppContext.Services.Profile.ScopeUpgrades.BonusScopeRegenDayPct = upResponse.BonusScopeRegenDayPct;
            AppContext.Services.Profile.ScopeUpgrades.MissileRangeBonusMiles = upResponse.MissileRangeBonusMiles;
            AppContext.Services.Profile.ScopeUpgrades.BotRegenUpgradeExpiresUtc = upResponse.RegenUpgradeExpiresUtc;

            if (!AppContext.GameState.IsNewLaunchCreated) return;

            // Only one of the two launch-screen updates runs, and a range change takes priority
            // over the upgrade list refresh.
            if (missileRangeChanged)
                AppContext.GameState.NewLaunch.OnMissileRangeChanged();
            else
                AppContext.GameState.NewLaunch.OnUpgradeInventoryChanged(AppContext.Services.Profile.ScopeUpgrades.Entries, true);
        }

        private void HandleMessage(Zone message)
        {
            bool isCurrentZone = message.IsCurrent;

            // Only the zone flagged as current replaces the profile's current zone; other zones
            // still update the screens below.
            if (isCurrentZone)
                AppContext.Services.Profile.CurrentZone = message;

            if (AppContext.GameState.IsMapOverlayCreated && AppContext.GameState.MapOverlay.ActiveZone?.ZoneId == message.ZoneId)
                AppContext.GameState.MapOverlay.SetActiveZone(message);

            if (AppContext.GameState.IsTacticalCreated)
            {
                if (AppContext.GameState.Tactical.Zone.ZoneId == message.ZoneId)
                    AppContext.GameState.Tactical.Zone.ApplyZone(message);
                // A missing tunnel zone compares as 0.
                if ((AppContext.GameState.Tactical.TunnelZone?.ZoneId ?? 0) == message.ZoneId)
                    AppContext.GameState.Tactical.TunnelZone.ApplyZone(message);
            }

            if (AppContext.GameState.IsNewLaunchCreated && AppContext.GameState.NewLaunch.TargetZone.ZoneId == message.ZoneId)
                AppContext.GameState.NewLaunch.SetZone(message);

            if (AppContext.Services.MapPins != null)
                AppContext.Services.MapPins.ApplyZoneUpdate(message);

            // Called for every zone message, whatever its id.
            if (AppContext.GameState.IsZoneListCreated)
                AppContext.GameState.ZoneList.ToggleZonePinned(message);
        }

        private void HandleMessage(MapLayerState message)
        {
            bool newData = message.IsVisible;
            // Nothing is done for a layer state that isn't visible.
            if (!newData) return;

            // now that we have the data, process it
            if (AppContext.GameState.IsRegistrationCreated)
                AppContext.GameState.Registration2.CheckZone();

            if (AppContext.GameState.IsShooterCreated)
                AppContext.GameState.Shooter.RefreshGpsStatus();

            // Session restore depends on the services being ready, not on a screen flag.
            if (AppContext.Services.IsReady)
                AppContext.Services.MapPins.RestoreSession(message);

            if (AppContext.GameState.IsMapOverlayCreated && AppContext.GameState.MapOverlay.ActiveZone != null)
                AppContext.Services.PropertyNotifier.Notify(AppContext.GameState.MapOverlay.ActiveZone.RaiseDistanceChanged, StringTable.GetString(1109292));

            // The location is set before the accuracy rescan below.
            AppContext.Services.Storage.SetLocation(new LatLong() { Latitude = message.Latitude, Longitude = message.Longitude });

            if (AppContext.GameState.IsNewLaunchCreated)
                AppContext.Services.PropertyNotifier.Notify(AppContext.GameState.NewLaunch.Action_AccuracyRefresh, StringTable.GetString(1109292));
        }
    }

    internal static class MissionActionLabels
    {
        /// <summary>
        /// Groups mission actions into three upper-cased labels: Attack and Reinforce share one,
        /// six joining or capturing actions share another, and Harvest has its own. Any other value
        /// gives an empty string.
        /// </summary>
        internal static string GetActionLabel(MissionActionEnum context)
        {
            switch (context)
            {
                case MissionActionEnum.Attack:
                case MissionActionEnum.Reinforce:
                    return SettingsStore.Instance.SettingText353.ToUpper();

                case MissionActionEnum.TakePart:
                case MissionActionEnum.Stack:
                case MissionActionEnum.Deploy:
                case MissionActionEnum.CaptureWith:
                case MissionActionEnum.Lead:
                case MissionActionEnum.Capture:
                    return SettingsStore.Instance.SettingText363.ToUpper();

                case MissionActionEnum.Harvest:
                    return SettingsStore.Instance.SettingText373.ToUpper();

                default:
                    return string.Empty;
            }
        }
    }
}
