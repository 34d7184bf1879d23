/*
 * Runs the in-app store screen: it builds the list of store items shown to the player, tracks
 * loading and busy state, and turns purchase and exchange outcomes into status text, a background
 * color and a timestamp. Items arrive through LoadStoreContent, which either uses a catalog that
 * already has items or starts a catalog load whose outcome is later passed to ApplyStoreContent or
 * HandleContentResponse. Both LoadStoreContent and ApplyStoreContent build the list through
 * AddListSkusToStoreView, which also appends three cube exchange entries. Purchases start in
 * BeginPurchase and move through stages reported to OnPurchaseResponse. Cube exchanges go from
 * ExchangeCubesForQredits to the server and come back in HandleResponseFromExchange.
 */
namespace App
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using Zennorio.Client.Enums;
    using Zennorio.Client.Models.Storage;
    using Zennorio.Client.Models.Svc;

    public class MobileStore : DateParser
    {
        #region fieldNotation=uip

        /// <summary>
        /// Set to true only in the Fourth purchase stage, when a result reports a subscription
        /// conflict with another player; nothing in this class sets it back to false.
        /// </summary>
        private bool _anotherPlayersHasSubscriptionOnSameGooglePlayAccount;
        /// <summary>
        /// Copied into every cube exchange item and sent with each exchange request; it is 0 until
        /// a rate is known.
        /// </summary>
        private int _qreditsPerCubeExchangeRate;
        /// <summary>
        /// Stays null until the first non-empty build in AddListSkusToStoreView; after that it
        /// holds purchasable items followed by the exchange entries.
        /// </summary>
        private System.Collections.Generic.List<Sku> _mobileStoreSkuList;
        private bool _isLoadingStoreContent;
        private bool _isCommunicatingWithZennorioServerOrVerifyPurchase;
        private bool _verifyingPurchase;
        private string _loadingStatus;
        private SkinColors _lastPurchaseBackgroundSkinColor;
        private string _lastPurchaseStatus;
        private System.DateTime _lastPurchaseUtc;
        private System.DateTime _storeDiagnosticsUpdatedUtc;
        /// <summary>
        /// Nothing in this class removes entries, so the list grows with each diagnostic received.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _storeDiagnostics = new System.Collections.Generic.List<string>();
        #endregion

        #region methodNotation=pem
        public MobileStore()
        {

        }

        #endregion

        #region propNotation=vzw

        public bool AnotherPlayersHasSubscriptionOnSameGooglePlayAccount { get => _anotherPlayersHasSubscriptionOnSameGooglePlayAccount; private set => SetProperty(ref _anotherPlayersHasSubscriptionOnSameGooglePlayAccount, value); }
        public int QreditsPerCubeExchangeRate { get => _qreditsPerCubeExchangeRate; private set => SetProperty(ref _qreditsPerCubeExchangeRate, value); }
        public System.Collections.Generic.List<Sku> MobileStoreSkuList { get => _mobileStoreSkuList; set => SetProperty(ref _mobileStoreSkuList, value); }

        public bool IsLoadingStoreContent
        {
            get => _isLoadingStoreContent;
            set
            {
                // Setting the flag to either true or false resets LoadingStatus to the default
                // text, so callers that want a specific status must set LoadingStatus after the
                // flag.
                LoadingStatus = SettingsStore.Instance.SettingValue62;
                SetProperty(ref _isLoadingStoreContent, value);
                // IsBusy has no setter of its own, so its change is raised here whenever one of
                // its two inputs changes.
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public bool IsCommunicatingWithZennorioServerOrVerifyPurchase { get => _isCommunicatingWithZennorioServerOrVerifyPurchase; set { LoadingStatus = SettingsStore.Instance.SettingValue62; SetProperty(ref _isCommunicatingWithZennorioServerOrVerifyPurchase, value); RaisePropertyChanged(() => IsBusy); } }

        public bool IsBusy => IsLoadingStoreContent || IsCommunicatingWithZennorioServerOrVerifyPurchase;

        #endregion

        #region methodNotation=odm
        public void LoadStoreContent()
        {
            // Loading is skipped if items are already listed or a load is pending; in both cases
            // the loading flag is set to false before returning.
            if ((MobileStoreSkuList != null && MobileStoreSkuList.Count > 0) || IsLoadingStoreContent)
            {
                IsLoadingStoreContent = false;
                return;
            }

            try
            {
                // If the catalog is ready, its items are used at once. Otherwise Load is started
                // and the flag stays true until ApplyStoreContent or HandleContentResponse clears
                // it.
                if (AppContext.Services.Catalog.IsAvailable)
                {
                    IsLoadingStoreContent = false;
                    AddListSkusToStoreView(AppContext.Services.Catalog.Skus);
                }
                else
                {
                    IsLoadingStoreContent = true;
                    AppContext.Services.Catalog.Load();
                }
            }
            catch (Exception ex)
            {
                // Errors are traced as ignorable rather than rethrown; the debugger break happens
                // only when a debugger is attached, and the flag is cleared so the screen is not
                // left busy.
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(390) + ex.Message);
                if(Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                IsLoadingStoreContent = false;
            }
        }

        /// <summary>
        /// The Owner stage picks the branch. Second and Fifth mark the store busy with a
        /// stage-specific status. Third ends a purchase successfully and Fourth ends it with a
        /// failure or a conflict. Any other stage changes nothing.
        /// </summary>
        public void OnPurchaseResponse(SkuDetail renamedSku)
        {
            if (renamedSku.Owner == ProgressStage.Second)
            {
                IsCommunicatingWithZennorioServerOrVerifyPurchase = true;
                LoadingStatus = SettingsStore.Instance.SettingText522;
                return;
            }

            if (renamedSku.Owner == ProgressStage.Fifth)
            {
                IsCommunicatingWithZennorioServerOrVerifyPurchase = true;
                LoadingStatus = SettingsStore.Instance.SettingText674;
                return;
            }

            if (renamedSku.Owner == ProgressStage.Third)
            {
                // Subscriptions and undefined types clear the banner instead of showing the
                // success color and text that other item types get.
                if (renamedSku.SkuType == SkuTypeEnum.Subscription || renamedSku.SkuType == SkuTypeEnum.Undefined)
                {
                    LastPurchaseBackgroundSkinColor = SkinColors.Transparent;
                    LastPurchaseStatus = string.Empty;
                }
                else
                {
                    LastPurchaseBackgroundSkinColor = SkinColors.Success;
                    LastPurchaseStatus = SettingsStore.Instance.Value21;
                }

                LastPurchaseUtc = System.DateTime.UtcNow;
                IsCommunicatingWithZennorioServerOrVerifyPurchase = false;

                Sku subSku = null;
                if (MobileStoreSkuList != null)
                {
                    // The response Title is matched against each item's payment provider id; if
                    // nothing matches, no balance is set.
                    subSku = MobileStoreSkuList.Where(p => p.PaymentProviderSkuId == renamedSku.Title).FirstOrDefault();
                    if (subSku != null)
                    {
                        if (subSku.SkuType == SkuTypeEnum.Subscription)
                        {
                            // A bought subscription re-raises the list change and refreshes
                            // missions, but only if missions exist.
                            RaisePropertyChanged(() => MobileStoreSkuList);
                            if (AppContext.GameState.IsMissionsCreated)
                            {
                                AppContext.GameState.Missions.Refresh();
                            }
                        }

                        // The matched item's USD price is converted to double before it is passed
                        // on.
                        AppContext.Services.Storage.SetBalance(System.Convert.ToDouble(subSku.DepotPriceUSD));
                    }
                }
                else
                {
                    // With no list loaded, missions are still refreshed so that a purchase made
                    // before the store loaded is reflected.
                    if (AppContext.GameState.IsMissionsCreated)
                    {
                        AppContext.GameState.Missions.Refresh();
                    }
                }
            }

            else if (renamedSku.Owner == ProgressStage.Fourth)
            {
                // If any responses are for another player, give the bad news.
                int cnt = renamedSku.CommandResults.Where(r => r.CodeType == ResultCodes.GooglePlaySubscriptionPlayerConflict).Count();
                // A conflict returns early, so no amount is recorded and no results are displayed
                // for it.
                if (cnt > 0)
                {
                    LastPurchaseBackgroundSkinColor = SkinColors.Transparent;
                    LastPurchaseStatus = string.Empty;
                    LastPurchaseUtc = System.DateTime.UtcNow;
                    IsCommunicatingWithZennorioServerOrVerifyPurchase = false;
                    AnotherPlayersHasSubscriptionOnSameGooglePlayAccount = true;
                    RaisePropertyChanged(() => MobileStoreSkuList);
                    return;
                }
                else
                {
                    LastPurchaseBackgroundSkinColor = SkinColors.Alert1;
                    LastPurchaseStatus = SettingsStore.Instance.Setting23Text3;
                    LastPurchaseUtc = System.DateTime.UtcNow;
                    IsCommunicatingWithZennorioServerOrVerifyPurchase = false;
                }

                Sku subSku = null;
                if (MobileStoreSkuList != null)
                {
                    subSku = MobileStoreSkuList.Where(p => p.PaymentProviderSkuId == renamedSku.Title).FirstOrDefault();
                }
                // Stays 0 when no listed item matches the response Title, so an amount is still
                // recorded with the response Description.
                double dVal = 0;
                if (subSku != null)
                {
                    dVal = System.Convert.ToDouble(subSku.DepotPriceUSD);
                }

                AppContext.Services.Storage.RecordAmount(dVal, renamedSku.Description);
                // The failure's command results are shown after the amount is recorded.
                AppContext.GameState.Overlay.DisplayResults(renamedSku.CommandResults);
            }
        }


        /// <summary>Handles a failed attempt to load the store content.</summary>
        /// <param name="glsrcerr">The outcome of the attempt to load the store content.</param>
        public void HandleContentResponse(SkuInfo glsrcerr)
        {
            // Both busy flags are cleared whatever the outcome; a failure message is queued only
            // when Name is not null.
            IsLoadingStoreContent = false;
            IsCommunicatingWithZennorioServerOrVerifyPurchase = false;
            if (glsrcerr.Name != null)
            {
                AppContext.GameState.Overlay.QueueResult(new CommandResult
                {
                    Code = 154,
                    CodeType = ResultCodes.ContentLoadFailure,
                    ResultType = CommandResultTypes.SystemResponses,
                    MessageType = MessageTypes.Failure,
                    Message = glsrcerr.Name
                });
            }
        }

        /// <summary>Handles the loaded store items and the errors that came with them.</summary>
        /// <param name="glsrs">The loaded store content.</param>
        public void ApplyStoreContent(SkuCatalog glsrs)
        {
            // A null Skus list counts as 0, so an empty load does not reach AddListSkusToStoreView
            // and does not show its empty-store info.
            int sct = glsrs.Skus?.Count ?? 0;

            if (sct > 0)
            {
                AddListSkusToStoreView(glsrs.Skus);
            }

            if ((glsrs.CommandResults?.Count ?? 0) > 0)
            {
                AppContext.GameState.Overlay.DisplayResults(glsrs.CommandResults);
            }

            // The flag is cleared last, after the list and any results have been handled.
            IsLoadingStoreContent = false;
        }

        /// <summary>Marks which cube exchange items the player has enough cubes for.</summary>
        /// <param name="slqr">The number of cubes the player has.</param>
        public void UpdateCubeExchangeAvailability(int slqr)
        {
            if (MobileStoreSkuList != null)
            {
                // Only exchange entries are updated. For example, with 7 cubes the 1- and 5-cube
                // entries become available and the 25-cube entry does not.
                foreach (Zennorio.Client.Models.Svc.Sku sk in MobileStoreSkuList.Where(s => s.IsQreditsExchange).ToList())
                {
                    sk.HasEnoughCubesForExchange = sk.CubeCost <= slqr;
                }
            }
        }

        /// <summary> Handles putting store skus into the store list.</summary>
        /// <param name="slqr">A list of the Skus</param>
        private void AddListSkusToStoreView(System.Collections.Generic.List<Sku> slqr)
        {
            // Empty input shows an info message and keeps the previous list. Otherwise the list is
            // rebuilt with subscriptions by ascending price, then CubeV2 and Coin items ordered by
            // SkuType descending and then by price. Items of any other type are left out.
            if (slqr.Count <= 0)
            {
                AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.SettingText442, null);
                return;
            }

            // Start with subscriptions
            MobileStoreSkuList = slqr.Where(p => p.SkuType == SkuTypeEnum.Subscription).OrderBy(p2 => p2.DepotPriceUSD).ToList();

            // Then cubes and coins
            MobileStoreSkuList.AddRange(slqr.Where(p => p.SkuType == SkuTypeEnum.CubeV2 || p.SkuType == SkuTypeEnum.Coin).OrderByDescending(p2 => p2.SkuType).ThenBy(p2 => p2.DepotPriceUSD));

            // The rate and cube count are read once and used for all three exchange entries. The
            // rate is fetched again when there is no cached rate or its refresh date is not
            // today's UTC date.
            CubesToCreditsExchangeRate curcre = AppContext.Services.Profile.ExchangeRate;
            int curcub = AppContext.GameState.Hud.Cubes;
            // A missing rate gives 0, both here and in each exchange entry.
            QreditsPerCubeExchangeRate = curcre?.ExchangeRate ?? 0;
            // Add the cube exchange items.
            MobileStoreSkuList.Add(new Sku { IsQreditsExchange = true, CubeCost = 1, ExchangeRate = curcre?.ExchangeRate ?? 0, HasEnoughCubesForExchange = (1 <= curcub) });
            // The entries have fixed costs of 1, 5 and 25 cubes. With 5 cubes, the first two are
            // available and the third is not.
            MobileStoreSkuList.Add(new Sku { IsQreditsExchange = true, CubeCost = 5, ExchangeRate = curcre?.ExchangeRate ?? 0, HasEnoughCubesForExchange = (5 <= curcub) });
            MobileStoreSkuList.Add(new Sku { IsQreditsExchange = true, CubeCost = 25, ExchangeRate = curcre?.ExchangeRate ?? 0, HasEnoughCubesForExchange = (25 <= curcub) });
            // The property was assigned before the later items were added to the same list, so the
            // change is raised again once the list is complete.
            RaisePropertyChanged(() => MobileStoreSkuList);

            // Refresh the exchange rate once a day
            if (curcre == null || curcre.ExchangeRefreshUtc.Date != System.DateTime.UtcNow.Date) { AppContext.Api.MissionClient.GetExchangeRate(null); }
        }

        /// <summary>
        /// Existing exchange entries get the new rate. The property is updated even when no list
        /// exists yet, so entries built later pick up the new rate.
        /// </summary>
        public void UpdateExchangeRate(Zennorio.Client.Models.Storage.CubesToCreditsExchangeRate renamedCc)
        {
            if (MobileStoreSkuList != null)
            {
                foreach (Sku sk in MobileStoreSkuList.Where(s => s.IsQreditsExchange).ToList())
                {
                    sk.ExchangeRate = renamedCc.ExchangeRate;
                }
            }

            // Now update the exchange rate
            QreditsPerCubeExchangeRate = renamedCc.ExchangeRate;
        }

        /// <summary>Starts the purchase of the store item with the given payment provider id.</summary>
        /// <param name="skuPayId">The payment provider id of the item</param>
        public void BeginPurchase(string skuPayId)
        {
            // The item is looked up by payment provider id. If nothing matches, no purchase is
            // recorded, but the restore call below still runs.
            Sku td = MobileStoreSkuList.Where(x => x.PaymentProviderSkuId == skuPayId).FirstOrDefault();
            if (td != null)
            {
                string tnm = StringTable.GetString(426);
                InGameCurrencyEnum itm = InGameCurrencyEnum.Unspecified;
                if (td.SkuType == SkuTypeEnum.Coin)
                {
                    tnm = StringTable.GetString(418);
                    itm = InGameCurrencyEnum.Coins;
                }
                else if (td.SkuType == SkuTypeEnum.CubeV1 || td.SkuType == SkuTypeEnum.CubeV2)
                {
                    itm = InGameCurrencyEnum.Cubes;
                    tnm = StringTable.GetString(440);
                }
                else
                {
                    // A subscription gets its own label with no currency; any other type keeps the
                    // default label and Unspecified currency.
                    if (td.SkuType == SkuTypeEnum.Subscription)
                    {
                        tnm = StringTable.GetString(446);
                    }
                    else
                    {
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                    }
                }

                // The quantity is appended to the label, so a coin item with quantity 100 is
                // recorded as the coin prefix followed by "100".
                tnm = tnm + td.Quantity.ToString();
                AppContext.Services.Storage.RecordPurchase(System.Convert.ToDouble(td.DepotPriceUSD), tnm, itm, td.Quantity);
            }

            // The busy flag is set before the status text, because setting the flag resets the
            // status to the default.
            IsCommunicatingWithZennorioServerOrVerifyPurchase = true;
            LoadingStatus = SettingsStore.Instance.SettingText522;
            AppContext.Services.Catalog.Restore(skuPayId);
        }

        public bool VerifyingPurchase { get => _verifyingPurchase; set => SetProperty(ref _verifyingPurchase, value); }

        public string LoadingStatus { get => _loadingStatus; set => SetProperty(ref _loadingStatus, value); }

        public System.DateTime LastPurchaseUtc { get => _lastPurchaseUtc; set => SetProperty(ref _lastPurchaseUtc, value); }

        public SkinColors LastPurchaseBackgroundSkinColor { get => _lastPurchaseBackgroundSkinColor; set => SetProperty(ref _lastPurchaseBackgroundSkinColor, value); }

        public string LastPurchaseStatus { get => _lastPurchaseStatus; set => SetProperty(ref _lastPurchaseStatus, value); }
        /// <summary>
        /// Uses Unknown rather than the Transparent color that the purchase paths use to clear the
        /// banner.
        /// </summary>
        public void ResetPurchaseStatus()
        {
            LastPurchaseBackgroundSkinColor = SkinColors.Unknown;
            LastPurchaseStatus = string.Empty;
        }

        public void ExchangeCubesForQredits(int cuo)
        {
            // Busy stays set until HandleResponseFromExchange clears it; the current rate is sent
            // with the cube count.
            IsCommunicatingWithZennorioServerOrVerifyPurchase = true;
            LoadingStatus = SettingsStore.Instance.SettingValue62;
            AppContext.Api.MissionClient.ExchangeCubesForQredits(cuo, QreditsPerCubeExchangeRate, HandleResponseFromExchange);
        }

        /// <summary>Adds a diagnostic message received from the store.</summary>
        /// <param name="qmr">The diagnostic message</param>
        public void OnStoreDiagnosticReceived(LabelModel qmr)
        {
            // Only the Caption of the message is kept.
            AddToError(qmr.Caption);
        }

        /// <summary>Last date and time the current error list or current store error status was updated.</summary>
        public System.DateTime StoreDiagnosticsUpdatedUtc { get => _storeDiagnosticsUpdatedUtc; private set => SetProperty(ref _storeDiagnosticsUpdatedUtc, value); }

        /// <summary>Diagnostic messages received from the store.</summary>
        public System.Collections.Generic.List<string> StoreDiagnostics => _storeDiagnostics;

        /// <summary>
        /// Adding to the list does not raise a change itself; the updated timestamp is the change
        /// that is signaled.
        /// </summary>
        private void AddToError(string tw)
        {
            StoreDiagnostics.Add(tw);
            StoreDiagnosticsUpdatedUtc = System.DateTime.UtcNow;
        }

        /// <summary>Handles the response from the server to an exchange of cubes for credits.</summary>
        /// <param name="dom">The exchange response</param>
        private void HandleResponseFromExchange(ExchangeCubesForQreditsResponse dom)
        {
            // Cleared before the outcome is shown, whether or not the exchange succeeded.
            IsCommunicatingWithZennorioServerOrVerifyPurchase = false;

            if (dom.Success)
            {
                LastPurchaseStatus = SettingsStore.Instance.Setting19Text3;
                LastPurchaseBackgroundSkinColor = SkinColors.Success;
            }
            else
            {
                LastPurchaseStatus = SettingsStore.Instance.Setting21Text3;
                LastPurchaseBackgroundSkinColor = SkinColors.Alert1;
            }

            AppContext.GameState.Overlay.DisplayResults(dom.ResponseStatuses);

            // Set last, after the status text and results are in place.
            LastPurchaseUtc = System.DateTime.UtcNow;
        }
        #endregion
    }
}
