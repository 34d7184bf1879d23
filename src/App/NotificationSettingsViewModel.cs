/*
 * Keeps six per-type notification toggles in step with a server-side list of disabled notification
 * type ids. LoadNotifications reads whether notifications are enabled and supported, and only then
 * asks the server for the disabled ids. ProcessGetNotificationsDisabled turns that list into the
 * toggles: a toggle is true when its id is absent. SaveNotifications does the reverse, collecting
 * the ids of every toggle that is off and passing them to SyncSettings. ProcessSave then
 * re-enables saving. Status and ErrorStatus show progress or a problem, and each step clears the
 * one it does not use.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Zennorio.Client.Enums;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models;
using Zennorio.Client.Models.Svc;

namespace App
{
	public class NotificationSettingsViewModel : DateParser
	{
		#region Attributes

		private string error_status;
		public string ErrorStatus { get { return error_status; } set { SetProperty(ref this.error_status, value); } }

		private string status;
		public string Status { get { return status; } set { SetProperty(ref this.status, value); } }

		private bool notifications_enabled;
		public bool NotificationsEnabled
		{
			get { return notifications_enabled; }
			set
			{
				// NotificationsDisabled is computed from this field, so its change is announced
				// only when SetProperty reports that the value really changed.
				if (SetProperty(ref this.notifications_enabled, value))
				{
					RaisePropertyChanged(() => NotificationsDisabled);
				}
			}
		}
		public bool NotificationsDisabled { get { return !NotificationsEnabled; } }

		/// <summary>
		/// Cleared while a save is in flight and set again in ProcessSave, so a second save cannot
		/// start before the first answers. Also cleared while the disabled list failed to load, so
		/// a save cannot overwrite the server's list with toggles that were never loaded.
		/// </summary>
		private bool enable_save = true;
		public bool EnableSave { get { return enable_save; } set { SetProperty(ref this.enable_save, value); } }

		/// <summary>
		/// Each Notice flag starts true and means the matching type is not in the disabled list, so
		/// every type counts as enabled until a successful load says otherwise.
		/// </summary>
		private bool notice_forums = true;
		public bool NoticeForums { get { return notice_forums; } set { SetProperty(ref this.notice_forums, value); } }

		private bool notice_chat = true;
		public bool NoticeChat { get { return notice_chat; } set { SetProperty(ref this.notice_chat, value); } }

		private bool notice_wire = true;
		public bool NoticeWire { get { return notice_wire; } set { SetProperty(ref this.notice_wire, value); } }

		private bool notice_protect = true;
		public bool NoticeProtect { get { return notice_protect; } set { SetProperty(ref this.notice_protect, value); } }

		private bool notice_scope = true;
		public bool NoticeScope { get { return notice_scope; } set { SetProperty(ref this.notice_scope, value); } }

		private bool notice_atlantis = true;
		public bool NoticeAtlantis { get { return notice_atlantis; } set { SetProperty(ref this.notice_atlantis, value); } }

		#endregion

		public void LoadNotifications()
		{
			// This is read before the branch, so the view reflects the current enabled state even
			// when no server fetch follows.
			NotificationsEnabled = AppContext.Services.Notifications.IsNotificationEnabled;

			if (NotificationsEnabled)
			{
				if (AppContext.Services.Notifications.IsSupported)
				{
					Status = SettingsStore.Instance.SettingTwentyTwoText;
					ErrorStatus = null;

					// The answer arrives in ProcessGetNotificationsDisabled, which clears the
					// loading text set just above.
					AppContext.Api.FortClient.GetDisabledNotifications(ProcessGetNotificationsDisabled);
				}
				else
				{
					// Unsupported: the error text is shown, no fetch is made, and the toggles keep
					// whatever values they already had.
					ErrorStatus = SettingsStore.Instance.SettingTwentyFiveText;
					Status = null;
				}
			}
			else
			{
				ErrorStatus = null;
				Status = null;
			}
		}

		private void ProcessGetNotificationsDisabled(NotificationDisabledListResponse response)
		{
			ErrorStatus = null;
			Status = null;

			// On failure the toggles are left untouched and saving is blocked, so the stale values
			// cannot be written back.
			if (!response.Success)
			{
				EnableSave = false;
				AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
				return;
			}

			EnableSave = true;

			// A null list is treated as empty, which turns all six toggles on.
			var notificationTypes = response.DisabledNotificationTypes ?? new List<int>();

			// For example, a list holding only the MentionedInChat id sets NoticeChat false and
			// the other five true. Ids that match none of the six types are ignored.
			NoticeAtlantis = !notificationTypes.Contains(NotificationTypeConverter.GetId(NotificationTypeEnum.AtlantisStart));
			NoticeChat = !notificationTypes.Contains(NotificationTypeConverter.GetId(NotificationTypeEnum.MentionedInChat));
			NoticeForums = !notificationTypes.Contains(NotificationTypeConverter.GetId(NotificationTypeEnum.MentionedInForums));
			NoticeProtect = !notificationTypes.Contains(NotificationTypeConverter.GetId(NotificationTypeEnum.SyncLockProtection));

			NoticeScope = !notificationTypes.Contains(NotificationTypeConverter.GetId(NotificationTypeEnum.ScopeNotices));
			NoticeWire = !notificationTypes.Contains(NotificationTypeConverter.GetId(NotificationTypeEnum.ReceivedWireMessage));
		}

		public void SaveNotifications()
		{
			Status = SettingsStore.Instance.SettingTwentySevenText;
			EnableSave = false;

			// For example, with only NoticeChat and NoticeWire off, the list holds those two ids
			// in that order. With every toggle on, an empty list is sent.
			var list = new List<int>();

			if (!NoticeAtlantis) list.Add(NotificationTypeConverter.GetId(NotificationTypeEnum.AtlantisStart));
			if (!NoticeChat) list.Add(NotificationTypeConverter.GetId(NotificationTypeEnum.MentionedInChat));
			if (!NoticeForums) list.Add(NotificationTypeConverter.GetId(NotificationTypeEnum.MentionedInForums));
			if (!NoticeProtect) list.Add(NotificationTypeConverter.GetId(NotificationTypeEnum.SyncLockProtection));

			if (!NoticeScope) list.Add(NotificationTypeConverter.GetId(NotificationTypeEnum.ScopeNotices));
			if (!NoticeWire) list.Add(NotificationTypeConverter.GetId(NotificationTypeEnum.ReceivedWireMessage));

			// ProcessSave is passed as the callback that receives the result of the sync.
			AppContext.Services.Notifications.SyncSettings(false, list, ProcessSave);
		}

		private void ProcessSave(ResponseBase response)
		{
			ErrorStatus = null;
			Status = null;
			// Saving is re-enabled on success and on failure alike, so the user can retry after an
			// error.
			EnableSave = true;

			if (response.Success)
			{
				// A launch check is scheduled only after a successful save.
				AppContext.Services.Navigation.ScheduleLaunchCheck();
			}
			else
			{
				AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
			}
		}
	}
}
