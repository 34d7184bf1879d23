/*
 * Persists the app's state objects as JSON strings in Android's default shared preferences, with
 * one entry per StorageFileEnum value keyed by the enum member's name. Each typed Load and Save
 * method resolves its key through GetStorageFile and hands off to LoadDataFromDisk or PutData,
 * which catch and trace every exception, so a failed read yields null and a failed write is
 * dropped. Settings loads and saves also copy the kilometre flag into DistanceDisplay.UseMetric.
 * ReadTotals and UpdateTotals keep a pair of profile values alongside a SHA-1 fingerprint of them,
 * and values that no longer match their fingerprint read back as 0 and 10000.
 */
#nullable enable
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.Preferences;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Storage;
using Zennorio.Client.Models.Svc;

namespace App
{
    internal class AppStorage : IStorageProvider
    {
        /// <summary>
        /// Only used to reach the default shared preferences, which is where every key in this
        /// class lives.
        /// </summary>
        private Context _context;

        public AppStorage(Context context)
        {
            _context = context;
        }

        private string GetStorageFile(StorageFileEnum storageFile)
        {
            // The enum member's name is the preferences key, so StorageFileEnum.ZoneHistory is
            // stored under "ZoneHistory"; renaming a member orphans its saved data.
            return Enum.GetName(typeof(StorageFileEnum), storageFile);
        }

        public async Task SaveAllAsync()
        {
            // Task.Delay(0) returns an already completed task, so the work below runs
            // synchronously on the caller's thread.
            await Task.Delay(0);

            // Loop through each file and delete it.
            foreach (StorageFileEnum storageFile in Enum.GetValues(typeof(StorageFileEnum)))
            {
                // Removes every key named by the enum, so nothing stored by this class survives
                // this call.
                DeleteStorageFile(GetStorageFile(storageFile));
            }
        }

        #region Read from Disk

        public async Task<AppSettings?> LoadSettingsAsync()
        {
            AppSettings? appSettings = await LoadDataFromDisk<AppSettings>(GetStorageFile(StorageFileEnum.AppSettings));
            if (appSettings != null)
            {
                // Only a successful load updates the display unit; a missing or unreadable entry
                // leaves UseMetric as it was.
                DistanceDisplay.UseMetric = appSettings.UseKilometersUOM;
            }
            return appSettings;
        }

        public async Task<Content?> LoadContentAsync()
        {
            Content? content = await LoadDataFromDisk<Content>(GetStorageFile(StorageFileEnum.Content));
            return content;
        }

        public async Task<ErrorQueue?> LoadErrorQueueAsync()
        {
            ErrorQueue? errorQueue = await LoadDataFromDisk<ErrorQueue>(GetStorageFile(StorageFileEnum.ErrorQueue));
            return errorQueue;
        }

        public async Task<MutedPlayersState?> LoadMutedPlayersAsync()
        {
            MutedPlayersState? mutedPlayers = await LoadDataFromDisk<MutedPlayersState>(GetStorageFile(StorageFileEnum.MutedPlayers));
            return mutedPlayers;
        }

        public async Task<SessionState?> LoadSessionAsync()
        {
            SessionState? sessionState = await LoadDataFromDisk<SessionState>(GetStorageFile(StorageFileEnum.SessionState));
            return sessionState;
        }

        public async Task<ZoneHistoryState?> LoadZoneHistoryAsync()
        {
            ZoneHistoryState? zoneHistoryState = await LoadDataFromDisk<ZoneHistoryState>(GetStorageFile(StorageFileEnum.ZoneHistory));
            return zoneHistoryState;
        }

        #endregion

        #region Write to Disk

        public async Task SaveSettingsAsync(AppSettings appSettings)
        {
            await PutData(appSettings, GetStorageFile(StorageFileEnum.AppSettings));
            DistanceDisplay.UseMetric = appSettings.UseKilometersUOM;
        }

