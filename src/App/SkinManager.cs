/*
 * Keeps one skin definition in memory and backs it with files stored directly in the user's
 * Documents folder, each named by the lowercased key it was saved under. FetchSkinDefinitionAsync
 * pulls a definition from the API, clears earlier state and files, writes the new definition as
 * JSON and keeps it in memory. ApplySkinAsync later reloads that JSON from disk and validates it.
 * The color, image and byte lookups all read the in-memory definition and return null while none
 * is held.
 */
using Newtonsoft.Json;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace App
{
    public class SkinManager
    {
        /// <summary>
        /// The current skin definition. ApplySkinAsync, ValidateSkin, FetchSkinDefinitionAsync and
        /// the SkinDefinition setter replace it, and every lookup treats null as "no skin loaded".
        /// </summary>
        private SkinDefinitionDto cache;

        protected string BuildSkinPath(string resourceName)
        {
            return StringTable.GetString(1174121) + resourceName + StringTable.GetString(1174127);
        }

        public string BuildApiUrl(string skinName)
        {
            return string.Concat(StringTable.GetString(1174117), skinName, StringTable.GetString(1174136));
        }

        /// <summary>
        /// Returns false when the file is missing, empty or not valid JSON, because ReadJsonAsync
        /// turns each of those into null; the result is stored before validation so ValidateSkin
        /// can see it.
        /// </summary>
        public async Task<bool> ApplySkinAsync(string skinName)
        {
            var skin = await ReadJsonAsync<SkinDefinitionDto>(BuildSkinPath(skinName));
            this.cache = skin;

            if (this.cache == null)
            {
                return false;
            }

            return ValidateSkin();
        }

        /// <summary>
        /// Expects a non-null definition. Both conditions are evaluated because of the
        /// non-short-circuit &amp;; only when the lowercased name contains the table string and
        /// TlsLevel is 1 is the definition dropped and false returned.
        /// </summary>
        public bool ValidateSkin()
        {
            var isLegacy = ApiClientBase.TlsLevel == 1;
            if (this.cache.Name.ToLower().IndexOf(StringTable.GetString(1174142)) > -1 & isLegacy)
            {
                this.cache = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The MapStyleUrl check only decides whether to look; the text returned is whatever file
        /// is cached under BuildApiUrl(cache.Name), or null if that file can't be read.
        /// </summary>
        public async Task<string> GetMapStyleUrlAsync()
        {
            if (string.IsNullOrEmpty(this.cache?.MapStyleUrl))
            {
                return null;
            }

            return await ReadCachedTextAsync(BuildApiUrl(cache.Name));
        }

        /// <summary>
        /// The key must appear in Images before the file of the same name is read, so a cached file
        /// with an unlisted key still yields null.
        /// </summary>
        public async Task<byte[]> GetImageBytesAsync(string skinNameHash)
        {
            if (cache == null)
            {
                return null;
            }

            if (cache.Images != null && cache.Images.ContainsKey(skinNameHash))
            {
                return await ReadCachedBytesAsync(skinNameHash);
            }

            return null;
        }

        public SkinDefinitionDto SkinDefinition
        {
            get
            {
                return this.cache;
            }
            set
            {
                this.cache = value;
            }
        }

        /// <summary>
        /// The enum is mapped to its name first; an unknown name, missing Colors or no definition
        /// all give null.
        /// </summary>
        public string GetSkinColor(SkinColors skinColor)
        {
            string colorString = null;

            if (this.cache != null &&
                this.cache.Colors != null)
            {
                colorString = SkinColorConverter.GetColorName(skinColor);

                if (this.cache.Colors.ContainsKey(colorString))
                {
                    return this.cache.Colors[colorString];
                }
            }

            return null;
        }

        /// <summary>
        /// Images is a two-level map: type id first, then color name; any missing level returns
        /// null.
        /// </summary>
        public string GetImage(string typeId, string skinColor)
        {
            if ((this.cache != null) &&
                (this.cache.Images != null) && this.cache.Images.ContainsKey(typeId) &&
                (this.cache.Images[typeId].ContainsKey(skinColor)))
            {
                return this.cache.Images[typeId][skinColor];
            }

            return null;
        }

        /// <summary>
        /// A null image path compares unequal, so a missing entry counts as set, not unset.
        /// </summary>
        public bool IsImageUnset(string typeId, string skinColor)
        {
            var imageFilePath = this.GetImage(typeId, skinColor);

            return (StringTable.GetString(1174134).Equals(imageFilePath, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Deletes only the files directly inside the Documents folder, not subfolders; this is the
        /// same folder GetCachePath uses.
        /// </summary>
        public async Task ClearCachedSkinsAsync()
        {
            // Task.Delay(0) completes at once, so the file work below runs synchronously on the
            // caller.
            await Task.Delay(0);

            var localSkinFilePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            var filePaths = Directory.GetFiles(localSkinFilePath);

            foreach (var filePath in filePaths)
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// The reset must come before the write: ResetSkinStateAsync clears the Documents folder,
        /// which would otherwise delete the freshly written JSON.
        /// </summary>
        public async Task<SkinDefinitionResponse> FetchSkinDefinitionAsync(string skinName)
        {
            var temp = await AppContext.Api.SkinClient.GetSkinDefinition(skinName);
            if (temp.Success)
            {
                await ResetSkinStateAsync();

                var result = JsonConvert.SerializeObject(temp.Config);
                await WriteCachedTextAsync(BuildSkinPath(skinName), result);

                this.cache = temp.Config;
            }
            return temp;
        }

        /// <summary>
        /// Goes through AppContext.Services.Skins rather than this instance; profile selections and
        /// formations are cleared only when that manager had a definition.
        /// </summary>
        public async Task ResetSkinStateAsync()
        {
            if (AppContext.Services.Skins.SkinDefinition != null)
            {
                AppContext.Services.Skins.SkinDefinition = null;
                AppContext.Services.Profile.Settings.SelectedSkin = null;

                AppContext.Services.Profile.ClearFormations();
            }

            await AppContext.Services.Skins.ClearCachedSkinsAsync();
        }

        public async Task WriteCachedBytesAsync(string skinNameHash, byte[] data)
        {
            await Task.Delay(0);

            var localSkinFilePath = GetCachePath(skinNameHash);
            File.WriteAllBytes(localSkinFilePath, data);
        }

        public async Task WriteCachedTextAsync(string skinNameHash, string data)
        {
            await Task.Delay(0);

            var localSkinFilePath = GetCachePath(skinNameHash);
            File.WriteAllText(localSkinFilePath, data);
        }

        protected async Task<byte[]> ReadCachedBytesAsync(string skinNameHash)
        {
            await Task.Delay(0);

            try
            {
                var localSkinFilePath = GetCachePath(skinNameHash);
                var result = File.ReadAllBytes(localSkinFilePath);

                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected async Task<string> ReadCachedTextAsync(string skinNameHash)
        {
            await Task.Delay(0);

            try
            {
                var localSkinFilePath = GetCachePath(skinNameHash);
                var result = File.ReadAllText(localSkinFilePath);

                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A missing file, empty text or malformed JSON all yield default(T), so callers can't tell
        /// them apart.
        /// </summary>
        protected async Task<T> ReadJsonAsync<T>(string skinNameHash)
        {
            try
            {
                var result = await ReadCachedTextAsync(skinNameHash);
                if (string.IsNullOrEmpty(result))
                {
                    return default(T);
                }

                return JsonConvert.DeserializeObject<T>(result);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// A synchronous variant that refuses to read anything while no definition is loaded, even
        /// if the file exists.
        /// </summary>
        public byte[] LoadCachedBytes(string skinNameHash)
        {
            if (this.cache == null)
            {
                return null;
            }

            try
            {
                var localSkinFilePath = GetCachePath(skinNameHash);
                var result = File.ReadAllBytes(localSkinFilePath);

                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// On any failure, whether a network or file error, it breaks into an attached debugger and
        /// returns false.
        /// </summary>
        public async Task<bool> DownloadSkinAsync(string skinUrl, string skinNameHash)
        {
            try
            {
                var client = new WebClient();
                var result = await client.DownloadDataTaskAsync(skinUrl);
                await WriteCachedBytesAsync(skinNameHash, result);
                return true;
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                return false;
            }
        }

        /// <summary>
        /// Keys are lowercased, so "Blue" and "blue" both map to Documents/blue and share one file.
        /// </summary>
        public string GetCachePath(string skinNameHash)
        {
            var publicFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            var localSkinFilePath = Path.Combine(publicFolder, skinNameHash.ToLower());

            return localSkinFilePath;
        }
    }
}
