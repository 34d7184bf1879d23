/*
 * Backs the game's heads-up display with a newest-first message list built from command results,
 * one notice that may carry a zone to jump to, a step-by-step tutorial and faction flags read from
 * game state. Results reach the list only through QueueResult, which hands Process to the property
 * notifier; Process builds the item, raises HasMessages and stamps LastMessageAddedUtc.
 * MessageItem splits its text around an embedded http link. PlayerSearchViewModel clears its
 * results, sends a search, and in the callback fills results and forwards response statuses to the
 * game state's overlay.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zennorio.Client.Events;
using Zennorio.Client.Models;
using Zennorio.Client.Models.Svc;

namespace App
{
	public class HudViewModel : ObservableObject
	{
		bool _showWalkthroughOverlay;
		public bool ShowWalkthroughOverlay
		{
			get { return _showWalkthroughOverlay; }
			set { SetProperty(ref _showWalkthroughOverlay, value); }
		}

		string _walkthroughText;
		public string WalkthroughText
		{
			get { return _walkthroughText; }
			set { SetProperty(ref _walkthroughText, value); }
		}

		DateTime _walkthroughLastUpdatedUtc;
		public DateTime WalkthroughLastUpdatedUtc
		{
			get { return _walkthroughLastUpdatedUtc; }
			set { SetProperty(ref _walkthroughLastUpdatedUtc, value); }
		}

		/// <summary>
		/// Shows the overlay only when the level is 0 and neither a fort nor an HQ exists; in every
		/// other case it changes nothing, so it never hides an overlay already shown.
		/// </summary>
		void UpdateWalkthrough()
		{
			if (AppContext.GameState.Hud.CurrentLevel == 0
				&& !AppContext.GameState.MapOverlay.HasFortEstablished
				&& !AppContext.GameState.MapOverlay.HasHQ)
			{
				WalkthroughText = "Earn enough XP to reach Level 4.";
				ShowWalkthroughOverlay = true;
				WalkthroughLastUpdatedUtc = DateTime.UtcNow;
			}
		}

		/// <summary>
		/// TutorialSteps is created here, so it is not null after construction; Track is paired
		/// with Release in the finalizer.
		/// </summary>
		public HudViewModel()
			: base()
		{
			TutorialSteps = new ObservableCollection<HelpInfo>();
			AppContext.Services.Logger.Track(this);
		}

		~HudViewModel()
		{
			AppContext.Services.Logger.Release(this);
		}

		#region Messages

		ObservableCollection<MessageItem> _messages;

		/// <summary>
		/// Created on first read, so callers never see null.
		/// </summary>
		public ObservableCollection<MessageItem> Messages
		{
			get
			{
				if (_messages == null)
					_messages = new ObservableCollection<MessageItem>();

				return _messages;
			}
		}

		public bool HasMessages
		{
			get
			{
				return Messages.Count > 0;
            }
		}

		/// <summary>
		/// Computed rather than stored, so setting NoticeTitle or NoticeText alone does not
		/// announce it; SetNotice and ClearNotice raise it explicitly.
		/// </summary>
		public bool HasNotice => !string.IsNullOrEmpty(NoticeTitle) || !string.IsNullOrEmpty(NoticeText);

		public void DisplayResults(List<CommandResult> results)
		{
			if (results == null)
				return;

			foreach (var result in results)
				QueueResult(result);
		}

		public void QueueResult(CommandResult result)
		{
			// Process is not called directly; it runs only when the notifier invokes it with this
			// result, and the string labels the call.
			AppContext.Services.PropertyNotifier.Notify(Process, result, "Message.Add(CommandResult)");
		}

		/// <summary>
		/// For Award results the code is split into ranges: 2000 to 2999 is a medal and 3000 to
		/// 3999 a rank-up, with the rank being the code minus the range start, so code 3005 gives
		/// IsRankUp and MessageItemId 5. Other award codes leave both flags false and the id 0.
		/// Each item is inserted at index 0, so the list stays newest first.
		/// </summary>
		void Process(CommandResult result)
		{
			var isRankUp = false;
			var isMedalAward = false;
			var newRank = 0;

            switch (result.MessageType)
			{
				case MessageTypes.Award:
					if (result.Code >= 2000 && result.Code < 3000)
					{
						isMedalAward = true;
						newRank = result.Code - 2000;
                    }
					else if (result.Code >= 3000 && result.Code < 4000)
					{
						isRankUp = true;
						newRank = result.Code - 3000;
                    }
                    Messages.Insert(0, new MessageItem
                    {
						IsRankUp = isRankUp,
						IsMedalAward = isMedalAward,
						Title = result.Title,
						Message = result.Message,
						ImageUrl = result.ImageURL,
						MessageItemId = newRank
                    });
                    break;

				case MessageTypes.Failure:
					Messages.Insert(0, new MessageItem
					{                        
						IsError = true,
						Message = result.Message,
						ImageUrl = result.ImageURL,
					});
					break;

                case MessageTypes.Information:
                    Messages.Insert(0, new MessageItem
                    {                        
                        IsInfo = true,
                        Message = result.Message,
                        ImageUrl = result.ImageURL
                    });
                    break;

                // Any type without its own case lands here, including the Alert type sent by
                // ShowAlert, so alerts appear as warnings.
                default:
                    Messages.Insert(0, new MessageItem
                    {
						IsWarning = true,
						Message = result.Message,
						ImageUrl = result.ImageURL
                    });
                    break;
            }
            // HasMessages is derived from Count, so it must be raised by hand after the insert.
            RaisePropertyChanged(() => HasMessages);
            LastMessageAddedUtc = DateTime.UtcNow;
        }

        public void ShowError(string errorMessage, string imageURL = null)
		{
			QueueResult(new CommandResult
			{
                MessageType = MessageTypes.Failure,
                Message = errorMessage,
				ImageURL = imageURL
            });
		}

		public void ShowAlert(string message, string imageURL = null)
		{
			QueueResult(new CommandResult
			{
				MessageType = MessageTypes.Alert,
				Message = message,
				ImageURL = imageURL
			});
		}

		public void ShowInfo(string message, string imageURL = null)
		{
			QueueResult(new CommandResult
			{
				MessageType = MessageTypes.Information,
				Message = message,
				ImageURL = imageURL
			});
		}

		public void ClearMessages()
		{
			Messages.Clear();
        }

        #endregion

		#region Messages

		DateTime _lastMessageAddedUtc;

		/// <summary>
		/// Set after each processed result, giving observers a value that changes with every new
		/// message.
		/// </summary>
		public DateTime LastMessageAddedUtc
		{
			get { return _lastMessageAddedUtc; }
			set { SetProperty(ref _lastMessageAddedUtc, value); }
		}

		string _noticeTitle;
		public string NoticeTitle
		{
			get { return _noticeTitle; }
			set { SetProperty(ref _noticeTitle, value); }
		}

		string _noticeText;
		public string NoticeText
		{
			get { return _noticeText; }
			set { SetProperty(ref _noticeText, value); }
		}

		int _zoneNoticeId;
		public int ZoneNoticeId
		{
			get { return _zoneNoticeId; }
			set { SetProperty(ref _zoneNoticeId, value); }
		}

		bool _isZoneNotification;
		public bool IsZoneNotification
		{
			get { return _isZoneNotification; }
			set { SetProperty(ref _isZoneNotification, value); }
		}

		/// <summary>
		/// The zone is taken only when the text contains both a "|" and "ZoneId:"
		/// (case-insensitive), and everything after the token up to the end is parsed.
		/// "Go|ZoneId:42" yields ZoneNoticeId 42 and IsZoneNotification true; "ZoneId:42|x" fails
		/// to parse, so the flag stays false and ZoneNoticeId keeps its previous value.
		/// </summary>
		public void SetNotice(string noticeTitle, string noticeText, string jumpToZone)
		{
			IsZoneNotification = false;

			NoticeText = noticeText;

			NoticeTitle = noticeTitle;

			if (jumpToZone != null)
			{
				var token = "ZoneId:";
				var delim = "|";
				var indexStart = jumpToZone.IndexOf(token, StringComparison.CurrentCultureIgnoreCase);

				if (jumpToZone.IndexOf(delim, StringComparison.CurrentCultureIgnoreCase) > -1 && indexStart > -1)
				{
					var zoneId = jumpToZone.Substring(indexStart + token.Length);

					var n = 0;
					if (int.TryParse(zoneId, out n))
					{
						ZoneNoticeId = n;
						IsZoneNotification = true;
					}
				}
			}

			RaisePropertyChanged(() => HasNotice);
		}

		/// <summary>
		/// Resets all four notice properties to their defaults and announces the derived HasNotice.
		/// </summary>
		public void ClearNotice()
		{
			IsZoneNotification = false;
			NoticeTitle = null;
			NoticeText = null;
			ZoneNoticeId = 0;

			RaisePropertyChanged(() => HasNotice);
		}

		#endregion

		#region Help

		DateTime _lastHelpClick;
		public DateTime LastHelpClickUtc
		{
			get { return _lastHelpClick; }
			set { SetProperty(ref _lastHelpClick, value); }
		}

		bool _showHelp;
		/// <summary>
		/// This setter raises its change on every assignment instead of going through SetProperty.
		/// </summary>
		public bool ShowHelp
		{
			get { return _showHelp; }
			set
			{
				_showHelp = value;
				RaisePropertyChanged(() => ShowHelp);
			}
		}

		bool _helpAvailable;
		public bool HelpAvailable
		{
			get { return _helpAvailable; }
			set { SetProperty(ref _helpAvailable, value); }
		}

		/// <summary>
		/// The page handed to MarkVisited when the tutorial is reset.
		/// </summary>
		public NavPages CurrentTutorialPage { get; private set; }

		/// <summary>
		/// Replaces all steps and selects the first, or null when the list is null or empty;
		/// ShowHelp and HelpAvailable are left as they are.
		/// </summary>
		public void LoadTutorial(NavPages tutorialPage, List<HelpInfo> steps)
		{
			CurrentTutorialPage = tutorialPage;

			TutorialSteps.Clear();

			if (steps != null && steps.Count > 0)
			{
				foreach (var step in steps)
				{
					TutorialSteps.Add(step);
				}
				CurrentTutorialStep = TutorialSteps[0];
			}
			else
				CurrentTutorialStep = null;
		}

		public ObservableCollection<HelpInfo> TutorialSteps { get; private set; }

		HelpInfo _currentTutorialStep;
		/// <summary>
		/// The next and previous flags depend on this step's index, so they are raised whenever it
		/// changes.
		/// </summary>
		public HelpInfo CurrentTutorialStep
		{
			get { return _currentTutorialStep; }
			set
			{
				if (SetProperty(ref _currentTutorialStep, value))
				{
					RaisePropertyChanged(() => HasNextTutorialStep);
					RaisePropertyChanged(() => HasPreviousTutorialStep);
				}
			}
		}

		/// <summary>
		/// Gives -1 when no step is selected, the list is empty, or the step is not in the list.
		/// </summary>
		public int CurrentTutorialStepIndex
		{
			get
			{
				return CurrentTutorialStep == null
				? -1
				: TutorialSteps?.Count > 0
				  ? TutorialSteps.IndexOf(CurrentTutorialStep)
				  : -1;
			}
		}

		public bool HasPreviousTutorialStep
		{
			get
			{
				return TutorialSteps != null
					&& TutorialSteps.Count > 0
					&& CurrentTutorialStepIndex > 0;
			}
		}

		/// <summary>
		/// With no current step the index is -1, so with three steps -1 &lt; 2 and this is true.
		/// </summary>
		public bool HasNextTutorialStep
		{
			get
			{
				return TutorialSteps != null
					&& TutorialSteps.Count > 0
					&& CurrentTutorialStepIndex < (TutorialSteps.Count - 1);
			}
		}

		/// <summary>
		/// Hides help, records the page as visited, rewinds to the first step and clears
		/// IsCommunicating.
		/// </summary>
		public void ResetTutorial()
		{
			ShowHelp = false;
			HelpAvailable = false;

			AppContext.Services.Profile.MarkVisited(CurrentTutorialPage);

			if (TutorialSteps != null && TutorialSteps.Count > 0)
				CurrentTutorialStep = TutorialSteps[0];
			else
				CurrentTutorialStep = null;

			AppContext.GameState.Communication.IsCommunicating = false;
		}

		/// <summary>
		/// From no step it moves to the first; past the last it resets. With three steps at index
		/// 2, ResetTutorial rewinds to step 0 and hides help, and if that step's image name is
		/// "talk", IsCommunicating is set true again right after the reset cleared it.
		/// </summary>
		public void AdvanceTutorial()
		{
			if (TutorialSteps?.Count > 0)
			{
				if (CurrentTutorialStep == null)
					CurrentTutorialStep = TutorialSteps[0];
				else if (HasNextTutorialStep)
					CurrentTutorialStep = TutorialSteps[CurrentTutorialStepIndex + 1];
				else
					ResetTutorial();

				if (CurrentTutorialStep.HelpImageFileName == "talk")
					AppContext.GameState.Communication.IsCommunicating = true;
			}
		}

		/// <summary>
		/// Does nothing at the first step or when no step is selected.
		/// </summary>
		public void StepBack()
		{
			if (HasPreviousTutorialStep)
				CurrentTutorialStep = TutorialSteps[CurrentTutorialStepIndex - 1];
		}

		#endregion


		/// <summary>
		/// Faction ids 1, 2 and 3 map to these flags; they read game state on each access and raise
		/// no change notification.
		/// </summary>
		public bool IsLegion => AppContext.GameState.Hud.FactionId == 1;
        public bool IsSwarm => AppContext.GameState.Hud.FactionId == 2;
        public bool IsFaceless => AppContext.GameState.Hud.FactionId == 3;
    }

	public class MessageItem
	{
		public string Title { get; set; }
		public bool IsRankUp { get; set; }
		public bool IsMedalAward { get; set; }
		public bool IsError { get; set; }
		public bool IsWarning { get; set; }
		public bool IsInfo { get; set; }

		public string ImageUrl { get; set; }

		public string Message
		{
			get { return _message; }

			set
			{
				_message = value;

				MessagePart1 = _message;
				MessageUrl = null;
				MessagePart2 = null;

				if (!string.IsNullOrEmpty(_message))
				{
					var start = _message.ToLower().IndexOf("http://");

					if (start >= 0)
					{
						var pos = _message.IndexOf(" ", start);
						var end = pos > 0 ? pos - start : _message.Length - start;

						MessageUrl = _message.Substring(start, end);

						MessagePart1 = _message.Substring(0, start);

						if (_message.Length > start + end)
							MessagePart2 = _message.Substring(start + end);
					}
				}
			}
		}

		string _message;

		public string MessageUrl { get; private set; }
		public string MessagePart1 { get; private set; }
		public string MessagePart2 { get; private set; }

		public int MessageItemId { get; set; }
	}



	public class PlayerSearchViewModel : DateParser
	{
		DateTime _lastSearchUtc;
		public DateTime LastSearchUtc
		{
			get { return _lastSearchUtc; }
			set { SetProperty(ref _lastSearchUtc, value); }
		}

		string _searchString;
		public string SearchString
		{
			get { return _searchString; }
			set { SetProperty(ref _searchString, value); }
		}

		ObservableCollection<PlayerProfile> _searchResults = new ObservableCollection<PlayerProfile>();
		public ObservableCollection<PlayerProfile> SearchResults
		{
			get
			{
				return _searchResults;
			}
		}

		/// <summary>
		/// Results are cleared before the request, and an empty search string sends nothing,
		/// leaving the list empty; results arrive later through RespondSearch.
		/// </summary>
		public void RunSearch()
		{
			if (SearchResults != null)
				SearchResults.Clear();

			if(!string.IsNullOrEmpty(SearchString))
				AppContext.Api.DeploymentClient.SearchPlayers(SearchString, RespondSearch);
		}

		/// <summary>
		/// Players are appended only on success with a non-null list, but LastSearchUtc is stamped
		/// and statuses are forwarded in every case, so failures still reach the display.
		/// </summary>
		void RespondSearch(PlayerSearchResponse response)
		{
			if (response.Success && response.Players != null)
				foreach (var item in response.Players)
					SearchResults.Add(item);

			LastSearchUtc = DateTime.UtcNow;

			AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
		}
	}
}
