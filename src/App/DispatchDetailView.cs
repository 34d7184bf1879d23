/*
 * Shows one selected comm-center dispatch as a modal overlay. The view builds its controls once
 * and then redraws them whenever the messaging view model reports a new selection, deletion, event
 * or block response. It chooses which action buttons appear from the dispatch category and whether
 * the sender is the local player. Button handlers call the view model or the navigation service,
 * and the results come back later through the same property bindings. A status label fades in and
 * out through a background runner to report progress.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    internal class DispatchDetailView : AbsoluteLayout
    {
        /// <summary>
        /// Shared messaging view model; SelectedDispatch on it is read on every redraw and by every
        /// button handler, so handlers act on whichever dispatch is currently selected.
        /// </summary>
        private MessagingViewModel _commCenterVm;
        /// <summary>
        /// Owns the property subscriptions made in InitializeCommBindings; created once per view,
        /// in Initialize.
        /// </summary>
        private PropertyBinder _commBindingContext;
        private Label _dispatchDate;
        private Label _messageHeader;
        private Label _messageBody;
        private Label _status;
        private ImageLabelRow _deleteBtn;
        private ImageLabelRow _messageBtn;
        private ImageLabelRow _blockBtn;
        private ImageLabelRow _flagBtn;
        private ImageLabelRow _profileBtn;
        private ImageLabelRow _zoneBtn;
        /// <summary>
        /// Chat-style rendering used only for player-to-player dispatches; it shares grid row 3
        /// with the header labels, and which one shows is switched by visibility.
        /// </summary>
        private PostView _textMessage;
        private ScrollView _messageView;
        /// <summary>
        /// Guards one-time construction, so repeated Initialize calls never add the controls or
        /// bindings twice.
        /// </summary>
        private bool _isHydrated;

        internal DispatchDetailView()
        {
        }

        internal void Initialize()
        {
            // The first call builds everything and draws the current selection; later calls only
            // make the view visible again and rely on the bindings to keep the content current.
            if (!this._isHydrated)
            {
                this._isHydrated = true;
                // The view model must be captured before the binder and the controls are created,
                // since both read it.
                this._commCenterVm = AppContext.GameState.CommCenter;
                this._commBindingContext = new PropertyBinder(this._commCenterVm);
                this.InitializeControls();
                // Bindings are registered before the first PopulateControls, so a selection change
                // that arrives during setup still triggers a redraw.
                this.InitializeCommBindings();
                this.PopulateControls();
            }

            base.IsVisible = true;
        }

        private void InitializeControls()
        {
            // Full-size backdrop behind the panel; tapping it closes the view through the same
            // Close path as the close button.
            BoxView boxView = new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Mask)
            };

            boxView.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(4445), this.Close, null, null)
            });

            base.Children.Add(boxView, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);

            // Panel layout has four columns: 1px border, two equal half-star columns, 1px border.
            // It has seven rows: 1px border, title, divider, star content, status, buttons, 1px
            // border.
            Grid grid = new Grid();
            grid.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            grid.Padding = new Thickness(0.0);
            grid.ColumnSpacing = 10.0;

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Absolute)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(0.5, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(0.5, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Absolute)
            });

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1.0, GridUnitType.Absolute)
            });

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1.0, GridUnitType.Star)
            });

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1.0, GridUnitType.Absolute)
            });

            // Grid spans here use exclusive right and bottom bounds: (0,4,0,1) is row 0 across all
            // four columns. The next three boxes draw the bottom row 6, left column 0 and right
            // column 3, which gives a 1px frame.
            grid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 4, 0, 1);
            grid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 4, 6, 7);
            grid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 1, 0, 7);
            grid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 3, 4, 0, 7);

            // The title spans both content columns (1 to 2) of row 1.
            grid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting71Value.ToUpper() + StringTable.GetString(4477), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 3, 1, 2);

            grid.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill
            }, 1, 3, 2, 3);

            // Header layout: a 15px logo column, a star column for the header text and an auto
            // column for the date. Row 1 is a 1px rule spanning all three columns, and the body in
            // row 2 spans the full width.
            Grid headerGrid = new Grid
            {
                RowSpacing = 5.0,
                ColumnSpacing = 10.0
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(15.0, GridUnitType.Absolute)
            });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto
            });
            headerGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });
            headerGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1.0, GridUnitType.Absolute)
            });
            headerGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            // The 1px rule between the header line and the body.
            headerGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 1, 2);

            this._dispatchDate = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            headerGrid.Children.Add(this._dispatchDate, 2, 0);

            CachedImageView logo = ImageFactory.CreateImage(ImageEnum.ICN_LOGO1, false);
            logo.VerticalOptions = LayoutOptions.Start;
            logo.HorizontalOptions = LayoutOptions.Start;
            logo.HeightRequest = 25.0;
            headerGrid.Children.Add(logo, 0, 0);

            this._messageHeader = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            headerGrid.Children.Add(this._messageHeader, 1, 0);

            this._messageBody = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this._messageBody.LineBreakMode = LineBreakMode.WordWrap;
            headerGrid.Children.Add(this._messageBody, 0, 3, 2, 3);

            // The header grid and the scroll view below are both placed in row 3, columns 1 to 2;
            // PopulateControls hides one set or the other.
            grid.Children.Add(headerGrid, 1, 3, 3, 4);

            this._textMessage = new PostView(true)
            {
                ShowWarning = true,
                ShowIcons = true
            };

            // Starts hidden; it becomes visible only for player-to-player dispatches.
            this._messageView = new ScrollView
            {
                IsVisible = false,
                Content = this._textMessage
            };
            grid.Children.Add(this._messageView, 1, 3, 3, 4);

            // Starts hidden; ShowStatus and HideStatus toggle it with fades rather than setting it
            // directly.
            this._status = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this._status.HorizontalOptions = LayoutOptions.Center;
            this._status.IsVisible = false;
            grid.Children.Add(this._status, 1, 3, 4, 5);

            // Buttons are split into two stacks placed in the two content columns of row 5.
            // Profile, flag and zone go on the left; message, block and delete go on the right.
            StackLayout leftButtons = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            StackLayout rightButtons = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            // All action buttons except delete start hidden; PopulateControls reveals them by
            // category.
            this._profileBtn = new ImageLabelRow
            {
                HeightRequest = 50.0,
                Margin = new Thickness(0.0, 5.0),
                IsVisible = false,
                Image = ImageEnum.ICN_SIGNAL,
                Text = SettingsStore.Instance.ConfigValue06.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(4458), this.ShowProfile, null, null)
            };
            leftButtons.Children.Add(this._profileBtn);

            this._messageBtn = new ImageLabelRow
            {
                HeightRequest = 50.0,
                Margin = new Thickness(0.0, 5.0),
                IsVisible = false,
                Image = ImageEnum.ICN_COM_MESSAGE_SM,
                Text = SettingsStore.Instance.Setting12Text2.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(4450), this.SendMessage, null, null)
            };
            rightButtons.Children.Add(this._messageBtn);

            this._flagBtn = new ImageLabelRow
            {
                HeightRequest = 50.0,
                Margin = new Thickness(0.0, 5.0),
                IsVisible = false,
                Image = ImageEnum.ICN_FLAG_SM,
                Text = SettingsStore.Instance.Setting69Value.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(4434), this.Flag, null, null)
            };
            leftButtons.Children.Add(this._flagBtn);

            this._blockBtn = new ImageLabelRow
            {
                HeightRequest = 50.0,
                Margin = new Thickness(0.0, 5.0),
                IsVisible = false,
                Image = ImageEnum.BTN_CANCEL,
                Text = SettingsStore.Instance.ConfigValue352.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(4490), this.ConfirmBlock, null, null)
            };
            rightButtons.Children.Add(this._blockBtn);

            this._zoneBtn = new ImageLabelRow
            {
                HeightRequest = 50.0,
                Margin = new Thickness(0.0, 5.0),
                IsVisible = false,
                Image = ImageEnum.ICN_ZONE_SM,
                Text = SettingsStore.Instance.CacheEntry68Text.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(4483), this.GoToZone, null, null)
            };
            leftButtons.Children.Add(this._zoneBtn);

            // The delete button has no IsVisible override, so it is shown for every dispatch,
            // including when nothing is selected.
            this._deleteBtn = new ImageLabelRow
            {
                HeightRequest = 50.0,
                Margin = new Thickness(0.0, 5.0),
                Image = ImageEnum.ICN_TRASH,
                Text = SettingsStore.Instance.Text139.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(4479), this.DeleteDispatch, null, null)
            };
            rightButtons.Children.Add(this._deleteBtn);

            grid.Children.Add(leftButtons, 1, 5);
            grid.Children.Add(rightButtons, 2, 5);

            CloseButtonView closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(4468), this.Close, null, null)
            };
            // The close button spans columns 2 to 3 over rows 0 to 2, so it overlaps the right
            // half of the title and divider area.
            grid.Children.Add(closeButton, 2, 4, 0, 3);

            // The panel is centred with proportional bounds: 90% of the width and height at
            // position (0.5, 0.5).
            base.Children.Add(grid, new Rectangle(0.5, 0.5, 0.9, 0.9), AbsoluteLayoutFlags.All);
        }

        private void InitializeCommBindings()
        {
            // Each of these view-model timestamps is changed when the matching event happens; the
            // binder calls the paired handler on a change.
            this._commBindingContext.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastDispatchSelectedUtc), this.OnDispatchSelected, true);

            this._commBindingContext.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastDispatchDeletedUtc), this.OnDispatchDeleted, true);

            this._commBindingContext.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastComEventUtc), this.OnComEvent, true);

            this._commBindingContext.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastBlockMessagingResponseUtc), this.OnBlockMessagingResponse, true);
        }

        /// <summary>
        /// Redraws from scratch. Every optional control is hidden first and delete, block, flag and
        /// zone are re-enabled, so nothing from a previously shown dispatch carries over. Then one
        /// category branch reveals its buttons and returns.
        /// </summary>
        private void PopulateControls()
        {
            this._messageView.IsVisible = false;
            this._status.IsVisible = false;
            this._messageBtn.IsVisible = false;
            this._blockBtn.IsVisible = false;
            this._flagBtn.IsVisible = false;
            this._zoneBtn.IsVisible = false;
            this._profileBtn.IsVisible = false;
            this._deleteBtn.IsActive = true;
            this._blockBtn.IsActive = true;
            this._flagBtn.IsActive = true;
            this._zoneBtn.IsActive = true;
            this._dispatchDate.IsVisible = true;
            this._messageHeader.IsVisible = true;
            this._messageBody.IsVisible = true;

            // With no selection, the view keeps the reset state: the labels keep their last text
            // and only the delete button shows.
            Dispatch dispatch = this._commCenterVm.SelectedDispatch;
            if (dispatch == null)
            {
                return;
            }

            // Date, header and body are filled for every category; only the player-to-player
            // branch hides them again.
            this._dispatchDate.Text = dispatch.SentDateListDisplay;
            this._messageHeader.Text = dispatch.MessageHeader;
            this._messageBody.Text = dispatch.MessageBody;

            // Support messages get no extra actions; only delete is offered.
            if (dispatch.Category == MessageCategoryEnum.SupportMessage)
            {
                return;
            }

            // Abuse notices reuse the flag button with a different caption. Its Flag handler then
            // reports the referenced message instead of opening the comm center.
            if (dispatch.Category == MessageCategoryEnum.AbuseNotice)
            {
                this._flagBtn.Text = SettingsStore.Instance.Setting24Text2.ToUpper();
                this._flagBtn.IsVisible = true;
                return;
            }

            // Assistance requests always offer the zone button. Block, message and profile are
            // added only when someone other than the local player sent the request.
            if (dispatch.Category == MessageCategoryEnum.RequestAssistance)
            {
                if (dispatch.FromPlayerId != AppContext.GameState.Hud.PlayerId)
                {
                    this._blockBtn.IsVisible = true;
                    this._messageBtn.IsVisible = true;
                    this._profileBtn.IsVisible = true;
                }
                this._zoneBtn.IsVisible = true;
                return;
            }

            // Assistance offers never get a zone button; a player's own offer shows only delete.
            if (dispatch.Category == MessageCategoryEnum.OfferAssistance)
            {
                if (dispatch.FromPlayerId == AppContext.GameState.Hud.PlayerId)
                {
                    return;
                }
                this._blockBtn.IsVisible = true;
                this._messageBtn.IsVisible = true;
                this._profileBtn.IsVisible = true;
                return;
            }

            if (dispatch.Category == MessageCategoryEnum.ZoneChangeNotification)
            {
                this._zoneBtn.IsVisible = true;
                return;
            }

            // Any category not listed above gets no extra controls.
            if (dispatch.Category != MessageCategoryEnum.PlayerToPlayer)
            {
                return;
            }

            // Player-to-player dispatches switch from the header labels to the PostView. The
            // sender name becomes its text and the sent date becomes its warning line.
            this._dispatchDate.IsVisible = false;
            this._messageHeader.IsVisible = false;
            this._messageBody.IsVisible = false;
            this._textMessage.Text = dispatch.FromPlayerName;
            this._textMessage.WarningText = dispatch.SentDateListDisplay;

            // Null colours fall back to skin colours. A non-null value goes through Color.FromHex,
            // so it is expected to be a hex colour string.
            if (dispatch.ForegroundColor != null)
            {
                this._textMessage.TextColor = Color.FromHex(dispatch.ForegroundColor);
            }
            else
            {
                this._textMessage.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
            }

            if (dispatch.BackgroundColor != null)
            {
                this._textMessage.BackgroundColor = Color.FromHex(dispatch.BackgroundColor);
            }
            else
            {
                this._textMessage.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
            }

            this._textMessage.Tags = dispatch.BrokenWithSubstitute;
            this._messageView.IsVisible = true;

            // The flag caption is restored here because an abuse notice shown earlier may have
            // replaced it. Actions against the sender are offered only when the sender is not the
            // local player.
            if (dispatch.FromPlayerId != AppContext.GameState.Hud.PlayerId)
            {
                this._blockBtn.IsVisible = true;
                this._flagBtn.Text = SettingsStore.Instance.Setting69Value.ToUpper();
                this._flagBtn.IsVisible = true;
                this._messageBtn.IsVisible = true;
                this._profileBtn.IsVisible = true;
            }

            // Unlike assistance requests, a zone is offered here only when the dispatch carries
            // one.
            if (dispatch.HasZone)
            {
                this._zoneBtn.IsVisible = true;
            }
        }

        /// <summary>
        /// Disables the button before the request, so repeated taps cannot send repeated deletes.
        /// It is re-enabled by the next PopulateControls. Closing happens later, in
        /// OnDispatchDeleted, when the view model reports the deletion.
        /// </summary>
        private void DeleteDispatch()
        {
            this._deleteBtn.IsActive = false;
            this._commCenterVm.deleteDispatch(this._commCenterVm.SelectedDispatch.MessageId);
            this._status.Text = SettingsStore.Instance.Text141.ToUpper();
            AppContext.Services.PropertyNotifier.Notify(this.ShowStatus, StringTable.GetString(4506));
        }

        private void SendMessage()
        {
            // The quoted body is capped at 200 characters. For example, a 250-character body
            // becomes its first 200 characters followed by the appended table string; a body of
            // 200 or fewer is passed unchanged.
            string text = this._commCenterVm.SelectedDispatch.MessageBody;

            if (text.Length > 200)
            {
                text = text.Substring(0, 200) + StringTable.GetString(4513);
            }

            AppContext.Services.Navigation.ShowNotification(this._commCenterVm.SelectedDispatch.FromPlayerId, this._commCenterVm.SelectedDispatch.FromPlayerName, this._commCenterVm.SelectedDispatch.ImageUrl, text);
        }

        /// <summary>
        /// The block button stays disabled while the dialog is open. Cancelling re-enables it in
        /// OnBlockConfirmed; confirming leaves it disabled until OnBlockMessagingResponse.
        /// </summary>
        private void ConfirmBlock()
        {
            this._blockBtn.IsActive = false;
            // The prompt is formatted in two passes. Pass one inserts the sender name, pass two
            // inserts the selected message count. The name's braces are doubled so pass two reads
            // them as literals: "a{b}" becomes "a{{b}}" after pass one and "a{b}" again after pass
            // two. Any placeholder meant for pass two must therefore appear doubled in the
            // template. A null name is treated as empty.
            string confirmMessage = string.Format
            (
                string.Format
                (
                    SettingsStore.Instance.SettingText402, (this._commCenterVm.SelectedDispatch.FromPlayerName ?? string.Empty).Replace("{", "{{").Replace("}", "}}")
                ),
                this._commCenterVm.SelectedMessageCount.ToString()
            );

            AppContext.Services.Navigation.SetContext(new ConfirmDialog(confirmMessage, SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText, this.OnBlockConfirmed));
        }

        /// <summary>
        /// The flag button is disabled first. In the abuse-notice path with no referenced message
        /// id, nothing opens and the button stays disabled until the next redraw.
        /// </summary>
        private void Flag()
        {
            this._flagBtn.IsActive = false;

            if (this._commCenterVm.SelectedDispatch.Category == MessageCategoryEnum.AbuseNotice)
            {
                this.ReportReferencedMessage();
            }
            else
            {
                this.ShowCommCenterView();
            }
        }

        /// <summary>
        /// Opens a report page for the message this notice refers to. It does nothing when the
        /// dispatch has no referenced id.
        /// </summary>
        private void ReportReferencedMessage()
        {
            if (!string.IsNullOrEmpty(this._commCenterVm.SelectedDispatch.RefMessageId))
            {
                MessageReportPage request = new MessageReportPage(this._commCenterVm.SelectedDispatch.RefMessageId);
                AppContext.Services.Navigation.SetContext(request);
            }
        }

        private void ShowCommCenterView()
        {
            CommCenterView request = new CommCenterView();
            AppContext.Services.Navigation.SetContext(request);
        }

        /// <summary>
        /// Copies the sender's details into the shared profile state before the profile page opens,
        /// so the page has data to read. It does nothing when no sender can be resolved.
        /// </summary>
        private void ShowProfile()
        {
            PlayerProfile profile = this.GetPlayerProfile();
            if (profile == null)
            {
                return;
            }

            AppContext.GameState.Profile.ApplyPlayerProfile(profile);
            ProfilePage page = new ProfilePage(true);
            AppContext.Services.Navigation.SetContext(page);
        }

        /// <summary>
        /// Returns null when nothing is selected or the sender id is zero or negative; for example,
        /// FromPlayerId 0 gives null. Otherwise it builds a profile from the sender fields of the
        /// dispatch.
        /// </summary>
        private PlayerProfile GetPlayerProfile()
        {
            if (this._commCenterVm.SelectedDispatch != null && this._commCenterVm.SelectedDispatch.FromPlayerId > 0)
            {
                return new PlayerProfile
                {
                    PlayerId = this._commCenterVm.SelectedDispatch.FromPlayerId,
                    Codename = this._commCenterVm.SelectedDispatch.FromPlayerName,
                    FactionId = this._commCenterVm.SelectedDispatch.FactionId,
                    ImageUrl = this._commCenterVm.SelectedDispatch.FromPlayerAvatarUrl
                };
            }

            return null;
        }

        /// <summary>
        /// A zone id of 0 or less returns before the button is disabled or any status is shown, so
        /// the tap has no visible effect.
        /// </summary>
        private void GoToZone()
        {
            int zoneId = this._commCenterVm.SelectedDispatch.ZoneId;
            if (zoneId <= 0)
            {
                return;
            }

            // The status caption is set before the fade-in starts, so the label appears with its
            // final text.
            this._zoneBtn.IsActive = false;
            this._status.Text = SettingsStore.Instance.Setting43Value.ToUpper();
            AppContext.Services.PropertyNotifier.Notify(this.ShowStatus, StringTable.GetString(4517));
            AppContext.Services.Navigation.ShowProgress(this._commCenterVm.SelectedDispatch.ZoneId, true);
        }

        /// <summary>
        /// Opacity is set to 0 before the label is made visible, so the fade always starts from
        /// transparent and never flashes. The callback then fixes opacity at 1 once the fade
        /// finishes.
        /// </summary>
        private void ShowStatus()
        {
            this._status.Opacity = 0.0;
            this._status.IsVisible = true;
            SafeTaskRunner.RunSafelyWithCallback(this.FadeInStatusAsync, this.OnStatusShown);
        }

        /// <summary>
        /// The fade-out hides the label itself, and OnStatusHidden repeats the final state after
        /// the task completes.
        /// </summary>
        private void HideStatus()
        {
            SafeTaskRunner.RunSafelyWithCallback(this.FadeOutStatusAsync, this.OnStatusHidden);
        }

        /// <summary>
        /// The close button, the backdrop tap, a deletion and the block dialog all finish through
        /// this same navigation call.
        /// </summary>
        private void Close()
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        /// <summary>
        /// Runs whenever the selection timestamp changes, so a new selection redraws the
        /// already-built view.
        /// </summary>
        private void OnDispatchSelected()
        {
            this.PopulateControls();
        }

        private void OnDispatchDeleted()
        {
            this.Close();
        }

        /// <summary>
        /// Shows the view model's latest event text. It then schedules ScheduleHideStatus through
        /// the notifier, so the message fades out without another user action.
        /// </summary>
        private void OnComEvent()
        {
            this._status.Text = this._commCenterVm.ComEventText;
            AppContext.Services.PropertyNotifier.Notify(this.ShowStatus, StringTable.GetString(4587));
            AppContext.Services.PropertyNotifier.ScheduleAction(5, 0, this.ScheduleHideStatus, StringTable.GetString(4552), true);
        }

        /// <summary>
        /// The hide is routed through the notifier, in the same way as the ShowStatus calls.
        /// </summary>
        private void ScheduleHideStatus()
        {
            AppContext.Services.PropertyNotifier.Notify(this.HideStatus, StringTable.GetString(4606));
        }

        /// <summary>
        /// Ends the block flow started in OnBlockConfirmed: the status is hidden and the block
        /// button can be used again.
        /// </summary>
        private void OnBlockMessagingResponse()
        {
            this.HideStatus();
            this._blockBtn.IsActive = true;
        }

        /// <summary>
        /// The dialog result is handled after the same navigation call that Close makes, for both
        /// answers.
        /// </summary>
        private void OnBlockConfirmed(bool confirmed)
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
            if (!confirmed)
            {
                this._blockBtn.IsActive = true;
                return;
            }

            // blockMessaging takes no argument, so the target player is passed by setting
            // ToPlayerId on the view model first. Reversing these two lines would block whichever
            // id was there before.
            this._commCenterVm.ToPlayerId = this._commCenterVm.SelectedDispatch.FromPlayerId;
            this._commCenterVm.blockMessaging();
            AppContext.Services.PropertyNotifier.Notify(this.ShowStatus, StringTable.GetString(5636));
        }

        /// <summary>
        /// FadeTo takes its duration in milliseconds, so each fade lasts a quarter second.
        /// </summary>
        private async Task FadeInStatusAsync()
        {
            await this._status.FadeTo(1.0, 250u, Easing.CubicInOut);
        }

        private void OnStatusShown()
        {
            this._status.Opacity = 1.0;
        }

        private async Task FadeOutStatusAsync()
        {
            await this._status.FadeTo(0.0, 250u, Easing.CubicInOut);
            // The label is hidden only after the fade-out completes, so it stays in the layout
            // while it fades.
            this._status.IsVisible = false;
        }

        private void OnStatusHidden()
        {
            this._status.Opacity = 0.0;
            this._status.IsVisible = false;
        }
    }
}