        public async Task<Content> SaveContentAsync(Content content)
        {
            // Content is merged rather than overwritten, so a partial download cannot erase lists
            // fetched earlier.
            Content? contentSaved = await LoadContentAsync();
            if (contentSaved == null)
            {
                // With nothing saved yet, or an unreadable saved entry, the incoming object is
                // written as is, including any null or empty lists.
                await PutData(content, GetStorageFile(StorageFileEnum.Content));
                return content;
            }
            else
            {
                // A list replaces the saved one only when it has at least one entry; a null or
                // empty list keeps the saved list.
                if (content.FormationsContent != null && content.FormationsContent.Count > 0)
                {
                    contentSaved.FormationsContent = content.FormationsContent;
                }
                if (content.ConsumableItemsContent != null && content.ConsumableItemsContent.Count > 0)
                {
                    contentSaved.ConsumableItemsContent = content.ConsumableItemsContent;
                }
                if (content.ScopeUpgradesContent != null && content.ScopeUpgradesContent.Count > 0)
                {
                    contentSaved.ScopeUpgradesContent = content.ScopeUpgradesContent;
                }
                await PutData(contentSaved, GetStorageFile(StorageFileEnum.Content));
                // The merged object is returned so callers see the full content, not just the part
                // they passed in.
                return contentSaved;
            }
        }

        public async Task SaveErrorQueueAsync(ErrorQueue errorQueue)
        {
            await PutData(errorQueue, GetStorageFile(StorageFileEnum.ErrorQueue));
        }

        public async Task SaveMutedPlayersAsync(MutedPlayersState mutedPlayers)
        {
            await PutData(mutedPlayers, GetStorageFile(StorageFileEnum.MutedPlayers));
        }

        public async Task SaveSessionAsync(SessionState sessionState)
        {
            await PutData(sessionState, GetStorageFile(StorageFileEnum.SessionState));
        }

        public async Task SaveZoneHistoryAsync(ZoneHistoryState zoneHistory)
        {
            await PutData(zoneHistory, GetStorageFile(StorageFileEnum.ZoneHistory));
        }

        public async Task SaveValueAsync(string key, string value)
        {
            // Nothing is written for key or value here; the call completes immediately.
            await Task.Delay(0);
        }

        #endregion

        #region Read and Write

        private async Task<T?> LoadDataFromDisk<T>(string keyName)
        {
            await Task.Delay(0);

            string? savedDataAttempt = null;

            TraceWriter.WriteTrace(ProgramTraceType.Storage, "DroidUserStorageService:LoadData<T> (disk): " + keyName);

            try
            {
                // Create the application data
                ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(_context);
                // A missing key and a stored empty string both come back as empty and are treated
                // alike as no data.
                savedDataAttempt = prefs.GetString(keyName, System.String.Empty);

                // If we're popping from disk, was there anything to pop?
                if (String.IsNullOrEmpty(savedDataAttempt) == false)
                {
                    // Deserialize it as the intended object type, which depends on the file being loaded
                    T deserializedData = JsonHelper.FromJson<T>(savedDataAttempt);
                    TraceWriter.WriteTrace(ProgramTraceType.Storage, "DroidUserStorageService:LoadData<T> return " + keyName);
                    // If JSON parsing throws, control goes to the catch below and the method
                    // returns default instead.
                    return deserializedData;
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "DroidUserStorageService:LoadData<T> (disk)." + ex.Message);
                TraceWriter.WriteTrace(ProgramTraceType.Storage, "DroidUserStorageService:LoadData<T> return null: " + keyName);
            }

            // Reached for a missing key, an empty value or any exception, giving null for
            // reference types.
            return default(T);
        }

        private void DeleteStorageFile(string keyName)
        {
            try
            {
                ISharedPreferences values = PreferenceManager.GetDefaultSharedPreferences(_context);
                ISharedPreferencesEditor editor = values.Edit();
                editor.Remove(keyName);
                // Commit writes synchronously and reports success as a bool, which is not checked
                // here.
                editor.Commit();
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "DroidUserStorageService:DeleteStorageFile (disk)." + ex.Message);
                // Breaks into an attached debugger only; in normal runs the failure is just
                // traced.
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
            }
        }

