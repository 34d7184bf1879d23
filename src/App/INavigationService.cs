/*
 * Contract for screen flow: navigating to pages or URLs, showing overlays such as banners, toasts,
 * prizes, rewards, dialogs and confirms, and managing back history and page parameters. Banner and
 * toast each have a pair of overloads, one taking an image name string and one an ImageEnum.
 * Results come back through delegates: NavigateWithResult passes an int to resultAction, and each
 * confirm takes separate actions for the confirmed and canceled outcomes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;

namespace App
{
    public interface INavigationService
    {
        void NavigateToUrl(string url);
        /// <summary>
        /// pageId defaults to 0 and currentPage to null, so a call may pass the requested page
        /// alone.
        /// </summary>
        void NavigateTo(NavPages requestedPageNumber, int pageId = 0, string currentPage = null);
        void NavigateWithResult(NavPages page, object parameter, Action<int> resultAction);
        void OpenPanel(int panelId);
        void SetContext(object context);
        void SelectTab(int tabNumber);
        void SetPage(int pageNumber);
        void ShowMessage(string message);
        void ShowLevelUp(int skip, LeveledUpDto formationLeveledUp, string action);
        void ShowPrize(PrizeDto prize);
        void ShowBanner(string title, string message, string imageName, int goalResult);
        void ShowBanner(string title, string message, ImageEnum imageId, int goalResult);
        void ShowToast(string title, string message, string imageName, int goalResult);
        void ShowToast(string title, string message, ImageEnum imageId, int goalResult);
        void ShowMissionReward(MissionRewardDto missionReward);
        void HideAll();
        void Dismiss();
        /// <summary>
        /// visible defaults to true, so a call passing only the percentage shows progress.
        /// </summary>
        void ShowProgress(int percentage, bool visible = true);
        void ShowInterstitial();
        void GoBack();
        void ClearHistory();
        void ShowConfirm(string message, Action comfirmed, Action canceled);
        void ShowDialog(string title, ImageEnum imageId, bool playSound, Action callBack);
        void ShowConfirm(string title, string message, string yesButtonText, string noButtonText, bool playSound, Action comfirmed, Action canceled);
        /// <summary>
        /// Returns a Task, so callers can await the overlay flow; deleteAllPopups is passed
        /// alongside the action to run.
        /// </summary>
        Task ShowAndWaitAsync(bool deleteAllPopups, Action action);
        /// <summary>
        /// locationMissionMessage is optional and defaults to null.
        /// </summary>
        void ShowNotification(int selectedTabNumber, string baseMessage, string missionMessage, string locationMissionMessage = null);
        void CloseAll();
        void ReloadScreen(bool force = false);
        void ReturnHome();
        void SendSocialMessage(SocialMessageTypeEnum communicationType, int player);
        /// <summary>
        /// This overload takes no player id, unlike the one above.
        /// </summary>
        void SendSocialMessage(SocialMessageTypeEnum communicationType);
        void SetParameters(Dictionary<string, string> conditions);
        void ClearParameters();
        /// <summary>
        /// The page shown on top of the navigation stack.
        /// </summary>
        NavPages ActivePage { get; }
        bool IsStackEmpty { get; }
        void ShowPage(NavPages page);
        /// <summary>
        /// One back step, run in the background.
        /// </summary>
        void ScheduleLaunchCheck();
        /// <summary>
        /// One back step; true when the back press was consumed.
        /// </summary>
        Task<bool> CheckLaunchAsync();
        /// <summary>
        /// One back step, waiting at most waitSec seconds for it.
        /// </summary>
        bool TryAwaitLaunch(int waitSec);
        void ResumeNavigation();
        /// <summary>
        /// Clears every active overlay on the top host.
        /// </summary>
        void CloseTopPopup();
    }
}
