/*
 * Contract for persisted app state. Settings, session, content, error queue, zone history and
 * muted players each have a load and save pair; beside these are SaveAllAsync, a key-value
 * SaveValueAsync and a running totals pair. SaveContentAsync is the only save that returns a
 * value. ReadTotals fills its two ref arguments, so callers must pass variables that already hold
 * values.
 */
using System.Threading.Tasks;
using Zennorio.Client.Models.Storage;
using Content = Zennorio.Client.Models.Svc.Content;

namespace App
{
    public interface IStorageProvider
    {
        Task SaveAllAsync();
        Task<AppSettings> LoadSettingsAsync();
        Task<SessionState> LoadSessionAsync();
        Task<Content> LoadContentAsync();
        Task<ErrorQueue> LoadErrorQueueAsync();
        Task<ZoneHistoryState> LoadZoneHistoryAsync();
        Task<MutedPlayersState> LoadMutedPlayersAsync();

        Task SaveSettingsAsync(AppSettings settings);
        Task SaveSessionAsync(SessionState sessionState);
        Task<Content> SaveContentAsync(Content newContent);
        Task SaveErrorQueueAsync(ErrorQueue errorQueue);
        Task SaveZoneHistoryAsync(ZoneHistoryState zoneHistory);
        Task SaveMutedPlayersAsync(MutedPlayersState mutedPlayers);
        Task SaveValueAsync(string key, string value);
        void UpdateTotals(long total, int count);
        void ReadTotals(ref long total, ref int count);
    }
}
