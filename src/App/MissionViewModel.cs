/*
 * Tracks three mission slots (daily, primary and secondary) and their countdowns, and fills them
 * from server replies. Each public request method sends a call to AppContext.Api.ReceiptClient
 * with OnMissionResponse as the callback, so every reply lands in the same handler. The handler
 * copies the reply's summary into properties set through SetProperty. It also mirrors each slot's
 * action onto AppContext.GameState.MapOverlay and then clears RefreshingMissions. The availability
 * flags and countdown texts are computed on each read from those stored values.
 */
using Zennorio.Client.Models.Svc;
using System;

namespace App
{
	public class MissionViewModel : DateParser
    {
        /// <summary>
        /// Backing fields for the properties below. Until the first successful reply they keep
        /// their defaults: null records, zero minutes, false and DateTime.MinValue.
        /// </summary>
        bool refreshingMissions;
        DateTime lastMissionResponseUtc;
        MissionRecord dailyMission;
        MissionRecord primaryMission;
        MissionRecord secondaryMission;
        int dailyMinutesUntilNextMission;
        int primaryMinutesUntilNextMission;
        int secondaryMinutesUntilNextMission;
        public MissionViewModel()
        {
        }
        public bool RefreshingMissions { get => refreshingMissions; set => SetProperty(ref refreshingMissions, value, "RefreshingMissions"); }
        /// <summary>
        /// The flag is raised before the call is sent. OnMissionResponse lowers it on both the
        /// success and the failure paths.
        /// </summary>
        public void RequestMissions()
        {
            RefreshingMissions = true; AppContext.Api.ReceiptClient.GetMissions(OnMissionResponse);
        }
        public DateTime LastMissionResponseUtc { get => lastMissionResponseUtc; set => SetProperty(ref lastMissionResponseUtc, value, "LastMissionResponseUtc"); }
        /// <summary>
        /// This is the shared callback for every ReceiptClient call in this class. On success with
        /// a non-null MissionSummary, all six slot properties are overwritten, even when a record
        /// is null. On failure the statuses are shown through the overlay and the slot properties
        /// keep their earlier values.
        /// </summary>
        void OnMissionResponse(MissionResponse response)
        {
            if (response.Success)
            {
                if (response.MissionSummary != null)
                {
                    DailyMission = response.MissionSummary.DailyMission; PrimaryMission = response.MissionSummary.PrimaryMission; SecondaryMission = response.MissionSummary.SecondaryMission; PrimaryMinutesUntilNextMissionAvailable = response.MissionSummary.PrimaryMinutesUntilNextMissionAvailable; SecondaryMinutesUntilNextMissionAvailable = response.MissionSummary.SecondaryMinutesUntilNextMissionAvailable; DailyMinutesUntilNextMissionAvailable = response.MissionSummary.DailyMinutesUntilNextMissionAvailable;
                    // The daily overlay is cleared to None only for Complete3Star, or when the
                    // record or its Parameters is null. The primary and secondary checks below
                    // also clear for Complete1Star and Complete2Star. The Complete flag is true
                    // only for CompletePendingDebrief.
                    if (response.MissionSummary.DailyMission != null && (response.MissionSummary.DailyMission.Parameters != null && response.MissionSummary.DailyMission.MissionState != Zennorio.Client.Enums.MissionStateEnum.Complete3Star))
                    { AppContext.GameState.MapOverlay.DailyMissionEnum = response.MissionSummary.DailyMission.Parameters.ActionEnum; AppContext.GameState.MapOverlay.DailyMissionComplete = response.MissionSummary.DailyMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.CompletePendingDebrief; }
                    else { AppContext.GameState.MapOverlay.DailyMissionEnum = Zennorio.Client.Enums.MissionActionEnum.None; }
                    if (response.MissionSummary.PrimaryMission != null && (response.MissionSummary.PrimaryMission.Parameters != null && response.MissionSummary.PrimaryMission.MissionState != Zennorio.Client.Enums.MissionStateEnum.Complete3Star && response.MissionSummary.PrimaryMission.MissionState != Zennorio.Client.Enums.MissionStateEnum.Complete2Star && response.MissionSummary.PrimaryMission.MissionState != Zennorio.Client.Enums.MissionStateEnum.Complete1Star))
                    { AppContext.GameState.MapOverlay.PrimaryMissionEnum = response.MissionSummary.PrimaryMission.Parameters.ActionEnum; AppContext.GameState.MapOverlay.PrimaryMissionComplete = response.MissionSummary.PrimaryMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.CompletePendingDebrief; }
                    else { AppContext.GameState.MapOverlay.PrimaryMissionEnum = Zennorio.Client.Enums.MissionActionEnum.None; }
                    if (response.MissionSummary.SecondaryMission != null && (response.MissionSummary.SecondaryMission.Parameters != null && response.MissionSummary.SecondaryMission.MissionState != Zennorio.Client.Enums.MissionStateEnum.Complete3Star && response.MissionSummary.SecondaryMission.MissionState != Zennorio.Client.Enums.MissionStateEnum.Complete2Star && response.MissionSummary.SecondaryMission.MissionState != Zennorio.Client.Enums.MissionStateEnum.Complete1Star))
                    {
                        AppContext.GameState.MapOverlay.SecondaryMissionEnum = response.MissionSummary.SecondaryMission.Parameters.ActionEnum; AppContext.GameState.MapOverlay.SecondaryMissionComplete = response.MissionSummary.SecondaryMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.CompletePendingDebrief;
                    }
                    else { AppContext.GameState.MapOverlay.SecondaryMissionEnum = Zennorio.Client.Enums.MissionActionEnum.None; }
                }
            }
            else { AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses); }
            // This runs after every reply, including a success with a null summary.
            // LastMissionResponseUtc therefore records the last reply of any outcome.
            RefreshingMissions = false; LastMissionResponseUtc = DateTime.UtcNow;
        }
        /// <summary>
        /// Each of these four methods forwards missionId to a different ReceiptClient call, but all
        /// of them route the reply through OnMissionResponse. Unlike RequestMissions, they do not
        /// set RefreshingMissions.
        /// </summary>
        public void StartMission(int missionId)
        {
            AppContext.Api.ReceiptClient.GetMissionById(missionId, OnMissionResponse);
        }
        public void CollectMission(int missionId)
        {
            AppContext.Api.ReceiptClient.StartMission(missionId, OnMissionResponse);
        }
        public void SkipMission(int missionId)
        {
            AppContext.Api.ReceiptClient.GetMissionDetails(missionId, OnMissionResponse);
        }
        public void CancelMission(int missionId)
        {
            AppContext.Api.ReceiptClient.CompleteMission(missionId, OnMissionResponse);
        }