        private async Task PutData<T>(T? data, string keyName)
        {
            await Task.Delay(0);

            string dataString = null;
            TraceWriter.WriteTrace(ProgramTraceType.Storage, "DroidUserStorageService:PutData<T> (disk): " + keyName);

            try
            {
                // Serialization happens inside the try, so a value that cannot be turned into JSON
                // is traced and nothing is written.
                dataString = JsonHelper.ToJson<T>(data);

                // Create the application data
                ISharedPreferences values = PreferenceManager.GetDefaultSharedPreferences(_context);
                ISharedPreferencesEditor editor = values.Edit();
                editor.PutString(keyName, dataString);
                // The existing entry for keyName is replaced in full; PutData does no merging
                // itself.
                editor.Commit();
                TraceWriter.WriteTrace(ProgramTraceType.Storage, "DroidUserStorageService:PutData<T> saved: " + keyName);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "DroidUserStorageService:PutData<T> (disk)." + ex.Message);
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();

                TraceWriter.WriteTrace(ProgramTraceType.Storage, "DroidUserStorageService:PutData<T>" + keyName);
            }
        }

        #endregion

        /// <summary>
        /// Recomputes the fingerprint from the stored cycles and level and returns them only if it
        /// matches the stored fingerprint.
        /// </summary>
        public void ReadTotals(ref long cycles, ref int level)
        {
            string fingerPrint = null;
            long cpuCycles = 0;

            cpuCycles = AppContext.Services.Profile.Settings.CPUCycles;

            int cpuLevel = AppContext.Services.Profile.Settings.CPULevel;

            string carrier = AppContext.GameState.Hud.Codename;
            string source = cpuLevel.ToString();
            // Left-pads the level to 10 digits and the whole "cycles-level" text to 30 characters.
            // For cycles 123 and level 5 this gives "0000000005", then "123-0000000005" of 14
            // characters, then 16 leading zeros. Text already at or past the width is left
            // unpadded.
            for (int i = source.Length; i < 10; i++)
                source = "0" + source;
            source = cpuCycles.ToString() + "-" + source;
            for (int i = source.Length; i < 30; i++)
                source = "0" + source;

            byte[] inputBytes = Encoding.UTF8.GetBytes(source);
            var hash = new SHA1Managed();
            byte[] hashBytes = hash.ComputeHash(inputBytes);
            // The string built here must match the one built in UpdateTotals character for
            // character, or every read falls into the mismatch branch.
            fingerPrint = Convert.ToBase64String(hashBytes);

            cycles = cpuCycles;
            level = cpuLevel;

            // A mismatch, including a missing stored fingerprint, overrides the values already
            // written into cycles and level.
            if (fingerPrint != AppContext.Services.Profile.Settings.CPUFingerPrint)
            {
                cycles = 0;
                level = 10000;
                return;
            }
        }

        /// <summary>
        /// cpuCycles is read as Unix seconds. Only a time already in the past is kept; a future one is
        /// stored as cycles 0 and level 10000.
        /// </summary>
        public void UpdateTotals(long cpuCycles, int cpuLevel)
        {
            // These defaults are the same pair ReadTotals returns on a mismatch, so a rejected
            // value is stored in that same form.
            long cycles = 0;
            int level = 10000;
            // For example, a value that converts to a moment one hour from now fails this test,
            // and 0 with 10000 is stored instead.
            if (DateTimeHelper.FromUnixSeconds(cpuCycles) < DateTime.UtcNow)
            {
                cycles = cpuCycles;
                level = cpuLevel;
            }
            string carrier = AppContext.GameState.Hud.Codename;
            string source = level.ToString();
            // The padding and hashing repeat ReadTotals step for step; changing one without the
            // other makes stored values stop matching.
            for (int i = source.Length; i < 10; i++)
                source = "0" + source;
            source = cycles.ToString() + "-" + source;
            for (int i = source.Length; i < 30; i++)
                source = "0" + source;

            byte[] inputBytes = Encoding.UTF8.GetBytes(source);
            var hash = new SHA1Managed();
            byte[] hashBytes = hash.ComputeHash(inputBytes);
            string fingerPrint = Convert.ToBase64String(hashBytes);

            // Save data to locations
            AppContext.Services.Profile.Settings.CPUCycles = cycles;
            AppContext.Services.Profile.Settings.CPULevel = level;
            // All three settings are set together so the fingerprint always covers the cycles and
            // level written beside it.
            AppContext.Services.Profile.Settings.CPUFingerPrint = fingerPrint;

            AppContext.Services.Profile.ClearFormations();
        }
    }
}
