/*
 * Tracks which pages and views are stacked on top of the map, decides what a back action closes,
 * and shows popups on the top-most popup host. The page stack is an ordered list whose last entry
 * is the top. NavigateWithResult pushes entries; OpenPanel, CheckLaunchAsync and ClearHistory
 * remove them, and most removals refresh the two launch flags. CheckLaunchAsync takes one back
 * step and ProcessBackStackAsync repeats it; many public helpers run a full unwind in the
 * background and then act on the static map session. Web destinations are sent through a single
 * sign-on call whose callback opens the final URL, and launch parameters are either shown as a
 * dialog at once or held until ClearParameters replays them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    ///  Keeps track of the navigation stack, back button handling and popups.
    /// </summary>
    public class NavigationManager : INavigationService
    {
        /// <summary>
        /// Static, so every instance shares one session. GetPopupHost falls back to it when no
        /// stack entry is a popup host, and several background actions call into it after
        /// unwinding.
        /// </summary>
        private static MapPage _CurrentSession;
        /// <summary>
        /// Created on the first ShowConfirm or ShowDialog and reused afterwards, so each call
        /// overwrites the callbacks and texts left by the previous one.
        /// </summary>
        private TutorialOverlay _ConfirmOverlay;
        private string _PlatformBaseUrl;
        private ITelemetrySink _Telemetry;
        private DateTime _LatestUtc;
        /// <summary>
        /// Ordered page stack with the top at the end. PushModalGroupItem appends to it; OpenPanel,
        /// CheckLaunchAsync and ClearHistory remove from it.
        /// </summary>
        private readonly List<NavigationContext> _PageModalGroup;
        /// <summary>
        /// Set by PauseNavigation. The next CheckLaunchAsync call resumes navigation and returns
        /// false instead of taking a back step.
        /// </summary>
        private bool _NavigationPaused;
        /// <summary>
        /// Set by HideAll and cleared by Dismiss. While set, CheckLaunchAsync returns true without
        /// touching the stack, and ProcessBackStackAsync stops after that step.
        /// </summary>
        private bool _AllHidden;
        private NavPages _LatestPage = NavPages.MapBattle;
        private NavPages _PreviousPage;
        private bool _HasLaunchPage;
        private bool _HasLaunchResults;
        /// <summary>
        /// Carries the keepOpen choice from ShowProgress to OnZoneLoaded, because the zone result
        /// arrives through a callback that has no other way to receive it.
        /// </summary>
        private bool _KeepZoneOpen;
        /// <summary>
        /// Created on first use by ShowNotification and reused for later notifications.
        /// </summary>
        private ChatPage3 _ChatViewModel;
        /// <summary>
        /// Created on first use by CloseAll and reused.
        /// </summary>
        private SettingsView _SettingsView;

        /// <summary>
        /// Public flag and key names for callers. ShowLaunchMessage reads its keys through
        /// StringTable lookups, not through these constants.
        /// </summary>
        public const string WireFlag = "wire";
        public const string ProtectFlag = "protect";
        public const string AtlantisFlag = "atlantis";
        public const string ScopeFlag = "scope";
        public const string ForumsFlag = "forums";
        public const string ChatFlag = "chat";
        public const string TitleKey = "title";
        public const string BodyKey = "body";
        public const string CategoryKey = "category";
        public const string ZoneIdKey = "zoneid";
        public const string CodenameKey = "codename";
        public const string PlayerIdKey = "playerid";
        public const string FactionIdKey = "factionid";
        public const string ImageUrlKey = "imageurl";
        public const string MiscKey = "misc";

        /// <summary>
        /// Launch parameters held back by SetParameters while the map session is not refreshing;
        /// ClearParameters takes them and passes them through SetParameters again.
        /// </summary>
        private Dictionary<string, string> _LaunchData;

        /// <summary>
        /// Only the stack is created here. Telemetry and the platform base URL stay null until
        /// Initialize runs, so GoBack builds its URL without a base before then.
        /// </summary>
        public NavigationManager()
        {
            _PageModalGroup = new List<NavigationContext>();
        }

        public static MapPage CurrentSession
        {
            get => _CurrentSession;
            set => _CurrentSession = value;
        }

        /// <summary>
        /// Supplies the telemetry sink used by SetLatestPage and the base URL that GoBack prefixes.
        /// </summary>
        public void Initialize(ITelemetrySink telemetry, string platformBaseUrl)
        {
            _Telemetry = telemetry;
            _PlatformBaseUrl = platformBaseUrl;
        }

        private DateTime LatestUtc
        {
            get => _LatestUtc;
            set => _LatestUtc = value;
        }

        /// <summary>
        /// Same test as IsStackEmpty, used by the back-stack loop.
        /// </summary>
        private bool NaviStackEmpty => _PageModalGroup.Count < 1;

        public NavPages ActivePage
        {
            get => _LatestPage;
            set => _LatestPage = value;
        }

        public NavPages PreviousPage
        {
            get => _PreviousPage;
            set => _PreviousPage = value;
        }

        public bool HasLaunchPage
        {
            get => _HasLaunchPage;
            private set => _HasLaunchPage = value;
        }

        public bool HasLaunchResults
        {
            get => _HasLaunchResults;
            private set => _HasLaunchResults = value;
        }

        public bool IsStackEmpty => _PageModalGroup.Count == 0;

        /// <summary>
        /// Records the page in PreviousPage, not ActivePage, so GoBack later uses the most recent
        /// page passed here. When the HUD is not authenticated it returns at once and leaves
        /// HelpAvailable unchanged. Otherwise HelpAvailable becomes true only when the tutorial
        /// service shows an overlay for the page and the profile reports that it cannot navigate to
        /// it.
        /// </summary>
        public void ShowPage(NavPages page)
        {
            PreviousPage = page;
            if (!AppContext.GameState.Hud.IsAuthenticated)
            {
                return;
            }

            if (AppServices.Tutorials.ShowPageOverlay(page))
            {
                var hideHelp = AppContext.Services.Profile.CanNavigateTo(page);
                AppContext.GameState.Overlay.HelpAvailable = !hideHelp;
            }
            else
            {
                AppContext.GameState.Overlay.HelpAvailable = false;
            }
        }

        /// <summary>
        /// Rejects WebBrowser and Splash by throwing. Only a View argument is pushed onto the stack
        /// and made active; a null or non-View argument still runs ShowPage and the flag refresh.
        /// The onDismiss callback becomes the entry's Host, which CheckLaunchAsync may later call
        /// with the anchor's hash code.
        /// </summary>
        public void NavigateWithResult(
            NavPages page,
            object popupContainingView = null,
            Action<int> onDismiss = null)
        {
            if (page == NavPages.WebBrowser || page == NavPages.Splash)
            {
                throw new InvalidOperationException(StringTable.GetString(17122));
            }

            var view = popupContainingView as View;
            if (view != null)
            {
                PushModalGroupItem(page, false, view, onDismiss);
                ActivePage = page;
            }

            ShowPage(page);

            UpdateLaunchFlags();
        }

        /// <summary>
        /// Removes the first entry whose anchor hash code equals instanceId, the same number
        /// CheckLaunchAsync passes to Host callbacks. After a removal the page below is shown: with
        /// an empty stack the map page is shown and stale pins are refreshed in the background,
        /// otherwise the new top entry becomes active. When no entry matches, only the launch flags
        /// are refreshed.
        /// </summary>
        public void OpenPanel(int instanceId)
        {
            var remove = _PageModalGroup.Where(m => m.Anchor.GetHashCode() == instanceId).FirstOrDefault();
            if (remove != null)
            {
                _PageModalGroup.Remove(remove);

                // In this branch ActivePage is left as it was; only ShowPage switches to the map.
                if (IsStackEmpty)
                {
                    ShowPage(NavPages.MapBattle);
                    AppContext.Services.PropertyNotifier.Dispatch(
                        () => AppContext.Services.MapPins.MarkStaleIfOld(),
                        StringTable.GetString(17179));
                    if (AppContext.Services.IsDebug)
                    {
                        AppContext.Services.Catalog.Refresh();
                    }
                }
                else if (_PageModalGroup.Count == 1)
                {
                    // With one entry left, index 0 is also the last entry, so both remaining
                    // branches pick the top of the stack.
                    var first = _PageModalGroup[0];
                    ActivePage = first.Navigation;
                    ShowPage(first.Navigation);
                }
                else
                {
                    var last = _PageModalGroup.Last();
                    ActivePage = last.Navigation;
                    ShowPage(last.Navigation);
                }
            }

            UpdateLaunchFlags();
        }

        private void UpdateLaunchFlags()
        {
            // Scans the whole stack, so a Launch or Launch_Results entry below the top still sets
            // its flag. Both flags are false for an empty stack.
            HasLaunchResults = _PageModalGroup.Where(m => m.Navigation == NavPages.Launch_Results).Count() > 0;
            HasLaunchPage = _PageModalGroup.Where(m => m.Navigation == NavPages.Launch).Count() > 0;
        }

        /// <summary>
        /// Stamps the current UTC time, sets ActivePage and, when telemetry was supplied through
        /// Initialize, tracks the page name with an optional suffix string appended.
        /// </summary>
        private void SetLatestPage(
            NavPages page,
            bool suffixed = false)
        {
            LatestUtc = DateTime.UtcNow;

            ActivePage = page;

            var suffix = suffixed ? StringTable.GetString(17188) : string.Empty;
            if (_Telemetry != null)
            {
                _Telemetry.Track(GetPageName(page) + suffix);
            }
        }

        private string GetPageName(NavPages page)
        {
            return NavPageConverter.GetPageName(page);
        }

        /// <summary>
        /// Starts a full back-stack unwind in the background without waiting for it; failures are
        /// logged at verbose level by the runner.
        /// </summary>
        public void RunVerboseTask()
        {
            SafeTaskRunner.FireAndForget(RunBackStackAsync, StringTable.GetString(17215), LogSeverityEnum.Verbose);
        }

        /// <summary>
        /// Closes all overlays on the top host, then repeats single back steps until the stack is
        /// empty, or until a step leaves a hidden state, a ScopeReset page or a lone WelcomeOne
        /// page in place. The result is that of the last step, or false if the stack was already
        /// empty.
        /// </summary>
        public async Task<bool> ProcessBackStackAsync()
        {
            var result = false;
            // Overlays on the top host are cleared once before the loop, so each later step acts
            // on the stack entries themselves.
            CloseTopPopup();
            while (!NaviStackEmpty)
            {
                // The count is taken before each step so the stop test can tell whether that step
                // removed an entry. A step that removes one always leads to another pass; for
                // example, with three ordinary entries three steps empty the stack and the loop
                // ends with result true. With a ScopeReset entry on top of another entry, the
                // first step returns true without removing anything and the loop stops.
                var count = _PageModalGroup.Count;
                result = await CheckLaunchAsync();
                if (_PageModalGroup.Count == count &&
                    (_AllHidden ||
                     (count > 1 && _PageModalGroup.Last().Navigation == NavPages.ScopeReset) ||
                     (count == 1 && _PageModalGroup[0].Navigation == NavPages.WelcomeOne)))
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs one back step and blocks the caller for up to waitSec seconds, for example 3
        /// becomes a 3000 ms wait. On timeout it returns false while the step keeps running;
        /// otherwise it returns the step's own result. Task.Wait treats -1 as an infinite wait and
        /// throws for other negative values, which is caught, traced and turned into false.
        /// </summary>
        public bool TryAwaitLaunch(int waitSec)
        {
            try
            {
                var t = CheckLaunchAsync();
                t.Wait(waitSec * 1000);
                if (!t.IsCompleted)
                {
                    return false;
                }

                return t.Result;
            }
            catch (Exception e)
            {
                TraceWriter.WriteTrace(ProgramTraceType.HandledRecoverable, StringTable.GetString(17202) + e.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }

            return false;
        }

        /// <summary>
        /// Starts a single back step in the background without waiting; used as the callback for
        /// the profile page and after resume or dismiss.
        /// </summary>
        public void ScheduleLaunchCheck()
        {
            SafeTaskRunner.FireAndForget(PopPageInBackgroundAsync, StringTable.GetString(17222), LogSeverityEnum.Verbose);
        }

        /// <summary>
        /// Takes one back step and returns true when something was handled. The order matters: a
        /// pause is resumed first, then a hidden state or a closed overlay ends the step, then an
        /// empty stack pauses navigation. Only after these does it change the stack: a lone
        /// WelcomeOne entry is advanced rather than removed, a ScopeReset entry on top of others is
        /// never removed, and any other top entry is removed before the view it names is closed.
        /// </summary>
        public async Task<bool> CheckLaunchAsync()
        {
            try
            {
                // The popup host is found before the stack changes, so the overlay check applies
                // to the top-most host.
                var host = GetPopupHost();
                if (_NavigationPaused)
                {
                    ResumeNavigation();
                    return false;
                }

                // The hidden check comes first, so while everything is hidden no overlay is
                // closed.
                if (_AllHidden || host.PopupContainer.CloseTopOverlay())
                {
                    return true;
                }

                if (IsStackEmpty)
                {
                    // Pausing shows an ActionPanel overlay, and the next call resumes instead of
                    // stepping back.
                    PauseNavigation();
                    return true;
                }

                NavigationContext current;
                if (_PageModalGroup.Count == 1)
                {
                    current = _PageModalGroup[0];
                    if (current.Navigation == NavPages.WelcomeOne)
                    {
                        // A lone WelcomeOne entry is expected to be anchored by an AnimatedGrid;
                        // any other anchor makes the step return false without changing the stack.
                        var welcome = current.Anchor as AnimatedGrid;
                        if (welcome == null)
                        {
                            if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }

                            return false;
                        }

                        return welcome.TryAdvance();
                    }

                    // Removing the last remaining entry returns to the map and refreshes stale
                    // pins in the background, in the same way as OpenPanel.
                    _PageModalGroup.Remove(current);
                    ActivePage = NavPages.MapBattle;
                    ShowPage(NavPages.MapBattle);
                    AppContext.Services.PropertyNotifier.Dispatch(
                        () => AppContext.Services.MapPins.MarkStaleIfOld(),
                        StringTable.GetString(18121));
                    if (AppContext.Services.IsDebug)
                    {
                        AppContext.Services.Catalog.Refresh();
                    }
                }
                else
                {
                    current = _PageModalGroup.Last();
                    if (current.Navigation == NavPages.ScopeReset)
                    {
                        return true;
                    }

                    _PageModalGroup.Remove(current);
                    // After removal the new top entry becomes active; when one entry remains it is
                    // that entry.
                    var next = _PageModalGroup.Count == 1 ? _PageModalGroup[0] : _PageModalGroup.Last();
                    ActivePage = next.Navigation;
                    ShowPage(ActivePage);
                }

                // The closed view is dismissed only after the stack and active page have changed,
                // so any callback it triggers sees the updated stack.
                if (current.IsEnabled)
                {
                    // If the anchor is not a NavigableElement, the cast throws and the outer catch
                    // returns false, even though the entry has already been removed.
                    await ((NavigableElement)current.Anchor).Navigation.PopModalAsync();
                }
                else
                {
                    try
                    {
                        if (current.Host != null)
                        {
                            // The Host callback receives the anchor's hash code, the number
                            // OpenPanel matches on; its exceptions are traced and ignored so the
                            // step still refreshes the flags and returns true.
                            current.Host(current.Anchor.GetHashCode());
                        }
                    }
                    catch (Exception e)
                    {
                        TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(18116) + e.Message);
                    }
                }

                UpdateLaunchFlags();
                return true;
            }
            catch (Exception e)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(18116) + e.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                return false;
            }
        }

        /// <summary>
        /// Searches from the top of the stack down and takes the first anchor that implements
        /// IPopupHost. For entries [hostA, plainB] it returns hostA; when no anchor qualifies it
        /// returns the static session, which may be null.
        /// </summary>
        private IPopupHost GetPopupHost()
        {
            IPopupHost host = null;
            for (var i = _PageModalGroup.Count - 1; i >= 0; i--)
            {
                var candidate = _PageModalGroup[i].Anchor as IPopupHost;
                if (candidate != null)
                {
                    host = candidate;
                    break;
                }
            }

            if (host == null)
            {
                host = CurrentSession;
            }

            return host;
        }

        /// <summary>
        /// The ActionPanel is shown on the current popup host while the pause is in effect.
        /// </summary>
        public void PauseNavigation()
        {
            _NavigationPaused = true;
            var panel = new ActionPanel();
            SetContext(panel);
        }

        /// <summary>
        /// Clearing the flag and then scheduling a background step means a fresh back step follows
        /// each resume.
        /// </summary>
        public void ResumeNavigation()
        {
            _NavigationPaused = false;
            ScheduleLaunchCheck();
        }

        /// <summary>
        /// While hidden, back steps do nothing but report success; a LaunchVerificationView overlay
        /// is shown meanwhile.
        /// </summary>
        public void HideAll()
        {
            _AllHidden = true;
            var view = new LaunchVerificationView();
            SetContext(view);
        }

        /// <summary>
        /// Clears the hidden state and schedules one background back step.
        /// </summary>
        public void Dismiss()
        {
            _AllHidden = false;
            ScheduleLaunchCheck();
        }

        /// <summary>
        /// Selects the player in game state, opens a profile page whose close callback schedules a
        /// back step, and shows it as an overlay.
        /// </summary>
        public void SelectTab(int playerId)
        {
            AppContext.GameState.Profile.SelectPlayer(playerId);
            var profile = new PlayerProfilePage(false);
            profile.Open(ScheduleLaunchCheck);
            SetContext(profile);
        }

        /// <summary>
        /// Does nothing when the argument is not a View or when no popup host or container is
        /// available, so callers get no sign that nothing was shown.
        /// </summary>
        public void SetContext(object popupContainingView)
        {
            var view = popupContainingView as View;
            if (view == null)
            {
                return;
            }

            var host = GetPopupHost();
            if (host == null || host.PopupContainer == null)
            {
                return;
            }

            host.PopupContainer.ShowOverlay(view);
        }

        /// <summary>
        /// Clears every active overlay on the top popup host, not only the most recent one.
        /// </summary>
        public void CloseTopPopup()
        {
            var host = GetPopupHost();
            if (host.PopupContainer.HasActiveOverlays)
            {
                host.PopupContainer.ClearOverlays();
            }
        }

        /// <summary>
        /// Finds an active overlay on the top host by hash code and passes it, with true, to the
        /// container's AppServices member; an unknown id or a missing host does nothing.
        /// </summary>
        public void SetPage(int instanceId)
        {
            var host = GetPopupHost();
            if (host == null || host.PopupContainer == null)
            {
                return;
            }

            var view = host.PopupContainer.ActiveOverlays.Where(v => v.GetHashCode() == instanceId).FirstOrDefault();
            if (view == null)
            {
                return;
            }

            host.PopupContainer.AppServices(view, true);
        }

        /// <summary>
        /// Shows the text on a new ZoneSelectorView overlay.
        /// </summary>
        public void ShowMessage(string text)
        {
            var selector = new ZoneSelectorView();
            selector.LabelText = text;
            SetContext(selector);
        }

        /// <summary>
        /// Each MissionRewardView helper uses its own PanelSide value: OptionB here, OptionA for
        /// banners, OptionC for toasts and OptionD for prizes; the image overloads take a URL or an
        /// ImageEnum.
        /// </summary>
        public void ShowLevelUp(int level, LeveledUpDto leveledUp, string text)
        {
            var view = new MissionRewardView(PanelSide.OptionB, level, leveledUp, text);
            SetContext(view);
        }

        public void ShowBanner(string title, string body, string imageUrl, int seconds)
        {
            var view = new MissionRewardView(PanelSide.OptionA, title, body, imageUrl, seconds);
            SetContext(view);
        }

        public void ShowBanner(string title, string body, ImageEnum image, int seconds)
        {
            var view = new MissionRewardView(PanelSide.OptionA, title, body, image, seconds);
            SetContext(view);
        }

        public void ShowToast(string title, string body, string imageUrl, int seconds)
        {
            var view = new MissionRewardView(PanelSide.OptionC, title, body, imageUrl, seconds);
            SetContext(view);
        }

        public void ShowToast(string title, string body, ImageEnum image, int seconds)
        {
            var view = new MissionRewardView(PanelSide.OptionC, title, body, image, seconds);
            SetContext(view);
        }

        public void ShowPrize(PrizeDto prize)
        {
            var view = new MissionRewardView(PanelSide.OptionD, prize);
            SetContext(view);
        }

        /// <summary>
        /// Uses the constructor that takes only the reward, with no PanelSide value.
        /// </summary>
        public void ShowMissionReward(MissionRewardDto reward)
        {
            var view = new MissionRewardView(reward);
            SetContext(view);
        }

        /// <summary>
        /// Each page value maps to one destination. Most web pages go through OpenWebPage as a
        /// prefix, the codename and a separator followed by a URL-encoded target; Help, TermsOfUse
        /// and PrivacyPolicy open directly. Home unwinds the whole stack instead. Any page not
        /// listed throws, and that error, like any other here, is reported instead of rethrown.
        /// ShowPage runs afterwards for every page, including failed ones.
        /// </summary>
        public void NavigateTo(
            NavPages page,
            int id = 0,
            string extra = null)
        {
            try
            {
                switch (page)
                {
                    case NavPages.Forums:
                        // A null codename becomes an empty string so the outer URL still forms.
                        // Forums uses the fallback host outside and the current host inside the
                        // encoded target.
                        OpenWebPage(ApiClientBase.FallbackHost + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(16468)));
                        break;
                    case NavPages.Home:
                        RunVerboseTask();
                        break;
                    case NavPages.Help:
                        NavigateToUrl(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17243));
                        break;
                    case NavPages.TermsOfUse:
                        NavigateToUrl(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17260));
                        break;
                    case NavPages.PrivacyPolicy:
                        NavigateToUrl(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17266));
                        break;
                    case NavPages.SwitchFactions:
                        OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17312)));
                        break;
                    case NavPages.WebProfilePic:
                        OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17334)));
                        break;
                    case NavPages.WebLaunchVerification:
                        OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17370)));
                        break;
                    // When the stored password still equals the temporary one, it is appended to
                    // the target path so the web page can use it. Otherwise a different path is
                    // used. "Reset password" on the login page opens the same web password page.
                    case NavPages.PasswordReset:
                    case NavPages.WebChangePassword:
                        var pw = RegistrationViewModel.TempPassword;
                        if (AppContext.Services.Profile.Settings.Password == pw)
                        {
                            OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17367) + pw));
                        }
                        else
                        {
                            OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17407)));
                        }

                        break;
                    case NavPages.WebSyncLoc:
                        // The extra text is appended with its separator only when it is not null.
                        var loc = StringTable.GetString(16388);
                        if (extra != null)
                        {
                            loc = loc + StringTable.GetString(16415) + extra;
                        }

                        OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + loc));
                        break;
                    case NavPages.WebPortal:
                        OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(16407)));
                        break;
                    case NavPages.WebDepot:
                        OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(16417)));
                        break;
                    case NavPages.WebChatSettings:
                        // The three chat destinations use the fallback host for both the outer URL
                        // and the encoded target.
                        OpenWebPage(ApiClientBase.FallbackHost + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.FallbackHost + StringTable.GetString(16444)));
                        break;
                    case NavPages.WebChat:
                        OpenWebPage(ApiClientBase.FallbackHost + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.FallbackHost + StringTable.GetString(16463)));
                        break;
                    case NavPages.WebChatDepot:
                        OpenWebPage(ApiClientBase.FallbackHost + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.FallbackHost + StringTable.GetString(16475)));
                        break;
                    case NavPages.Memorial:
                        // extra is appended even when null; string concatenation turns null into
                        // nothing, so the bare path is used.
                        OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(17305) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(17300) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + StringTable.GetString(16493) + extra));
                        break;
                    default:
                        throw new InvalidOperationException(
                            StringTable.GetString(16508) + NavPageConverter.GetPageName(page));
                }
            }
            catch (Exception e)
            {
                AppContext.Services.Errors.ReportError(StringTable.GetString(16541), e);
            }

            ShowPage(page);
        }

        /// <summary>
        /// A faction string is chosen from the HUD faction id, with separate strings for ids 2 and
        /// 3 and a default for all others; only Capture and Leader paths include it. Each supported
        /// type builds a path from the player id, the codename and value; other types return
        /// without opening anything. The path is then URL-encoded into a sign-on link as in
        /// NavigateTo.
        /// </summary>
        public void SendSocialMessage(SocialMessageTypeEnum messageType, int value)
        {
            var faction = StringTable.GetString(16559);
            if (AppContext.GameState.Hud.FactionId == 2)
            {
                faction = StringTable.GetString(16548);
            }
            else if (AppContext.GameState.Hud.FactionId == 3)
            {
                faction = StringTable.GetString(16570);
            }

            string path;
            switch (messageType)
            {
                case SocialMessageTypeEnum.Capture:
                    path = StringTable.GetString(16565) + faction + StringTable.GetString(16589) + value.ToString() + StringTable.GetString(16605) + AppContext.GameState.Hud.PlayerId.ToString();
                    break;
                case SocialMessageTypeEnum.Leader:
                    path = StringTable.GetString(16565) + faction + StringTable.GetString(16598) + value.ToString() + StringTable.GetString(16605) + AppContext.GameState.Hud.PlayerId.ToString();
                    break;
                case SocialMessageTypeEnum.Medal:
                    path = StringTable.GetString(16615) + AppContext.GameState.Hud.PlayerId.ToString() + StringTable.GetString(16652) + value.ToString();
                    break;
                case SocialMessageTypeEnum.Rank:
                    path = StringTable.GetString(16646) + AppContext.GameState.Hud.PlayerId.ToString() + StringTable.GetString(16684) + value.ToString();
                    break;
                case SocialMessageTypeEnum.Mission:
                    path = StringTable.GetString(16679) + AppContext.GameState.Hud.PlayerId.ToString() + StringTable.GetString(16718) + value.ToString();
                    break;
                case SocialMessageTypeEnum.Recruit:
                    // The codename is not null-coalesced here; a null codename concatenates as an
                    // empty string.
                    path = StringTable.GetString(16730) + AppContext.GameState.Hud.Codename + StringTable.GetString(16746) + value.ToString();
                    break;
                default:
                    return;
            }

            OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(16741) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(16752) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + path));
        }

        /// <summary>
        /// Only Recruit and Profile are handled; every other type returns without opening a page.
        /// </summary>
        public void SendSocialMessage(SocialMessageTypeEnum messageType)
        {
            string path;
            if (messageType == SocialMessageTypeEnum.Recruit)
            {
                path = StringTable.GetString(16780) + AppContext.GameState.Hud.Codename;
            }
            else if (messageType == SocialMessageTypeEnum.Profile)
            {
                path = StringTable.GetString(16796) + AppContext.GameState.Hud.PlayerId.ToString();
            }
            else
            {
                return;
            }

            OpenWebPage(ApiClientBase.CurrentHostNormalized + StringTable.GetString(16805) + (AppContext.GameState.Hud.Codename ?? string.Empty) + StringTable.GetString(16816) + WebUtility.UrlEncode(ApiClientBase.CurrentHostNormalized + path));
        }

        /// <summary>
        /// Prevents the same page from being stacked twice in a row. When the top entry already
        /// names the page, its Host and Anchor are replaced and false is returned; otherwise a new
        /// entry is appended and true is returned. For [A, B], pushing B updates B in place, while
        /// pushing A gives [A, B, A]. The empty and single-entry branches apply the same rule.
        /// </summary>
        private bool PushModalGroupItem(
            NavPages page,
            bool isModal,
            VisualElement anchor,
            Action<int> onDismiss)
        {
            if (_PageModalGroup.Count == 0)
            {
                _PageModalGroup.Add(new NavigationContext(page, isModal, anchor, onDismiss));
                return true;
            }

            if (_PageModalGroup.Count == 1)
            {
                if (_PageModalGroup[0].Navigation == page)
                {
                    _PageModalGroup[0].Host = onDismiss;
                    _PageModalGroup[0].Anchor = anchor;
                    return false;
                }

                _PageModalGroup.Add(new NavigationContext(page, isModal, anchor, onDismiss));
                return true;
            }

            var last = _PageModalGroup.Last();
            if (last.Navigation != page)
            {
                _PageModalGroup.Add(new NavigationContext(page, isModal, anchor, onDismiss));
                return true;
            }

            last.Host = onDismiss;
            last.Anchor = anchor;
            return false;
        }

        /// <summary>
        /// new Uri throws for a string that is not an absolute URI; inside NavigateTo such errors
        /// are caught and reported.
        /// </summary>
        public void NavigateToUrl(string url)
        {
            Device.OpenUri(new Uri(url));
        }

        /// <summary>
        /// Does not open the URL itself; the profile client performs single sign-on and
        /// OnSingleSignOnResponse opens the final address.
        /// </summary>
        public void OpenWebPage(string url)
        {
            AppContext.Api.ProfileClient.SignInWithSso(url, new ResultCallback<SingleSignOnResponse>(OnSingleSignOnResponse));
        }

        /// <summary>
        /// Uses the page name of PreviousPage twice, once as is and once lower-cased; a null name
        /// becomes an empty string. Since ShowPage writes PreviousPage, this is the last page that
        /// ShowPage received.
        /// </summary>
        public void GoBack()
        {
            var pageName = GetPageName(PreviousPage) ?? string.Empty;
            NavigateToUrl(_PlatformBaseUrl + StringTable.GetString(16844) + pageName + StringTable.GetString(16861) + pageName.ToLower());
        }

        /// <summary>
        /// The keepOpen flag is stored before the background load because OnZoneLoaded reads it
        /// later; a second call before the first response arrives overwrites it.
        /// </summary>
        public void ShowProgress(int zoneId, bool keepOpen = true)
        {
            _KeepZoneOpen = keepOpen;
            SafeTaskRunner.FireAndForget(() => LoadZoneAsync(zoneId), StringTable.GetString(16863), LogSeverityEnum.Warning);
        }

        /// <summary>
        /// A status message is shown during the fetch. The fetch reports through a callback, so the
        /// back-stack unwind here starts without waiting for the zone.
        /// </summary>
        private async Task LoadZoneAsync(int zoneId)
        {
            AppContext.GameState.MapOverlay.MapStatusMessage = SettingsStore.Instance.Setting54Value.ToUpper();
            AppContext.Api.SessionClient.FetchZone(zoneId, new ResultCallback<Zone>(OnZoneLoaded));
            await ProcessBackStackAsync();
        }

        /// <summary>
        /// The status message is cleared on success and on failure. On failure only the first
        /// response status message is shown, and nothing is shown when there are none.
        /// </summary>
        private void OnZoneLoaded(Zone zone)
        {
            AppContext.GameState.MapOverlay.MapStatusMessage = string.Empty;
            if (zone.Success)
            {
                ShowZone(zone, _KeepZoneOpen);
                return;
            }

            if (zone.ResponseStatuses != null && zone.ResponseStatuses.Count > 0)
            {
                AppContext.GameState.Overlay.ShowError(zone.ResponseStatuses.FirstOrDefault().Message, null);
            }
        }

        /// <summary>
        /// Unwinds the back stack again, then moves the map to the zone's coordinates, converted to
        /// double, and stamps a jump time. When keepOpen is set, the zone selection is applied
        /// through a scheduled action rather than at once.
        /// </summary>
        private void ShowZone(Zone zone, bool keepOpen = true)
        {
            SafeTaskRunner.FireAndForget(async () =>
            {
                await ProcessBackStackAsync();
                AppContext.Services.MapPins.SetPendingViewport((double)zone.Latitude, (double)zone.Longitude, false);
                AppContext.GameState.MapOverlay.TriggerJumpToZoneUtc = DateTime.UtcNow;
                if (keepOpen)
                {
                    AppContext.Services.PropertyNotifier.ScheduleAction(
                        0,
                        200,
                        () => AppContext.GameState.MapOverlay.ApplyZoneSelection(zone),
                        StringTable.GetString(18109),
                        false);
                }
            }, StringTable.GetString(16855), LogSeverityEnum.Error);
        }

        /// <summary>
        /// Unwinds the back stack in the background and then asks the map session to process a
        /// currency purchase, passing force through.
        /// </summary>
        public void ReloadScreen(bool force = false)
        {
            SafeTaskRunner.FireAndForget(async () =>
            {
                await ProcessBackStackAsync();
                CurrentSession.ProcessCurrencyPurchase(force);
            }, StringTable.GetString(16879), LogSeverityEnum.Warning);
        }

        /// <summary>
        /// Unwinds the back stack in the background and then opens the map session's right menu.
        /// </summary>
        public void ReturnHome()
        {
            SafeTaskRunner.FireAndForget(ReturnHomeAsync, StringTable.GetString(16871), LogSeverityEnum.Warning);
        }

        /// <summary>
        /// Does nothing with an empty stack; otherwise it runs a full background unwind.
        /// </summary>
        public void ShowInterstitial()
        {
            if (IsStackEmpty)
            {
                return;
            }

            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            RunVerboseTask();
        }

        /// <summary>
        /// Removes every entry for the listed login, registration, welcome and faction pages,
        /// wherever they sit in the stack. ToList takes a copy first so removing entries does not
        /// change the sequence being enumerated. The launch flags, the active page and the removed
        /// views are left untouched.
        /// </summary>
        public void ClearHistory()
        {
            try
            {
                var list = _PageModalGroup.Where(m =>
                    m.Navigation == NavPages.Login ||
                    m.Navigation == NavPages.JoinFaction ||
                    m.Navigation == NavPages.WelcomeFour ||
                    m.Navigation == NavPages.SelectFaction ||
                    m.Navigation == NavPages.RegistrationTwo ||
                    m.Navigation == NavPages.WelcomeOne ||
                    m.Navigation == NavPages.WelcomeThree ||
                    m.Navigation == NavPages.RegistrationOne ||
                    m.Navigation == NavPages.WelcomeTwo).ToList();
                foreach (var pop in list)
                {
                    _PageModalGroup.Remove(pop);
                }
            }
            catch (Exception e)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(16888) + e.Message);
            }
        }

        /// <summary>
        /// Uses two upper-cased settings texts as the confirm and header texts, with no title and
        /// no hint.
        /// </summary>
        public void ShowConfirm(string message, Action onConfirmed, Action onHidden)
        {
            ShowConfirm(
                message,
                SettingsStore.Instance.ConfigValue602.ToUpper(),
                SettingsStore.Instance.ConfigValue43.ToUpper(),
                null,
                false,
                onConfirmed,
                onHidden);
        }

        /// <summary>
        /// Because the overlay is shared, calling this while a previous confirm is still showing
        /// replaces its callbacks. OnDismissed is cleared and IsActive set, unlike ShowDialog; the
        /// message is assigned after Show.
        /// </summary>
        public void ShowConfirm(
            string message,
            string confirmText,
            string headerText,
            string title,
            bool showHint,
            Action onConfirmed,
            Action onHidden)
        {
            if (_ConfirmOverlay == null)
            {
                _ConfirmOverlay = new TutorialOverlay();
            }

            _ConfirmOverlay.Title = title;
            _ConfirmOverlay.Icon = ImageEnum.None;
            _ConfirmOverlay.HeaderText = headerText;
            _ConfirmOverlay.ConfirmText = confirmText;
            _ConfirmOverlay.ShowHintFlag = showHint;
            _ConfirmOverlay.OnHidden = onHidden;
            _ConfirmOverlay.OnConfirmed = onConfirmed;
            _ConfirmOverlay.OnDismissed = null;
            _ConfirmOverlay.IsActive = true;
            SetContext(_ConfirmOverlay);
            _ConfirmOverlay.Show();
            _ConfirmOverlay.Message = message;
        }

        /// <summary>
        /// Sets no header or confirm text, so those keep whatever the last ShowConfirm set. Only
        /// OnDismissed is kept as a callback, and IsActive is false.
        /// </summary>
        public void ShowDialog(string message, ImageEnum image, bool showHint, Action onDismissed)
        {
            if (_ConfirmOverlay == null)
            {
                _ConfirmOverlay = new TutorialOverlay();
            }

            _ConfirmOverlay.Title = string.Empty;
            _ConfirmOverlay.Icon = image;
            _ConfirmOverlay.ShowHintFlag = showHint;
            _ConfirmOverlay.OnHidden = null;
            _ConfirmOverlay.OnConfirmed = null;
            _ConfirmOverlay.OnDismissed = onDismissed;
            _ConfirmOverlay.IsActive = false;
            SetContext(_ConfirmOverlay);
            _ConfirmOverlay.Show();
            _ConfirmOverlay.Message = message;
        }

        /// <summary>
        /// Runs one back step only when waitFirst is true or no callback was given, then invokes
        /// the callback if there is one. With waitFirst false and a callback, only the callback
        /// runs.
        /// </summary>
        public async Task ShowAndWaitAsync(bool waitFirst, Action callback)
        {
            if (waitFirst || callback == null)
            {
                await CheckLaunchAsync();
            }

            callback?.Invoke();
        }

        /// <summary>
        /// Fills the chat recipient fields in game state. A non-empty message is cut at the first
        /// occurrence of a marker string and then prefixed, so a marker found at index 5 keeps the
        /// first five characters; a null or empty message leaves an empty prefill.
        /// </summary>
        public void ShowNotification(int playerId, string codename, string imageUrl, string message = null)
        {
            AppContext.GameState.CommCenter.ToPlayerId = playerId;
            AppContext.GameState.CommCenter.ToCodename = codename;
            AppContext.GameState.CommCenter.ToImageUrl = imageUrl;
            if (string.IsNullOrEmpty(message))
            {
                AppContext.GameState.CommCenter.PrefilledMessage = string.Empty;
            }
            else
            {
                var index = message.IndexOf(StringTable.GetString(17932));
                if (index > -1)
                {
                    message = message.Substring(0, index);
                }

                AppContext.GameState.CommCenter.PrefilledMessage = StringTable.GetString(17920) + message;
            }

            if (_ChatViewModel == null)
            {
                _ChatViewModel = new ChatPage3();
            }

            // The shared chat page is shown before Initialize runs on it.
            SetContext(_ChatViewModel);
            _ChatViewModel.Initialize();
        }

        /// <summary>
        /// Clears all overlays first, then shows the shared settings view and initializes it.
        /// </summary>
        public void CloseAll()
        {
            CloseTopPopup();
            if (_SettingsView == null)
            {
                _SettingsView = new SettingsView();
            }

            SetContext(_SettingsView);
            _SettingsView.Initialize();
        }

        /// <summary>
        /// When the map session exists and is refreshing, the message is shown at once; otherwise
        /// the parameters are stored and replace any stored earlier.
        /// </summary>
        public void SetParameters(Dictionary<string, string> parameters)
        {
            var page = CurrentSession;
            var refreshing = page != null && page.IsRefreshing;
            if (refreshing)
            {
                ShowLaunchMessage(parameters);
                return;
            }

            _LaunchData = parameters;
        }

        /// <summary>
        /// Reads title, body and action values by looked-up keys; without a title and a body
        /// nothing is shown. One action value shows nothing, the others choose a dialog whose
        /// button opens the com center, a weapon panel, a URL, a com center link or the Atlantis
        /// page. Any other action, including none, gives a dialog whose button takes one back step.
        /// </summary>
        private void ShowLaunchMessage(IDictionary<string, string> data)
        {
            string title = null;
            string body = null;
            string action = null;
            if (data != null && data.ContainsKey(StringTable.GetString(17945)))
            {
                title = data[StringTable.GetString(17945)];
            }

            if (data != null && data.ContainsKey(StringTable.GetString(17951)))
            {
                body = data[StringTable.GetString(17951)];
            }

            if (data != null && data.ContainsKey(StringTable.GetString(17938)))
            {
                action = data[StringTable.GetString(17938)];
            }

            if (string.IsNullOrEmpty(body) && string.IsNullOrEmpty(title))
            {
                return;
            }

            Layout dialog = null;
            if (action == StringTable.GetString(17965))
            {
                return;
            }

            if (action == StringTable.GetString(17955))
            {
                dialog = new MessageDialog(title, body, SettingsStore.Instance.SettingEightText, OpenComCenter);
            }
            else if (action == StringTable.GetString(17958))
            {
                // These values are read with the indexer, so a missing key throws
                // KeyNotFoundException.
                var weaponTitle = data[StringTable.GetString(17992)];
                var weaponCodename = data[StringTable.GetString(18010)];
                var weaponCount = 0;
                var weaponMode = 0;
                // A mode that does not parse stays 0, while a count that does not parse leaves the
                // dialog null, so nothing is shown.
                int.TryParse(data[StringTable.GetString(17982)], out weaponMode);
                if (int.TryParse(data[StringTable.GetString(17987)], out weaponCount))
                {
                    dialog = new MessageDialog(title, body, SettingsStore.Instance.SettingEightText, () =>
                        SafeTaskRunner.FireAndForget(async () =>
                        {
                            await ProcessBackStackAsync();
                            SetContext(new WeaponPanel(weaponCount, weaponTitle, weaponCodename, weaponMode));
                        }, StringTable.GetString(18071), LogSeverityEnum.Error));
                }
            }
            else if (action == StringTable.GetString(18005))
            {
                var url = data[StringTable.GetString(18026)];
                dialog = new MessageDialog(title, body, SettingsStore.Instance.SettingEightText, () => NavigateToUrl(url));
            }
            else if (action == StringTable.GetString(18017))
            {
                var url = data[StringTable.GetString(18026)];
                dialog = new MessageDialog(title, body, SettingsStore.Instance.SettingEightText, () =>
                    SafeTaskRunner.FireAndForget(async () =>
                    {
                        await ProcessBackStackAsync();
                        CurrentSession.ShowComCenter(false, url);
                    }, StringTable.GetString(18082), LogSeverityEnum.Error));
            }
            else if (action == StringTable.GetString(18020))
            {
                dialog = new MessageDialog(title, body, SettingsStore.Instance.SettingEightText, OpenAtlantis);
            }
            else
            {
                dialog = new MessageDialog(title, body, SettingsStore.Instance.Setting14Text, ContinueLaunch);
            }

            // SetContext ignores a null dialog, which covers the unparsed weapon count case.
            SetContext(dialog);
        }

        /// <summary>
        /// The field is cleared before calling SetParameters, so if the map session is still not
        /// refreshing the same data is stored again rather than lost.
        /// </summary>
        public void ClearParameters()
        {
            if (_LaunchData != null)
            {
                var data = _LaunchData;
                _LaunchData = null;
                SetParameters(data);
            }
        }

        private async Task RunBackStackAsync()
        {
            await ProcessBackStackAsync();
        }

        private async Task PopPageInBackgroundAsync()
        {
            await CheckLaunchAsync();
        }

        /// <summary>
        /// Appends the URL-encoded token to the returned URL; a null token is replaced by a fixed
        /// string before encoding.
        /// </summary>
        private void OnSingleSignOnResponse(SingleSignOnResponse response)
        {
            NavigateToUrl(response.Url + StringTable.GetString(18047) + WebUtility.UrlEncode(response.Token ?? StringTable.GetString(18037)));
        }

        private async Task ReturnHomeAsync()
        {
            await ProcessBackStackAsync();
            CurrentSession.OpenRightMenu();
        }

        /// <summary>
        /// Runs in the background: unwinds the back stack, then opens the com center on the map
        /// session.
        /// </summary>
        private void OpenComCenter()
        {
            SafeTaskRunner.FireAndForget(OpenComCenterAsync, StringTable.GetString(18039), LogSeverityEnum.Error);
        }

        private async Task OpenComCenterAsync()
        {
            await ProcessBackStackAsync();
            CurrentSession.ShowComCenter(true, null);
        }

        /// <summary>
        /// Runs in the background: unwinds the back stack, then shows the Atlantis page on the map
        /// session.
        /// </summary>
        private void OpenAtlantis()
        {
            SafeTaskRunner.FireAndForget(OpenAtlantisAsync, StringTable.GetString(18062), LogSeverityEnum.Error);
        }

        private async Task OpenAtlantisAsync()
        {
            await ProcessBackStackAsync();
            CurrentSession.ShowAtlantisPage();
        }

        /// <summary>
        /// Takes a single back step in the background rather than a full unwind.
        /// </summary>
        private void ContinueLaunch()
        {
            SafeTaskRunner.FireAndForget(ContinueLaunchAsync, StringTable.GetString(18073), LogSeverityEnum.Error);
        }

        private async Task ContinueLaunchAsync()
        {
            await CheckLaunchAsync();
        }
    }
}