        public MissionRecord DailyMission { get => dailyMission; set => SetProperty(ref dailyMission, value, "DailyMission"); }
        public MissionRecord PrimaryMission { get => primaryMission; set => SetProperty(ref primaryMission, value, "PrimaryMission"); }
        public MissionRecord SecondaryMission { get => secondaryMission; set => SetProperty(ref secondaryMission, value, "SecondaryMission"); }
        public int DailyMinutesUntilNextMissionAvailable { get => dailyMinutesUntilNextMission; set => SetProperty(ref dailyMinutesUntilNextMission, value, "DailyMinutesUntilNextMissionAvailable"); }
        public int PrimaryMinutesUntilNextMissionAvailable { get => primaryMinutesUntilNextMission; set => SetProperty(ref primaryMinutesUntilNextMission, value, "PrimaryMinutesUntilNextMissionAvailable"); }
        public int SecondaryMinutesUntilNextMissionAvailable { get => secondaryMinutesUntilNextMission; set => SetProperty(ref secondaryMinutesUntilNextMission, value, "SecondaryMinutesUntilNextMissionAvailable"); }
        /// <summary>
        /// Returns false only when a daily record exists and is Active or CompletePendingDebrief. A
        /// null record or any other state gives true, and the minutes countdown is not consulted.
        /// </summary>
        public bool DailyMissionNotAvailable { get { if (DailyMission != null) { if (DailyMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.Active || DailyMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.CompletePendingDebrief) { return false; } else { return true; } } else { return true; } } }
        /// <summary>
        /// The end time is built as UtcNow plus the minutes and then measured against a second
        /// UtcNow, so the span passed to FormatDuration is about the stored minutes. For example,
        /// 90 gives roughly 1h30m. When the minutes are zero or negative,
        /// SettingsStore.Instance.Text107 is returned instead.
        /// </summary>
        public string DailyTimeUntilNextMissionText { get { if (DailyMinutesUntilNextMissionAvailable > 0) { DateTime Local = DateTime.UtcNow; DateTime when = Local.AddMinutes(DailyMinutesUntilNextMissionAvailable); return DateDisplay.FormatDuration(when - DateTime.UtcNow) + "until this mission becomes available."; } else { return SettingsStore.Instance.Text107; } } }
        /// <summary>
        /// A zero or negative countdown always gives false. With a positive countdown, the result
        /// is false only for an Active or CompletePendingDebrief record. For example, 30 minutes
        /// with a null record gives true, and 30 minutes with an Active record gives false.
        /// </summary>
        public bool PrimaryMissionNotAvailable { get { if (PrimaryMinutesUntilNextMissionAvailable > 0) { if (PrimaryMission != null) { if (PrimaryMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.Active || PrimaryMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.CompletePendingDebrief) { return false; } else { return true; } } else { return true; } } else { return false; } } }
        /// <summary>
        /// Unlike the daily text, this has no check for zero or negative minutes. With 0 minutes,
        /// FormatDuration receives a span of about zero.
        /// </summary>
        public string PrimaryTimeUntilNextMissionText { get { DateTime Local = DateTime.UtcNow; DateTime when = Local.AddMinutes(PrimaryMinutesUntilNextMissionAvailable); return DateDisplay.FormatDuration(when - DateTime.UtcNow) + "until next mission available."; } }
        /// <summary>
        /// This follows the same rule as PrimaryMissionNotAvailable, using the secondary countdown
        /// and record.
        /// </summary>
        public bool SecondaryMissionNotAvailable { get { if (SecondaryMinutesUntilNextMissionAvailable > 0) { if (SecondaryMission != null) { if (SecondaryMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.Active || SecondaryMission.MissionState == Zennorio.Client.Enums.MissionStateEnum.CompletePendingDebrief) { return false; } else { return true; } } else { return true; } } else { return false; } } }
        /// <summary>
        /// The span is built the same way as in the primary text and has no guard for a countdown
        /// of zero or less.
        /// </summary>
        public string SecondaryTimeUntilNextMissionText { get { DateTime Local = DateTime.UtcNow; DateTime when = Local.AddMinutes(SecondaryMinutesUntilNextMissionAvailable); return DateDisplay.FormatDuration(when - DateTime.UtcNow) + "until next mission available."; } }
    }
}
