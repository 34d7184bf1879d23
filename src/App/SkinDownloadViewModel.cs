/*
 * Downloads a skin by name and reports progress through DownloadStatus. It fetches the skin
 * definition, downloads the map style and then the images, and records the selected skin in the
 * profile. StartDownload and MarkDownloadFailed start background work through
 * SafeTaskRunner.FireAndForget, so their callers never wait for it. CurrentSkinNameAndAuthor and
 * HasCurrentSkin are read from the skin manager's current definition, so their change
 * notifications are raised by hand after a download or a reset.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zennorio.Client;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace App;

public class SkinDownloadViewModel : DateParser {
	private string downloadStatus;

	private string skinNameToDownload;

	public string DownloadStatus {
		get {
			return downloadStatus;
		}
		set {
			SetProperty(ref downloadStatus, value);
		}
	}

	public string SkinNameToDownload {
		get {
			return skinNameToDownload;
		}
		set {
			SetProperty(ref skinNameToDownload, value);
		}
	}

	/// <summary>
	/// Returns null when no definition is loaded; otherwise the name and author fill the settings
	/// template.
	/// </summary>
	public string CurrentSkinNameAndAuthor {
		get {
			if (AppContext.Services.Skins.SkinDefinition != null) {
				return string.Format(SettingsStore.Instance.SettingTwoText, AppContext.Services.Skins.SkinDefinition.Name, AppContext.Services.Skins.SkinDefinition.Author);
			}

			return null;
		}
	}

	public bool HasCurrentSkin => AppContext.Services.Skins.SkinDefinition != null;

	/// <summary>
	/// A null or empty name shows an info overlay and starts nothing; otherwise the download runs
	/// unawaited, with a message string and Error severity passed to the runner.
	/// </summary>
	internal void StartDownload() {
		if (string.IsNullOrEmpty(SkinNameToDownload)) {
			AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.Setting08Value3, null);
		} else {
			SafeTaskRunner.FireAndForget(DownloadSelectedSkinAsync, StringTable.GetString(172), Zennorio.Client.Enums.LogSeverityEnum.Error);
		}
	}

	/// <summary>
	/// The failed status is set at once, while the skin-state reset runs in the background at
	/// Warning severity.
	/// </summary>
	internal void MarkDownloadFailed() {
		DownloadStatus = SettingsStore.Instance.Setting12Value3;
		SafeTaskRunner.FireAndForget(ResetSkinAsync, StringTable.GetString(162), Zennorio.Client.Enums.LogSeverityEnum.Warning);
	}

	private Task DownloadSelectedSkinAsync() {
		return DownloadSkinByNameAsync(SkinNameToDownload);
	}

	private async Task ResetSkinAsync() {
		await AppContext.Services.Skins.ResetSkinStateAsync();
		DownloadStatus = SettingsStore.Instance.SettingOneText;
		// These properties have no backing field, so bindings refresh only when notified here.
		RaisePropertyChanged(() => CurrentSkinNameAndAuthor);
		RaisePropertyChanged(() => HasCurrentSkin);
	}

	private async Task DownloadSkinByNameAsync(string skinName) {
		try {
			DownloadStatus = SettingsStore.Instance.Setting11Value3;
			SkinDefinitionResponse response = await AppContext.Services.Skins.FetchSkinDefinitionAsync(skinName);
			if (response.Success) {
				// A successful response without a config returns here, leaving DownloadStatus at
				// the in-progress text.
				if (response.Config == null) {
					return;
				}

				// The map style comes first, then the images; the skin is saved and formations are
				// cleared only if both complete without throwing.
				await DownloadMapStyleAsync(response.Config);
				await DownloadImagesAsync(response.Config);
				AppContext.Services.Profile.Settings.SelectedSkin = skinName;
				AppContext.Services.Profile.ClearFormations();
				RaisePropertyChanged(() => CurrentSkinNameAndAuthor);
				RaisePropertyChanged(() => HasCurrentSkin);
			} else {
				AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
			}
		} catch (Exception) {
			if (System.Diagnostics.Debugger.IsAttached) {
				System.Diagnostics.Debugger.Break();
			}
		}
	}

	private async Task DownloadImagesAsync(SkinDefinitionDto config) {
		SkinManager skins = AppContext.Services.Skins;
		List<string> downloaded = new List<string>();
		if (config?.Images != null) {
			int failures = 0;
			int index = 1;
			List<Tuple<string, string>> candidates = new List<Tuple<string, string>>();
			// Each key is looked up with a first variant, then a second; only paths longer than
			// four characters whose lowercased last four match the table string are kept.
			foreach (string key in config.Images.Keys) {
				string path = skins.GetImage(key, StringTable.GetString(209));
				if (string.IsNullOrEmpty(path)) {
					path = skins.GetImage(key, StringTable.GetString(212));
				}

				if (!string.IsNullOrEmpty(path) && path.Length > 4 && path.Substring(path.Length - 4).ToLower() == StringTable.GetString(235)) {
					candidates.Add(new Tuple<string, string>(key, path));
				}
			}

			foreach (Tuple<string, string> candidate in candidates) {
				// The index counts from 1, so three candidates show 1, 2, then 3 of 3.
				DownloadStatus = string.Format(SettingsStore.Instance.Setting10Value3, index++, candidates.Count);
				await Task.Delay(50);
				try {
					// Item2 is the image path and Item1 its key.
					if (await skins.DownloadSkinAsync(candidate.Item2, candidate.Item1)) {
						downloaded.Add(candidate.Item2);
					} else {
						failures++;
					}
				} catch (Exception) {
					if (System.Diagnostics.Debugger.IsAttached) {
						System.Diagnostics.Debugger.Break();
					}

					failures++;
				}
			}

			// A single false result or exception selects the failure text.
			DownloadStatus = ((failures != 0) ? SettingsStore.Instance.Setting07Value3 : SettingsStore.Instance.SettingOneText);
		}
	}

	private async Task DownloadMapStyleAsync(SkinDefinitionDto config) {
		// Nothing is downloaded for a null or empty URL; the target is built from the config's
		// name.
		if (!string.IsNullOrEmpty(config.MapStyleUrl)) {
			await AppContext.Services.Skins.DownloadSkinAsync(config.MapStyleUrl, AppContext.Services.Skins.BuildApiUrl(config.Name));
		}
	}
}
