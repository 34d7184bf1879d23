/*
 * Resolves a locale name to one of a fixed list of IConfigSnapshot providers and serves keyed
 * NamedAmount entries from it, with per-instance overrides checked before the provider's entries.
 * A factory method wraps an IRemoteApi, either given or a JobService built from a name. It then
 * loads either on a background task (StartLoad) or synchronously (LoadSync), which sends status
 * reports to that API and calls SetLocale with its Endpoint. Static state is shared by every
 * instance: the provider list built once at type initialisation, the cache of resolved providers,
 * and a default instance that can be set once. The many paired properties each look up one fixed
 * key through Lookup, swallow any exception, and substitute a NamedAmount built from a table
 * string when the entry or its Name is null.
 */
namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	public partial class SettingsStore
	{
		/// <summary>
		/// Remote API that receives every status report from Submit; LoadSync reads its Endpoint as
		/// the locale name to resolve.
		/// </summary>
		private IRemoteApi source;

		/// <summary>
		/// Shared default store, written only by SetDefault and only while it is still null.
		/// </summary>
		private static SettingsStore defaultInstance;

		/// <summary>
		/// Built once when the type is initialised. ResolveName compares each Title exactly against
		/// a lowercased name, so a provider whose Title holds uppercase letters cannot be matched
		/// there.
		/// </summary>
		private static readonly List<IConfigSnapshot> providers = SettingsStore.CreateProviders();

		/// <summary>
		/// Static cache shared by all instances. CacheResolved writes to it when SetLocale resolves
		/// a name, and ResolveProvider reads it before searching the provider list.
		/// </summary>
		private static Dictionary<string, ConfigRecord> cachedItems = new Dictionary<string, ConfigRecord>();

		/// <summary>
		/// Title of the provider chosen by the last SetLocale call; it stays null until a load has
		/// applied a locale.
		/// </summary>
		private string locale;

		/// <summary>
		/// Per-instance entries that Lookup checks before the provider's entries; null means there
		/// are no overrides.
		/// </summary>
		private Dictionary<string, NamedAmount> overrides;

		/// <summary>
		/// Entries of the provider chosen by SetLocale. Lookup indexes this directly, so it must be
		/// set before a lookup can succeed.
		/// </summary>
		private Dictionary<string, NamedAmount> defaults;

		/// <summary>
		/// Returns at once while RefreshAsync runs on a thread-pool task, so Locale and the entries
		/// may still be unset when the caller first reads them.
		/// </summary>
		public static SettingsStore FromName(string name)
		{
			SettingsStore store = new SettingsStore(name);
			store.StartLoad();
			return store;
		}

		/// <summary>
		/// Same as FromName but with a caller-supplied API; a null api throws ArgumentNullException
		/// from the constructor before any load starts.
		/// </summary>
		public static SettingsStore FromSource(IRemoteApi api)
		{
			SettingsStore store = new SettingsStore(api);
			store.StartLoad();
			return store;
		}

		/// <summary>
		/// Loads synchronously, so the store is fully set up (or has reported Failed) by the time
		/// it is returned. A null or empty name is replaced by the default provider's lowercased
		/// title only when useDefault is true. With useDefault false, an empty name passes through
		/// and a null name makes the constructor throw.
		/// </summary>
		public static SettingsStore FromNameOrCulture(string name, bool useDefault)
		{
			if (string.IsNullOrEmpty(name) && useDefault)
			{
				name = SettingsStore.CreateDefaultProvider().Title.ToLower();
			}
			SettingsStore store = new SettingsStore(name);
			store.LoadSync();
			return store;
		}

		/// <summary>
		/// Rejects only null; an empty name is accepted and passed to JobService. When a debugger
		/// is attached it breaks before throwing.
		/// </summary>
		private SettingsStore(string name)
		{
			if (null == name)
			{
				if (System.Diagnostics.Debugger.IsAttached)
				{
					System.Diagnostics.Debugger.Break();
				}
				throw new ArgumentNullException(StringTable.GetString(43764));
			}
			source = new JobService(name);
		}

		/// <summary>
		/// Stores the given API as is; only a null reference is rejected.
		/// </summary>
		private SettingsStore(IRemoteApi api)
		{
			if (null == api)
			{
				throw new ArgumentNullException(StringTable.GetString(43783));
			}
			source = api;
		}

		/// <summary>
		/// Null until SetDefault has succeeded once.
		/// </summary>
		public static SettingsStore Instance
		{
			get
			{
				return defaultInstance;
			}
		}

		/// <summary>
		/// The first call wins. Later calls leave the existing instance in place, discard the given
		/// API, and only break into an attached debugger. If the first call passes null, the
		/// constructor throws and defaultInstance stays null.
		/// </summary>
		public static void SetDefault(IRemoteApi api)
		{
			if (null == defaultInstance)
			{
				defaultInstance = SettingsStore.FromSource(api);
			}
			else
			{
				if (System.Diagnostics.Debugger.IsAttached)
				{
					System.Diagnostics.Debugger.Break();
				}
			}
		}

		/// <summary>
		/// Hands out the shared list itself, so adding or removing items changes what every later
		/// resolution can match.
		/// </summary>
		public static List<IConfigSnapshot> Providers
		{
			get
			{
				return SettingsStore.providers;
			}
		}

		/// <summary>
		/// Resolves the provider without caching, then indexes its Entries by key. Any exception,
		/// such as a missing key, is swallowed and leaves the entry null. With useFallback the same
		/// key is then tried on a fresh default provider, and a failure there returns null. With
		/// useFallback false a missing key returns null.
		/// </summary>
		public static NamedAmount FindEntry(string key, string localeName, bool useFallback = true)
		{
			IConfigSnapshot provider = SettingsStore.ResolveProvider(localeName, false);
			NamedAmount entry = null;
			try
			{
				entry = provider.Entries[key];
			}
			catch (Exception)
			{
				if (System.Diagnostics.Debugger.IsAttached)
				{
					System.Diagnostics.Debugger.Break();
				}
			}

			// Only a missing entry triggers the fallback; an entry that exists but has a null Name
			// is returned as it is.
			if (null == entry && useFallback)
			{
				IConfigSnapshot fallback = SettingsStore.CreateDefaultProvider();
				try
				{
					entry = fallback.Entries[key];
				}
				catch (Exception)
				{
					if (System.Diagnostics.Debugger.IsAttached)
					{
						System.Diagnostics.Debugger.Break();
					}
					return null;
				}
			}
			return entry;
		}

		/// <summary>
		/// Yields null both when no entry is found and when the found entry's Name is null.
		/// </summary>
		public static string GetValue(string key, string localeName = null, bool useFallback = true)
		{
			return SettingsStore.FindEntry(key, localeName, useFallback)?.Name;
		}

		/// <summary>
		/// Normalises the name, or falls back to the default provider's title when it cannot be
		/// resolved, then tries the cache, then an exact Title search, and finally a new default
		/// provider. The result is therefore never null. For example, a name that no title matches
		/// even after trimming becomes the default title, so the provider with that title is
		/// returned.
		/// </summary>
		private static IConfigSnapshot ResolveProvider(string name, bool cache)
		{
			string originalName = name;
			// A null name skips normalisation and goes straight to the default-title branch below.
			if (null != name)
			{
				name = name.ToLower();
				name = SettingsStore.ResolveCandidate(name);
			}
			if (null == name)
			{
				IConfigSnapshot fallback = SettingsStore.CreateDefaultProvider();
				// The cache key is replaced by the default provider's Title, in its original case,
				// when the caller gave no name or when the name contains this table string. As a
				// result, CacheResolved never receives a null key.
				if (null == originalName || originalName.IndexOf(StringTable.GetString(43822)) > -1)
				{
					originalName = fallback.Title;
				}
				name = fallback.Title.ToLower();
			}

			// The cache is checked with the normalised, lowercased name, so a hit needs an earlier
			// CacheResolved call whose key equals that exact string.
			if (SettingsStore.cachedItems.Keys.Contains(name))
			{
				return SettingsStore.cachedItems[name];
			}

			// Resolves a second time because ResolveCandidate returns a list candidate's label
			// rather than a provider title; this step turns that label into the title to search
			// for.
			string resolvedName = SettingsStore.ResolveName(name);
			IConfigSnapshot provider = null;
			if (null != resolvedName)
			{
				// Exact, case-sensitive comparison; when two providers share a Title, the one
				// earlier in CreateProviders wins.
				provider = SettingsStore.Providers.Where(candidate => candidate.Title == resolvedName).FirstOrDefault();
			}

			if (null == provider)
			{
				provider = SettingsStore.CreateDefaultProvider();
			}

			// Only SetLocale asks for caching; FindEntry, IsRightToLeft and NativeName resolve
			// without touching the cache.
			if (cache)
			{
				SettingsStore.CacheResolved(originalName, provider);
			}
			return provider;
		}

		/// <summary>
		/// Treats a value without the separator string as a single name. Otherwise it reads the
		/// value as a comma-separated list of candidates, each with an optional weight, tries them
		/// from highest weight to lowest, and returns the first label that resolves. Null comes
		/// back when none resolves.
		/// </summary>
		private static string ResolveCandidate(string value)
		{
			if (null == value)
			{
				return null;
			}
			string result;
			if (value.IndexOf(StringTable.GetString(43808)) == -1)
			{
				result = SettingsStore.ResolveName(value);
			}
			else
			{
				// Counts list positions from 1 so ties in weight can be broken by original order.
				int position = 0;
				List<MeasurementRecord> candidates = new List<MeasurementRecord>();
				string[] parts = value.Split(',');
				foreach (string part in parts)
				{
					position++;

					// This table string is removed from each part before the weight is looked for.
					string trimmed = part.Replace(StringTable.GetString(43810), string.Empty);
					int weightIndex = trimmed.IndexOf(StringTable.GetString(43812));
					if (-1 == weightIndex)
					{
						// A part with no weight marker gets weight 1.0, the same as an unmarked
						// top choice.
						candidates.Add(new MeasurementRecord { Label = trimmed, Count = position, Value = 1.0 });
					}
					else
					{
						string candidateName = trimmed.Substring(0, weightIndex);
						string weightText = trimmed.Substring(weightIndex);
						double weight;
						// A weight that fails to parse also becomes 1.0, so such a candidate sorts
						// with unweighted ones by its position.
						if (!double.TryParse(weightText, out weight))
						{
							weight = 1.0;
						}
						candidates.Add(new MeasurementRecord { Label = candidateName, Count = position, Value = weight });

					}
				}
				// Sorts by weight, highest first, then by position. With weights 1.0, 0.5 and 0.8
				// for parts 1 to 3, the try order is parts 1, 3, 2.
				candidates = candidates.OrderByDescending(candidate => candidate.Value).ThenBy(candidate => candidate.Count).ToList();

				foreach (MeasurementRecord candidate in candidates)
				{
					string resolved = SettingsStore.ResolveName(candidate.Label);
					if (null != resolved)
					{
						// Returns the label as written, not the resolved title; ResolveProvider
						// resolves it again.
						return candidate.Label;
					}
				}
				// No candidate resolved, so ResolveProvider will fall back to the default
				// provider.
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Lowercases the name and returns the matching provider's Title. When nothing matches, it
		/// retries with the text before the first occurrence of certain separator strings, so a
		/// longer name can fall back to a shorter prefix. Names containing either of two other
		/// strings give null before the second truncation is tried. A null name throws from
		/// ToLower.
		/// </summary>
		private static string ResolveName(string name)
		{
			string candidateName = name;
			candidateName = candidateName.ToLower();

			IConfigSnapshot provider = (from k in SettingsStore.Providers where k.Title == candidateName select k).FirstOrDefault();
			if (null != provider)
			{
				return provider.Title;
			}

			// Checked first, so this truncation is applied before the null-returning test below.
			if (candidateName.IndexOf(StringTable.GetString(43814)) > -1)
			{
				candidateName = candidateName.Substring(0, candidateName.IndexOf(StringTable.GetString(43814)));
				return SettingsStore.ResolveName(candidateName);
			}
			// These strings end the search with no match, even if a prefix of the name would have
			// matched.
			if (candidateName.IndexOf(StringTable.GetString(43832)) > -1 || candidateName.IndexOf(StringTable.GetString(43825)) > -1)
			{
				return null;
			}
			if (candidateName.IndexOf(StringTable.GetString(43830)) > -1)
			{
				candidateName = candidateName.Substring(0, candidateName.IndexOf(StringTable.GetString(43830)));
				return SettingsStore.ResolveName(candidateName);
			}

			return null;
		}

		/// <summary>
		/// Copies the provider's fields into a new ConfigRecord stored under the given key,
		/// replacing any earlier record. Title2 keeps the key while Title keeps the provider's own
		/// title. Entries is the same dictionary object, not a copy.
		/// </summary>
		private static void CacheResolved(string key, IConfigSnapshot provider)
		{
			SettingsStore.cachedItems[key] = new ConfigRecord { Title2 = key, Title = provider.Title, Description = provider.Description, IsVisible = provider.IsVisible, IsEnabled = provider.IsEnabled, Identifier = provider.Identifier, Entries = provider.Entries };
		}

		/// <summary>
		/// Fire-and-forget: the returned task is discarded, so an exception from RefreshAsync is
		/// not observed by this caller.
		/// </summary>
		private void StartLoad()
		{
			_ = System.Threading.Tasks.Task.Run(this.RefreshAsync);
		}

		/// <summary>
		/// Swallows any failure after reporting it, so FromNameOrCulture still returns a store,
		/// with Locale and the default entries left unset.
		/// </summary>
		private void LoadSync()
		{
			try
			{
				// The start status is reported before the locale is applied and the finished
				// status after it. If SetLocale throws, the Failed status is sent instead of the
				// finished one.
				this.ReportStatus(ModeHolder.LoadStatus.Loading);
				this.SetLocale(this.source.Endpoint);
				this.ReportStatus(ModeHolder.LoadStatus.Loaded);
			}
			catch (Exception)
			{
				if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
				this.ReportStatus(ModeHolder.LoadStatus.Failed);
			}
		}

		/// <summary>
		/// Wraps the mode in a new ModeHolder and sends it through Submit.
		/// </summary>
		private void ReportStatus(ModeHolder.LoadStatus mode)
		{
			this.Submit(new ModeHolder { Mode = mode });
		}

		/// <summary>
		/// Every exception from Apply is swallowed, so a status report can neither abort loading
		/// nor turn LoadSync's Failed report into a second exception.
		/// </summary>
		private void Submit(ModeHolder status)
		{
			try
			{
				source.Apply(status);
			}
			catch (Exception)
			{

				if (System.Diagnostics.Debugger.IsAttached)
				{
					System.Diagnostics.Debugger.Break();
				}
			}
		}

		/// <summary>
		/// Only SetLocale writes this, through the private setter.
		/// </summary>
		public string Locale
		{
			get
			{
				return this.locale;
			}
			private set
			{
				this.locale = value;
			}
		}

		/// <summary>
		/// Resolves with caching, so the record stored here is what later resolutions of the same
		/// normalised name return. The provider's Entries dictionary becomes the defaults by
		/// reference, and any overrides are left untouched.
		/// </summary>
		public void SetLocale(string name)
		{
			IConfigSnapshot provider = SettingsStore.ResolveProvider(name, true);
			this.Locale = provider.Title;
			this.defaults = provider.Entries;
		}

		/// <summary>
		/// An override is used only when skipOverrides is false and the key is present with a
		/// non-null value; otherwise the provider's entries are indexed. A key missing there throws
		/// KeyNotFoundException. Before SetLocale or DefaultEntries has set the defaults, the call
		/// throws NullReferenceException.
		/// </summary>
		public NamedAmount Lookup(string key, bool skipOverrides = false)
		{
			NamedAmount entry = null;
			if (!skipOverrides)
			{
				if (this.overrides?.ContainsKey(key) ?? false)
				{
					entry = this.overrides[key];
				}
			}
			return entry ?? this.defaults[key];
		}

		/// <summary>
		/// Replaces the whole override set rather than merging it; null clears it. Each string
		/// becomes a NamedAmount with amount 0, held in a new dictionary, so later changes to the
		/// caller's dictionary are not seen.
		/// </summary>
		public void SetOverrides(Dictionary<string, string> values)
		{
			if (null == values)
			{
				this.Overrides = null;
				return;
			}
			Dictionary<string, NamedAmount> entries = new Dictionary<string, NamedAmount>();
			foreach (string key in values.Keys)
			{
				entries.Add(key, new NamedAmount(values[key], 0));
			}
			this.Overrides = entries;
		}

		/// <summary>
		/// Unlike SetOverrides, the setter stores the caller's dictionary itself, so changes the
		/// caller makes to it afterwards show up in Lookup.
		/// </summary>
		public Dictionary<string, NamedAmount> Overrides
		{
			get
			{
				return this.overrides;
			}
			set
			{
				this.overrides = value;
			}
		}

		/// <summary>
		/// Re-resolves the current Locale on each read, without caching, and returns the provider's
		/// IsEnabled flag; a null Locale resolves to the default provider.
		/// </summary>
		public bool IsRightToLeft
		{
			get
			{
				IConfigSnapshot provider = SettingsStore.ResolveProvider(this.Locale, false);
				return provider.IsEnabled;
			}
		}

		/// <summary>
		/// Re-resolves the current Locale like IsRightToLeft and returns the provider's
		/// Description.
		/// </summary>
		public string NativeName
		{
			get
			{
				IConfigSnapshot provider = SettingsStore.ResolveProvider(this.Locale, false);
				return provider.Description;
			}
		}

		/// <summary>
		/// Fills the same field that Lookup reads. Reading this before SetLocale makes Lookup use
		/// the catalog's built entries until a later SetLocale replaces them.
		/// </summary>
		protected Dictionary<string, NamedAmount> DefaultEntries
		{
			get
			{
				if (null == this.defaults)
				{
					this.defaults = CatalogProvider.BuildEntries();
				}
				return this.defaults;
			}
		}

		/// <summary>
		/// A fixed table string that is the same whatever locale is loaded.
		/// </summary>
		public string Fallback2
		{
			get
			{
				return StringTable.GetString(43848);
			}
		}

		/// <summary>
		/// Returns a new instance on every call, so fallback code compares providers by Title,
		/// never by reference.
		/// </summary>
		public static IConfigSnapshot CreateDefaultProvider()
		{
			return new CatalogProvider();
		}

		/// <summary>
		/// Order matters: Title searches take the first match, so earlier providers win when titles
		/// collide.
		/// </summary>
		private static List<IConfigSnapshot> CreateProviders()
		{
			return new List<IConfigSnapshot>()
			{
				new CatalogProvider(),

				new UnitCatalog(),

				new CatalogTable(),

				new StringCatalog(),

				new ItemCatalog(),

				new ItemCatalog2(),

				new ItemCatalog3(),

				new LocaleCatalog()
			};
		}

		/// <summary>
		/// Returns the Name of CodeEntry, which has already replaced a missing or nameless entry.
		/// </summary>
		public string Code
		{
			get
			{
				return this.CodeEntry.Name;
			}
		}

		/// <summary>
		/// Every Entry property below follows this shape. It tries Lookup with overrides enabled
		/// and swallows any exception, including a missing key or unset defaults. When the entry or
		/// its Name is null, it builds a NamedAmount with amount 0 from a table string; here that
		/// string is the same one used as the key.
		/// </summary>
		public NamedAmount CodeEntry
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43846), false);
				}
				catch (System.Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43846), 0);
				}
				return entry;
			}
		}

		public string StartMissionText
		{
			get
			{
				return this.Entry48.Name;
			}
		}

		/// <summary>
		/// Same shape as CodeEntry, with the substitute again built from the key's own table
		/// string.
		/// </summary>
		public NamedAmount Entry48
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43857), false);
				}
				catch (System.Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43857), 0);
				}
				return entry;
			}
		}

		public string Text49
		{
			get
			{
				return this.Entry502.Name;
			}
		}

		/// <summary>
		/// Unlike CodeEntry, the substitute text comes from a different table string than the
		/// lookup key.
		/// </summary>
		public NamedAmount Entry502
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43862), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43897), 0);
				}
				return entry;
			}
		}

		public string EnoughBotsMessage
		{
			get
			{
				return this.Entry522.Name;
			}
		}

		/// <summary>
		/// Like Entry502, the key and the substitute text are separate table strings.
		/// </summary>
		public NamedAmount Entry522
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43907), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43925), 0);
				}
				return entry;
			}
		}

		public string EnoughEnergyMessage
		{
			get
			{
				return this.Entry542.Name;
			}
		}

		public NamedAmount Entry542
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43994), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44014), 0);
				}
				return entry;
			}
		}

		public string Text55
		{
			get
			{
				return this.Entry56.Name;
			}
		}

		public NamedAmount Entry56
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43050), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43056), 0);
				}
				return entry;
			}
		}

		public string Text57
		{
			get
			{
				return this.Entry58.Name;
			}
		}

		public NamedAmount Entry58
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43093), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43104), 0);
				}
				return entry;
			}
		}

		public string Text59
		{
			get
			{
				return this.Entry60.Name;
			}
		}

		public NamedAmount Entry60
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43134), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43149), 0);
				}
				return entry;
			}
		}

		public string Text61
		{
			get
			{
				return this.Entry62.Name;
			}
		}

		public NamedAmount Entry62
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43217), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43237), 0);
				}
				return entry;
			}
		}

		public string Text63
		{
			get
			{
				return this.Entry64.Name;
			}
		}

		public NamedAmount Entry64
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43272), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43295), 0);
				}
				return entry;
			}
		}

		public string Text65
		{
			get
			{
				return this.Entry66.Name;
			}
		}

		/// <summary>
		/// Here the key and the substitute come from the same table string, as in CodeEntry.
		/// </summary>
		public NamedAmount Entry66
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43325), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43325), 0);
				}
				return entry;
			}
		}

		public string Text67
		{
			get
			{
				return this.Entry68.Name;
			}
		}

		/// <summary>
		/// Separate table strings for the key and the substitute, as in Entry502.
		/// </summary>
		public NamedAmount Entry68
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43316), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43354), 0);
				}
				return entry;
			}
		}

		public string Text69
		{
			get
			{
				return this.Entry70.Name;
			}
		}

		public NamedAmount Entry70
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43433), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(43452), 0);
				}
				return entry;
			}
		}

		public string Text71
		{
			get
			{
				return this.Entry72.Name;
			}
		}

		public NamedAmount Entry72
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(43512), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44571), 0);
				}
				return entry;
			}
		}

		public string Text73
		{
			get
			{
				return this.Entry74.Name;
			}
		}

		public NamedAmount Entry74
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44706), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44746), 0);
				}
				return entry;
			}
		}

		public string Text75
		{
			get
			{
				return this.Entry76.Name;
			}
		}

		public NamedAmount Entry76
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44863), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44871), 0);
				}
				return entry;
			}
		}

		public string Text77
		{
			get
			{
				return this.Entry78.Name;
			}
		}

		public NamedAmount Entry78
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44917), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44957), 0);
				}
				return entry;
			}
		}

		public string Text79
		{
			get
			{
				return this.Entry80.Name;
			}
		}

		/// <summary>
		/// Same table string for key and substitute, so a missing entry yields an entry whose text
		/// equals the key string.
		/// </summary>
		public NamedAmount Entry80
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44033), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44033), 0);
				}
				return entry;
			}
		}

		public string Text81
		{
			get
			{
				return this.Entry82.Name;
			}
		}

		public NamedAmount Entry82
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44036), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44036), 0);
				}
				return entry;
			}
		}

		public string Text83
		{
			get
			{
				return this.Entry84.Name;
			}
		}

		public NamedAmount Entry84
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44063), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44063), 0);
				}
				return entry;
			}
		}

		public string Text85
		{
			get
			{
				return this.Entry86.Name;
			}
		}

		public NamedAmount Entry86
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44053), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44070), 0);
				}
				return entry;
			}
		}

		public string Text87
		{
			get
			{
				return this.Entry88.Name;
			}
		}

		public NamedAmount Entry88
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44110), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44110), 0);
				}
				return entry;
			}
		}

		public string Text89
		{
			get
			{
				return this.Entry90.Name;
			}
		}

		public NamedAmount Entry90
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44120), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44117), 0);
				}
				return entry;
			}
		}

		public string Text91
		{
			get
			{
				return this.Entry92.Name;
			}
		}

		public NamedAmount Entry92
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44129), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44129), 0);
				}
				return entry;
			}
		}

		public string CancelText
		{
			get
			{
				return this.Entry94.Name;
			}
		}

		/// <summary>
		/// CancelText reads this. The key string doubles as the substitute text, so the property
		/// never depends on the defaults being loaded.
		/// </summary>
		public NamedAmount Entry94
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44132), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44132), 0);
				}
				return entry;
			}
		}

		public string Text95
		{
			get
			{
				return this.Entry96.Name;
			}
		}

		public NamedAmount Entry96
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44157), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44150), 0);
				}
				return entry;
			}
		}

		public string Text97
		{
			get
			{
				return this.Entry98.Name;
			}
		}

		public NamedAmount Entry98
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44162), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44179), 0);
				}
				return entry;
			}
		}

		public string Text99
		{
			get
			{
				return this.Entry100.Name;
			}
		}

		public NamedAmount Entry100
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44195), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44210), 0);
				}
				return entry;
			}
		}

		public string Text101
		{
			get
			{
				return this.Entry102.Name;
			}
		}

		public NamedAmount Entry102
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44231), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44231), 0);
				}
				return entry;
			}
		}

		public string Text103
		{
			get
			{
				return this.Entry104.Name;
			}
		}

		public NamedAmount Entry104
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44253), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44253), 0);
				}
				return entry;
			}
		}

		public string Text105
		{
			get
			{
				return this.Entry106.Name;
			}
		}

		public NamedAmount Entry106
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44244), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44244), 0);
				}
				return entry;
			}
		}

		public string Text107
		{
			get
			{
				return this.Entry108.Name;
			}
		}

		public NamedAmount Entry108
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44268), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44263), 0);
				}
				return entry;
			}
		}

		public string ConfirmText
		{
			get
			{
				return this.Entry110.Name;
			}
		}

		/// <summary>
		/// ConfirmText reads this. As with Entry94, the key and the substitute are the same table
		/// string.
		/// </summary>
		public NamedAmount Entry110
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44273), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44273), 0);
				}
				return entry;
			}
		}

		public string Text111
		{
			get
			{
				return this.Entry112.Name;
			}
		}

		public NamedAmount Entry112
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44297), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44313), 0);
				}
				return entry;
			}
		}

		public string Text113
		{
			get
			{
				return this.Entry114.Name;
			}
		}

		public NamedAmount Entry114
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44328), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44328), 0);
				}
				return entry;
			}
		}

		public string Text115
		{
			get
			{
				return this.Entry116.Name;
			}
		}

		public NamedAmount Entry116
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44344), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44344), 0);
				}
				return entry;
			}
		}

		public string Text117
		{
			get
			{
				return this.Entry118.Name;
			}
		}

		public NamedAmount Entry118
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44336), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44352), 0);
				}
				return entry;
			}
		}

		public string Text119
		{
			get
			{
				return this.Entry120.Name;
			}
		}

		public NamedAmount Entry120
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44370), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44388), 0);
				}
				return entry;
			}
		}

		public string Text121
		{
			get
			{
				return this.Entry122.Name;
			}
		}

		public NamedAmount Entry122
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44424), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44422), 0);
				}
				return entry;
			}
		}

		public string Text123
		{
			get
			{
				return this.Entry124.Name;
			}
		}

		public NamedAmount Entry124
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44463), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44463), 0);
				}
				return entry;
			}
		}

		public string Text125
		{
			get
			{
				return this.Entry126.Name;
			}
		}

		public NamedAmount Entry126
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44453), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44453), 0);
				}
				return entry;
			}
		}

		public string Text127
		{
			get
			{
				return this.Entry128.Name;
			}
		}

		public NamedAmount Entry128
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44477), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44495), 0);
				}
				return entry;
			}
		}

		public string Text129
		{
			get
			{
				return this.Entry130.Name;
			}
		}

		public NamedAmount Entry130
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44499), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44527), 0);
				}
				return entry;
			}
		}

		public string Text131
		{
			get
			{
				return this.Entry132.Name;
			}
		}

		public NamedAmount Entry132
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44538), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(44538), 0);
				}
				return entry;
			}
		}

		public string Text133
		{
			get
			{
				return this.Entry134.Name;
			}
		}

		/// <summary>
		/// The substitute text comes from a table string far from the key's, unlike the
		/// neighbouring pairs that reuse the key string.
		/// </summary>
		public NamedAmount Entry134
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(44531), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41487), 0);
				}
				return entry;
			}
		}

		public string Text135
		{
			get
			{
				return this.Entry136.Name;
			}
		}

		public NamedAmount Entry136
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(41498), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41498), 0);
				}
				return entry;
			}
		}

		public string Text137
		{
			get
			{
				return this.Entry138.Name;
			}
		}

		public NamedAmount Entry138
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(41489), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41489), 0);
				}
				return entry;
			}
		}

		public string Text139
		{
			get
			{
				return this.Entry140.Name;
			}
		}

		public NamedAmount Entry140
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(41514), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41514), 0);
				}
				return entry;
			}
		}

		public string Text141
		{
			get
			{
				return this.Entry142.Name;
			}
		}

		public NamedAmount Entry142
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(41507), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41523), 0);
				}
				return entry;
			}
		}

		public string Text143
		{
			get
			{
				return this.Entry144.Name;
			}
		}

		public NamedAmount Entry144
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(41538), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41556), 0);
				}
				return entry;
			}
		}

		public string Text145
		{
			get
			{
				return this.Entry146.Name;
			}
		}

		public NamedAmount Entry146
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(41597), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41615), 0);
				}
				return entry;
			}
		}

		public string Text147
		{
			get
			{
				return this.Entry148.Name;
			}
		}

		public NamedAmount Entry148
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(41659), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41676), 0);
				}
				return entry;
			}
		}

		public string Text149
		{
			get
			{
				return this.Entry150.Name;
			}
		}

		/// <summary>
		/// The last pair with this shape; the key and the substitute are separate table strings.
		/// </summary>
		public NamedAmount Entry150
		{
			get
			{
				NamedAmount entry = null;
				try
				{
					entry = this.Lookup(StringTable.GetString(41700), false);
				}
				catch (Exception)
				{
				}
				if (null == entry?.Name)
				{
					entry = new NamedAmount(StringTable.GetString(41739), 0);
				}
				return entry;
			}
		}

		/// <summary>
		/// Returns the Name of Entry01, the same way each text property above reads its paired
		/// entry.
		/// </summary>
		public string Text151
		{
			get
			{
				return this.Entry01.Name;
			}
		}
	}

}
