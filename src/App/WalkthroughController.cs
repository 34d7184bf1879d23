/*
 * Runs the game's guided walkthroughs for low-level players. Each walkthrough family is either a
 * chain of confirm dialogs linked through handler methods, or a queue of WalkthroughStep objects
 * held in Steps and shown one at a time through the navigation service. CanStart decides whether a
 * family may run, using completion flags kept by the profile service, and the paths that end,
 * decline or skip a family mark it completed there. Queued steps advance through MarkStepDone,
 * which removes the current head and shows the next one. The Begin/Add methods replace the whole
 * queue and show its first step, and most entry points act only below level 20, otherwise marking
 * their family completed.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Enums;

namespace App
{
    /// <summary>
    /// Simple helper class for creating walkthroughs.
    /// </summary>
    internal class WalkthroughController : IWalkthroughService
    {
        #region Public fields

        /// <summary>
        /// Queue of pending steps, with the head at index 0. It is null until a step list is first
        /// built, is replaced wholesale by the Begin/Add methods, and is set to an empty list when
        /// a family ends or is skipped.
        /// </summary>
        public List<WalkthroughStep> Steps { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Advances the queue only when the given step is the current head, so a stale or
        /// out-of-order call is ignored. With Steps holding [ToggleMap, TapCreate, ...], calling
        /// with TapCreate does nothing, while calling with ToggleMap removes it and shows
        /// TapCreate.
        /// </summary>
        public void MarkStepDone(WalkthroughEnum nextEnum)
        {
            var _walkthroughModel = GetNextStep();
            // Also covers a null or empty queue, for example after Skip or a final-step callback
            // has emptied it.
            if (_walkthroughModel == null || _walkthroughModel.Step != nextEnum)
            {
                return;
            }

            // Only these two step values record their family as completed here. For CreateBase
            // this happens at the third of five steps, so the family already counts as done before
            // the last two steps are shown.
            switch (_walkthroughModel.Step)
            {
                case WalkthroughEnum.CreateBaseDoneCreate:
                    AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.CreateBase);
                    break;
                case WalkthroughEnum.PurchaseRefreshFinalStep:
                    AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.PurchaseRefresh);
                    break;
            }

            // WalkthroughStep does not override Equals, so Remove matches by reference and removes
            // the exact head instance read above.
            Steps.Remove(_walkthroughModel);
            _walkthroughModel = GetNextStep();

            // The queue is exhausted, so nothing further is shown and Steps stays an empty list.
            if (_walkthroughModel == null)
            {
                return;
            }

            ShowElementForStep(_walkthroughModel);
        }

        /// <summary>
        /// Returns the head of the queue, or null when Steps is null or empty; callers treat null
        /// as no queued walkthrough in progress.
        /// </summary>
        private WalkthroughStep GetNextStep()
        {
            if (Steps != null)
            {
                if (Steps.Count > 0)
                {
                    return Steps[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the page counter text from the configured format string, passing the current and
        /// total page numbers as its two arguments.
        /// </summary>
        private string GetGenericMessage(int currentMessage, int totalMessages)
        {
            string _result = string.Empty;
            try
            {
                // string.Format throws on a null format or on placeholders it cannot fill, and the
                // catch below handles both cases.
                _result = string.Format(SettingsStore.Instance.ConfigValue592, currentMessage, totalMessages);
            }
            catch (Exception _x)
            {
                TraceWriter.WriteTrace(
                    ProgramTraceType.OkToIgnore,
                    $"Error when formatting step count message. Defaulting back to pre-localize code \n\n{_x.Message}");

                // The fallback keeps the counter readable without the configured text: page 2 of 5
                // becomes "2 / 5".
                _result = $"{currentMessage.ToString()} / {totalMessages.ToString()}";
            }

            return _result;
        }

        /// <summary>
        /// Every step, queued or standalone, goes through here, and the step's Callback is handed
        /// to the navigation service together with its text, image and blocking flag.
        /// </summary>
        private void ShowElementForStep(WalkthroughStep currentStep)
        {
            AppContext.Services.Navigation.ShowDialog(
                currentStep.Text,
                currentStep.Image,
                currentStep.IsBlocking,
                currentStep.Callback);
        }

        /// <summary>
        /// Check to see whether a particular family should execute.
        /// </summary>
        /// <param name="familyEnum"></param>
        /// <param name="overrideWalkthroughEnabled"></param>
        /// <returns></returns>
        public bool CanStart(WalkthroughFamilyEnum familyEnum, bool overrideWalkthroughEnabled = false)
        {
            // With the override, only the family's own flag counts; without it, the GlobalDisable
            // flag also blocks the family. After DismissWalkupFamilyGameIntro sets GlobalDisable,
            // CanStart(CreateBase) is false, but CanStart(NewPlayerChat, true) stays true until
            // NewPlayerChat itself is marked.
            return overrideWalkthroughEnabled
                ? !AppContext.Services.Profile.IsWalkthroughCompleted(familyEnum)
                : !AppContext.Services.Profile.IsWalkthroughCompleted(familyEnum) &&
                  !AppContext.Services.Profile.IsWalkthroughCompleted(WalkthroughFamilyEnum.GlobalDisable);
        }

        /// <summary>
        /// This is the walkthrough that shows to brand new players.
        /// </summary>
        public void Reset()
        {
            // This is the beginning of the game. It needs special treatment.
            if (AppContext.GameState.Hud.CurrentLevel < 20)
            {
                // The checks run in a fixed priority order and the first family that can start
                // wins. Each branch returns, so only one walkthrough is offered per call.
                if (CanStart(WalkthroughFamilyEnum.GameIntro))
                {
                    // The two handlers decide the outcome: one marks GameIntro done and goes
                    // straight into the base-creation steps, the other marks both GameIntro and
                    // GlobalDisable done.
                    AppContext.Services.Navigation.ShowConfirm(
                        SettingsStore.Instance.ConfigValue33,
                        WalkupListGameIntroAddStepsPart2,
                        DismissWalkupFamilyGameIntro);
                    return;
                }

                if (CanStart(WalkthroughFamilyEnum.CreateBase))
                {
                    // Passing true makes ShowNextWalkthrough ask before starting the base steps.
                    ShowNextWalkthrough(true);
                    return;
                }

                // Uses the override so this branch is taken even after GlobalDisable is set.
                // TryStartNewPlayerChat then checks again without the override and also requires a
                // connected chat, and Reset returns here whatever that call returns.
                if (CanStart(WalkthroughFamilyEnum.NewPlayerChat, overrideWalkthroughEnabled: true))
                {
                    TryStartNewPlayerChat();
                    return;
                }

                // Reset offers game tips only when no step queue is active.
                if (Steps == null || Steps.Count == 0)
                {
                    GameTipsWalkthrough();
                }
            }
        }

        private void DismissWalkupFamilyGameIntro()
        {
            // Marking GlobalDisable as well makes every later CanStart call without the override
            // return false, so declining the intro turns off most of the other walkthroughs.
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.GameIntro);
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.GlobalDisable);
            // This is a standalone step that is not placed in Steps, so MarkStepDone never removes
            // it; WalkthroughEnum.None keeps it out of the completion switch.
            ShowElementForStep(
                new WalkthroughStep(
                    WalkthroughFamilyEnum.GlobalDisable,
                    WalkthroughEnum.None,
                    ImageEnum.ICN_COM_MESSAGE,
                    SettingsStore.Instance.ConfigValue41,
                    true,
                    null));
        }

        private void GameTipsWalkthrough()
        {
            // GameTips is marked completed before the prompt is shown, so it is offered once
            // whether or not the player accepts.
            if (!CanStart(WalkthroughFamilyEnum.GameTips))
            {
                return;
            }

            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.GameTips);
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue562,
                ShowMenuButtonTip,
                null);
        }

        private void ShowMenuButtonTip()
        {
            // Sets the map overlay trigger timestamp to the current UTC time before showing the
            // tip, the same way the step callbacks in this class set their triggers.
            AppContext.GameState.MapOverlay.TriggerMenuButtonUtc = DateTime.UtcNow;
            ShowElementForStep(
                new WalkthroughStep(
                    WalkthroughFamilyEnum.GameTips,
                    WalkthroughEnum.None,
                    ImageEnum.BTN_MENU,
                    SettingsStore.Instance.ConfigValue572,
                    true,
                    null));
        }

        /// <summary>
        /// This is the entry to the intro chain. The first handler leads through five intro pages,
        /// the summary and the guide pages, while the second jumps to the shortened intro and then
        /// the same guide pages.
        /// </summary>
        public void Finish()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue54,
                SettingsStore.Instance.ConfigValue602,
                SettingsStore.Instance.Setting5Text,
                null,
                false,
                ShowIntroPage1,
                ShowIntroSkipped);
        }

        private void ShowIntroPage1()
        {
            // Each page passes only its next-page handler, with null for the other handler, and
            // carries a page counter from GetGenericMessage.
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.CacheEntry43Text,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(1, 5),
                false,
                ShowIntroPage2,
                null);
        }

        private void ShowIntroPage2()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.CacheEntry44Text,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(2, 5),
                false,
                ShowIntroPage3,
                null);
        }

        private void ShowIntroPage3()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.Setting12Text,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(3, 5),
                false,
                ShowIntroPage4,
                null);
        }

        private void ShowIntroPage4()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.Setting13Text,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(4, 5),
                false,
                ShowIntroPage5,
                null);
        }

        private void ShowIntroPage5()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.Setting52Text,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(5, 5),
                false,
                ShowIntroSummary,
                null);
        }

        private void ShowIntroSummary()
        {
            // The summary text joins three pieces. The last piece is also the whole message of
            // ShowIntroSkipped, so both paths show that text before the guide.
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.Setting53Text + StringTable.GetString(1172509) + SettingsStore.Instance.ConfigValue582,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                null,
                false,
                ShowGuidePage1,
                null);
        }

        private void ShowIntroSkipped()
        {
            // This is the shortcut for a skipped intro, and it joins the chain at the first guide
            // page.
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue582,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                null,
                false,
                ShowGuidePage1,
                null);
        }

        private void ShowGuidePage1()
        {
            // Guide pages are numbered against a total of 10 and link one to the next until
            // ShowGuidePage9.
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue44,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(1, 10),
                false,
                ShowGuidePage2,
                null);
        }

        private void ShowGuidePage2()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue46,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(2, 10),
                false,
                ShowGuidePage3,
                null);
        }

        private void ShowGuidePage3()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue47,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(3, 10),
                false,
                ShowGuidePage4,
                null);
        }

        private void ShowGuidePage4()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue48,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(4, 10),
                false,
                ShowGuidePage5,
                null);
        }

        private void ShowGuidePage5()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue49,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(5, 10),
                false,
                ShowGuidePage6,
                null);
        }

        private void ShowGuidePage6()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue50,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(6, 10),
                false,
                ShowGuidePage7,
                null);
        }

        private void ShowGuidePage7()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue51,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(7, 10),
                false,
                ShowGuidePage8,
                null);
        }

        private void ShowGuidePage8()
        {
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue52,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(8, 10),
                false,
                ShowGuidePage9,
                null);
        }

        private void ShowGuidePage9()
        {
            // The last guide page hands over to ShowHelpTip, which ends the chain with a
            // standalone step.
            AppContext.Services.Navigation.ShowConfirm(
                SettingsStore.Instance.ConfigValue53,
                SettingsStore.Instance.ConfigValue42,
                SettingsStore.Instance.CancelText,
                GetGenericMessage(9, 10),
                false,
                ShowHelpTip,
                null);
        }

        private void ShowHelpTip()
        {
            // This is a standalone step outside Steps, like the other WalkthroughEnum.None steps,
            // so nothing follows it in the queue.
            ShowElementForStep(
                new WalkthroughStep(
                    WalkthroughFamilyEnum.GameTips,
                    WalkthroughEnum.None,
                    ImageEnum.ICN_HELP,
                    SettingsStore.Instance.ConfigValue45,
                    true,
                    null));
        }

        private void WalkupListGameIntroAddStepsPart2()
        {
            // Accepting the intro marks GameIntro done and passes false, so the base steps start
            // without a second prompt.
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.GameIntro);
            ShowNextWalkthrough(false);
        }

        /// <summary>
        /// Starts the base-creation queue for players below level 20 while CreateBase can still
        /// start. At level 20 or above it marks CreateBase completed and shows nothing.
        /// </summary>
        public void ShowNextWalkthrough(bool starFromUpdate)
        {
            if (AppContext.GameState.Hud.CurrentLevel < 20)
            {
                if (!CanStart(WalkthroughFamilyEnum.CreateBase))
                {
                    return;
                }

                if (starFromUpdate)
                {
                    // One handler builds and shows the base steps; the other marks CreateBase
                    // completed and schedules the launch check.
                    AppContext.Services.Navigation.ShowConfirm(
                        SettingsStore.Instance.ConfigValue39,
                        AddCreateBaseWalkthroughSteps,
                        ExecuteTurfPartyWalkthrough_6_17_End);
                }
                else
                {
                    AddCreateBaseWalkthroughSteps();
                }
            }
            else
                AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.CreateBase);
        }

        /// <summary>
        /// Declining base creation dismisses the family and closes the dialog with one back step.
        /// </summary>
        private void ExecuteTurfPartyWalkthrough_6_17_End()
        {
            // Makes the same two calls as DismissPurchaseRefresh and DismissNewPlayerChat, but for
            // the CreateBase family.
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.CreateBase);
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        private void AddCreateBaseWalkthroughSteps()
        {
	        // Replaces any existing queue, and only the first step is shown here; the rest are
	        // reached through MarkStepDone. The third step is non-blocking, and its callback calls
	        // MarkStepDone(CreateBaseDoneCreate), which marks the family done and shows the
	        // back-to-map step. The final step's callback ends the family.
	        Steps = new List<WalkthroughStep>
	        {
		        new WalkthroughStep(
			        WalkthroughFamilyEnum.CreateBase,
			        WalkthroughEnum.CreateBaseToggleMap,
			        ImageEnum.BTN_MAP_BASE,
			        SettingsStore.Instance.ConfigValue32,
			        true,
			        () => { AppContext.GameState.MapOverlay.TriggerActiveMapSwapButtonUtc = DateTime.UtcNow; }),
		        new WalkthroughStep(
			        WalkthroughFamilyEnum.CreateBase,
			        WalkthroughEnum.CreateBaseTapCreate,
			        ImageEnum.ICN_BASECREATE,
			        SettingsStore.Instance.ConfigValue30,
			        true,
			        () => { AppContext.GameState.MapOverlay.TriggerActiveCreateFortButtonUtc = DateTime.UtcNow; }),
		        new WalkthroughStep(
			        WalkthroughFamilyEnum.CreateBase,
			        WalkthroughEnum.CreateBaseDoneCreate,
			        ImageEnum.BASE_U,
			        SettingsStore.Instance.ConfigValue29,
			        false,
			        AllowPlayerToContinue),
		        new WalkthroughStep(
			        WalkthroughFamilyEnum.CreateBase,
			        WalkthroughEnum.CreateBaseBackToMap,
			        ImageEnum.BTN_MAP_BASE_ACTIVE,
			        SettingsStore.Instance.ConfigValue28,
			        true,
			        () => { AppContext.GameState.MapOverlay.TriggerActiveMapSwapButtonUtc = DateTime.UtcNow; }),
		        new WalkthroughStep(
			        WalkthroughFamilyEnum.CreateBase,
			        WalkthroughEnum.CreateBaseFinalStep,
			        ImageEnum.PIN_U_HIGHLIGHT,
			        SettingsStore.Instance.ConfigValue31,
			        true,
			        ClearCreateBaseWalkthroughSteps),
	        };
	        // Index 0 exists because the list was just built with five entries.
	        ShowElementForStep(
		        Steps[0]);
        }

        #region Utility methods

        public void Skip()
        {
	        // Skip acts only while a CreateBase step heads the queue, so other families keep
	        // running.
	        var currentStep = GetNextStep();

	        if (currentStep == null || currentStep.Family != WalkthroughFamilyEnum.CreateBase)
	        {
		        return;
	        }

	        AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.CreateBase);
	        // Emptying the queue makes later MarkStepDone calls return early, because GetNextStep
	        // then yields null.
	        Steps = new List<WalkthroughStep>();
	        // The confirmation is shown on its own and never queued, so its CreateBaseDoneCreate
	        // value never reaches the completion switch in MarkStepDone.
	        ShowElementForStep(
		        new WalkthroughStep(
			        WalkthroughFamilyEnum.CreateBase,
			        WalkthroughEnum.CreateBaseDoneCreate,
			        ImageEnum.BASE_U,
			        SettingsStore.Instance.ConfigValue38,
			        true,
			        null));
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// This is the callback of the non-blocking third base step. Routing it through
        /// MarkStepDone keeps the head check, so it does nothing unless that step is still at the
        /// head.
        /// </summary>
        private void AllowPlayerToContinue()
        {
            MarkStepDone(WalkthroughEnum.CreateBaseDoneCreate);
        }

        private void ClearCreateBaseWalkthroughSteps()
        {
            // Ends the base queue by marking CreateBase completed and emptying Steps, so no later
            // step is shown.
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.CreateBase);
            Steps = new List<WalkthroughStep>();
        }

        /// <summary>
        /// Show the purchase refresh walkthrough
        /// </summary>
        public bool IsComplete()
        {
            // Returns true only when the purchase-refresh prompt was shown, which needs a level
            // below 20, a startable PurchaseRefresh family and more than zero cubes.
            if (AppContext.GameState.Hud.CurrentLevel < 20)
            {
                if (CanStart(WalkthroughFamilyEnum.PurchaseRefresh) && AppContext.GameState.Hud.Cubes > 0)
                {
                    AppContext.Services.Navigation.ShowConfirm(
                        SettingsStore.Instance.ConfigValue40,
                        BeginPurchaseRefreshSteps,
                        DismissPurchaseRefresh);
                    return true;
                }
            }
            else
            {
                // At level 20 or above, the family is marked completed and false is returned.
                AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.PurchaseRefresh);
            }

            return false;
        }

        public void DismissPurchaseRefresh()
        {
            // Marks the family completed and schedules the launch check through the navigation
            // service.
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.PurchaseRefresh);
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        public void BeginPurchaseRefreshSteps()
        {
            // Replaces the queue with four purchase-refresh steps. The first callback sets
            // PurchaseRefreshWalkthroughInProgress and the last step's callback clears it, so the
            // flag stays set across the steps in between.
            Steps = new List<WalkthroughStep>()
            {
                new WalkthroughStep(
                    WalkthroughFamilyEnum.PurchaseRefresh,
                    WalkthroughEnum.PurchaseRefreshGoToLaunch,
                    ImageEnum.ICN_CLOSE,
                    SettingsStore.Instance.ConfigValue34,
                    true,
                    () =>
                    {
                        AppContext.GameState.NewLaunch.TriggerBackToLaunchView = DateTime.UtcNow;
                        AppContext.GameState.NewLaunch.PurchaseRefreshWalkthroughInProgress = true;
                    }),
                new WalkthroughStep(
                    WalkthroughFamilyEnum.PurchaseRefresh,
                    WalkthroughEnum.PurchaseRefreshTapOpenDetail,
                    ImageEnum.BTN_TAB_INFO,
                    SettingsStore.Instance.ConfigValue36,
                    true,
                    () => { AppContext.GameState.NewLaunch.TriggerLaunchInfoButtonUtc = DateTime.UtcNow; }),
                new WalkthroughStep(
                    WalkthroughFamilyEnum.PurchaseRefresh,
                    WalkthroughEnum.PurchaseRefreshTapBuy,
                    ImageEnum.ICN_CUBE,
                    SettingsStore.Instance.Setting51Text3,
                    true,
                    () => { AppContext.GameState.NewLaunch.TriggerPurchaseBotRefreshButtonUtc = DateTime.UtcNow; }),
                new WalkthroughStep(
                    WalkthroughFamilyEnum.PurchaseRefresh,
                    WalkthroughEnum.PurchaseRefreshFinalStep, ImageEnum.None,
                    SettingsStore.Instance.ConfigValue35,
                    true,
                    ExecutePurchaseRefreshWalkthroughPart3),
            };

            // Shows only the head; later steps need MarkStepDone calls with the matching step
            // values.
            ShowElementForStep(Steps[0]);
        }

        private void ExecutePurchaseRefreshWalkthroughPart3()
        {
            // Reset the flag!
            AppContext.GameState.NewLaunch.PurchaseRefreshWalkthroughInProgress = false;

            // MarkStepDone also marks PurchaseRefresh when its final step is removed, so the
            // family can be recorded by either path.
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.PurchaseRefresh);
            Steps = new List<WalkthroughStep>();
        }

        /// <summary>
        /// Walkthrough for the user to see after his/her first use refresh package.
        /// </summary>
        public bool HasPending()
        {
            // Offers a single-step UseRefresh walkthrough and returns true only when that step was
            // shown.
            if (AppContext.GameState.Hud.CurrentLevel < 20)
            {
                if (CanStart(WalkthroughFamilyEnum.UseRefresh))
                {
                    // We cannot do this in the middle of the purchase refresh walkthrough, which is higher priority.
                    if (!CanStart(WalkthroughFamilyEnum.PurchaseRefresh))
                    {
                        // This is reached only after PurchaseRefresh is marked completed. The
                        // outer CanStart already fails under GlobalDisable, so the inner check can
                        // fail only on PurchaseRefresh's own flag.
                        if (AppContext.Services.Profile.HasItem(10))
                        {
                            // The single step's callback marks UseRefresh completed and empties
                            // the queue itself.
                            Steps = new List<WalkthroughStep>()
                            {
                                new WalkthroughStep(
                                    WalkthroughFamilyEnum.UseRefresh,
                                    WalkthroughEnum.UseRefreshFinalStep,
                                    ImageEnum.ICN_ORD_BOT,
                                    SettingsStore.Instance.ConfigValue37,
                                    true,
                                    () =>
                                    {
                                        AppContext.Services.Profile.MarkWalkthroughCompleted(
                                            WalkthroughFamilyEnum.UseRefresh);
                                        Steps = new List<WalkthroughStep>();
                                    })
                            };

                            ShowElementForStep(Steps[0]);
                            return true;
                        }
                    }
                }
            }
            else
            {
                AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.UseRefresh);
            }

            return false;
        }

        public bool TryStartNewPlayerChat()
        {
            // Offers the new-player chat walkthrough only while the chat hub reports Connected. A
            // disconnected chat returns false and leaves the family open, so a later call can try
            // again.
            if (AppContext.GameState.Hud.CurrentLevel < 20)
            {
                if (AppContext.GameState.CommCenter.ChatHubConnectionStatus == ChatConnectionStatusEnum.Connected &&
                    CanStart(WalkthroughFamilyEnum.NewPlayerChat))
                {
                    AppContext.Services.Navigation.ShowConfirm(
                        SettingsStore.Instance.SettingText623,
                        BeginNewPlayerChatSteps,
                        DismissNewPlayerChat);
                    return true;
                }
            }
            else
            {
                AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.NewPlayerChat);
            }
            return false;
        }

        public void DismissNewPlayerChat()
        {
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.NewPlayerChat);
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        public void BeginNewPlayerChatSteps()
        {
            // Builds three queued steps. The first two set trigger timestamps on the map overlay
            // and the comm center, and the last step's callback closes the family and empties the
            // queue.
            Steps = new List<WalkthroughStep>()
            {
                new WalkthroughStep(
                WalkthroughFamilyEnum.NewPlayerChat,
                    WalkthroughEnum.NewPlayerChatOpenComCenter,
                    ImageEnum.BTN_COM,
                    SettingsStore.Instance.SettingText603,
                    true,
                    () =>
                    {
                        AppContext.GameState.MapOverlay.TriggerComButtonUtc = DateTime.UtcNow;
                    }),
                new WalkthroughStep(
                WalkthroughFamilyEnum.NewPlayerChat,
                    WalkthroughEnum.NewPlayerChatSelectNewPlayersRoom,
                    ImageEnum.None,
                    SettingsStore.Instance.SettingText613,
                    true,
                    () =>
                    {
                        AppContext.GameState.CommCenter.TriggerNewPlayersButtonUtc = DateTime.UtcNow;
                    }),
                new WalkthroughStep(
                WalkthroughFamilyEnum.NewPlayerChat,
                    WalkthroughEnum.PurchaseRefreshTapOpenDetail,
                    ImageEnum.BTN_SEND,
                    SettingsStore.Instance.SettingText593,
                    true,
                    ClearNewPlayerChatWalkthroughSteps),
            };

            ShowElementForStep(Steps[0]);
        }

        private void ClearNewPlayerChatWalkthroughSteps()
        {
            // Marks NewPlayerChat completed, so CanStart no longer offers it even with the
            // override.
            AppContext.Services.Profile.MarkWalkthroughCompleted(WalkthroughFamilyEnum.NewPlayerChat);
            Steps = new List<WalkthroughStep>();
        }

        #endregion
    }
}
