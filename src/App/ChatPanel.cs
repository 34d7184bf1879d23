/*
 * Shows a popup overlay for acting on the chat message currently selected in the shared messaging
 * view model. Initialize builds the overlay once (a dimming mask plus a bordered grid of action
 * buttons) and binds to the view model's LastMessageSelectedUtc, so each change refreshes the
 * shown message through OnMessageSelected. Later calls to Initialize only make the panel visible
 * again. The buttons read comms.SelectedChatMessage when clicked and call the chat or navigation
 * services. Most of them then hide the panel through CloseMenu, which keeps the built views and
 * the binding for reuse.
 */
using System;
using System.Text.RegularExpressions;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class ChatPanel : AbsoluteLayout
    {
        MessagingViewModel comms;
        PropertyBinder commsBinder;
        PlayerViewModel profile;
        PropertyBinder profileBinder;
        /// <summary>
        /// Set on the first Initialize call so the views and the binding are created only once.
        /// </summary>
        bool pinned;
        Grid popup;
        PostView chatMessageWidget;
        /// <summary>
        /// Kept as fields because OnMessageSelected changes their text or visibility for each
        /// selected message.
        /// </summary>
        ImageLabelRow zonesButton, privateMsgButton, muteButton;

        internal ChatPanel()
        {

        }

        internal void Initialize()
        {
            if (!this.pinned)
            {
                this.pinned = true;
                comms = AppContext.GameState.CommCenter;
                commsBinder = new PropertyBinder(comms);
                profile = AppContext.GameState.Profile;
                profileBinder = new PropertyBinder(profile);
                CreatePopUp();
                BindViewModel();
                // Fills the popup for a message that was already selected before the panel was
                // first built.
                OnMessageSelected();
            }
            this.IsVisible = true;
        }

        private void CreatePopUp()
        {
            // Placed at (0,0,1,1) with all flags proportional, the mask covers the whole panel,
            // and tapping anywhere outside the popup closes it.
            BoxView mask = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Mask) };
            mask.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(5665), CloseMenu, null, null)
            });
            Children.Add(mask, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            // The four columns are two 1-unit edges around two equal star columns. The six rows
            // are 1-unit top and bottom edges around an auto-height message row and three 50-unit
            // button rows.
            popup = new Grid
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                Padding = new Thickness(0),
                RowSpacing = 20,
                ColumnSpacing = 10,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
                },
                RowDefinitions = {
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition{Height = GridLength.Auto },
                    new RowDefinition{Height = new GridLength(50, GridUnitType.Absolute) },
                    new RowDefinition{Height = new GridLength(50, GridUnitType.Absolute)},
                    new RowDefinition{Height = new GridLength(50, GridUnitType.Absolute) },
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Absolute) }
                }
            };

            // Children.Add(view, left, right, top, bottom) uses exclusive right and bottom
            // indexes, so 0,4,0,6 fills the whole grid. This background is added first so the four
            // border lines after it draw on top.
            popup.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Background3) }, 0, 4, 0, 6
            );
            // Top border in row 0; the next three draw the bottom (row 5), left (column 0) and
            // right (column 3) edges.
            popup.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 4, 0, 1
            );
            popup.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 4, 5, 6
            );
            popup.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 6
            );
            popup.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 3, 4, 0, 6
            );

            StackLayout messageLayout = new StackLayout { Spacing = 10 };
            messageLayout.Children.Add(
                LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting71Value.ToUpper() + StringTable.GetString(5685), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start)
            );
            messageLayout.Children.Add(
                new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill }
            );
            chatMessageWidget = new PostView(false) { VerticalOptions = LayoutOptions.Start, ShowWarning = true };
            messageLayout.Children.Add(chatMessageWidget);
            // Columns 1 up to 3 exclusive, row 1 only: the message block spans both star columns
            // in the auto-height row.
            popup.Children.Add(messageLayout, 1, 3, 1, 2);

            privateMsgButton = new ImageLabelRow
            {
                HeightRequest = 50,
                Image = ImageEnum.ICN_FLAG_SM,
                Text = SettingsStore.Instance.Setting69Value.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1),
                ClickCommand = new RelayCommand(StringTable.GetString(5695), FlagMessage, null, null)
            };
            // Add(view, column, row): column 1, row 2. The layout is private/profile in row 2,
            // mute/like in row 3, and zones alone in row 4.
            popup.Children.Add(privateMsgButton, 1, 2);

            ImageLabelRow profileButton = new ImageLabelRow
            {
                HeightRequest = 50,
                Image = ImageEnum.ICN_COM_PROFILE,
                Text = SettingsStore.Instance.CacheEntry14Text.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                ClickCommand = new RelayCommand(StringTable.GetString(5675), ShowProfile, null, null)
            };
            popup.Children.Add(profileButton, 2, 2);

            muteButton = new ImageLabelRow
            {
                HeightRequest = 50,
                Image = ImageEnum.BTN_CANCEL,
                Text = SettingsStore.Instance.SettingText433.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1),
                ClickCommand = new RelayCommand(StringTable.GetString(5687), ToggleMute, null, null)
            };
            popup.Children.Add(muteButton, 1, 3);

            ImageLabelRow likeButton = new ImageLabelRow
            {
                HeightRequest = 50,
                Image = ImageEnum.ICN_COM_STAR_LIKED,
                Text = SettingsStore.Instance.Setting70Value.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                ClickCommand = new RelayCommand(StringTable.GetString(5711), LikeMessage, null, null)
            };
            popup.Children.Add(likeButton, 2, 3);

            zonesButton = new ImageLabelRow
            {
                HeightRequest = 50,
                Image = ImageEnum.ICN_ZONELIST,
                Text = SettingsStore.Instance.CacheEntry68Text.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                ClickCommand = new RelayCommand(StringTable.GetString(5671), ShowZones, null, null)
            };
            popup.Children.Add(zonesButton, 1, 4);

            // Spans columns 2–3 and rows 0–2. It is added last so it overlaps the top-right corner
            // above the message block.
            popup.Children.Add(
                new CloseButtonView
                {
                    ClickCommand = new RelayCommand(StringTable.GetString(5702), CloseMenu, null, null)
                }, 2, 4, 0, 3
            );

            // Centred at (.5,.5) and 90% of the panel's width. Height is absolute AutoSize because
            // only position and width carry proportional flags.
            Children.Add(
                popup,
                new Rectangle(.5, .5, .9, AbsoluteLayout.AutoSize),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional
            );
        }

        private void BindViewModel()
        {
            // Any change to LastMessageSelectedUtc re-renders the popup for whatever
            // SelectedChatMessage holds at that moment.
            commsBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastMessageSelectedUtc), OnLastMessageSelected, true);
        }

        private void OnMessageSelected()
        {
            ChatMessage chatMessage = comms.SelectedChatMessage;
            // With no selection nothing is changed, so the widget and buttons keep the previous
            // message's content.
            if (chatMessage != null)
            {
                chatMessageWidget.BindingContext = comms.SelectedChatMessage;
                chatMessageWidget.Text = comms.SelectedChatMessage.Codename;
                chatMessageWidget.Tags = comms.SelectedChatMessage.Broken;
                chatMessageWidget.WarningText = comms.SelectedChatMessage.TimestampText;
                // Picks the same two labels that ToggleMute switches between, so the text matches
                // the view model's muted flag.
                if (comms.SelectedChatMessagePlayerMuted)
                    muteButton.Text = SettingsStore.Instance.SettingText453;
                else
                    muteButton.Text = SettingsStore.Instance.SettingText433;

                // Colours are set only when the code passes IsValidColor. Nothing resets them
                // otherwise, so a message with an invalid colour keeps the previous message's
                // colour.
                if (IsValidColor(comms.SelectedChatMessage.Foreground))
                    chatMessageWidget.TextColor
                        = Color.FromHex(comms.SelectedChatMessage.Foreground);

                if (IsValidColor(comms.SelectedChatMessage.Background))
                    chatMessageWidget.BackgroundColor
                        = Color.FromHex(comms.SelectedChatMessage.Background);

                // The zones button is shown only for a nonzero LikeCount on the widget. ShowZones
                // checks the same value again before acting.
                zonesButton.IsVisible = chatMessageWidget.LikeCount != 0;

                // When the message's PlayerId equals the HUD's PlayerId, the button gets the
                // Setting08Value2 label instead of Setting69Value.
                if (comms.SelectedChatMessage.PlayerId == AppContext.GameState.Hud.PlayerId)
                    privateMsgButton.Text = SettingsStore.Instance.Setting08Value2.ToUpper();
                else
                    privateMsgButton.Text = SettingsStore.Instance.Setting69Value.ToUpper();
            }
        }

        /// <summary>
        /// The pattern comes from the string table, so what counts as a valid colour is decided
        /// there.
        /// </summary>
        private bool IsValidColor(string code)
        {
            // A null or empty colour is not valid (Regex.IsMatch would throw on null).
            return !string.IsNullOrEmpty(code) && Regex.IsMatch(code, StringTable.GetString(5712));
        }

        /// <summary>
        /// Unlike the other actions this leaves the popup open. The label is flipped here right
        /// after the mute or unmute call, rather than waiting for a new selection.
        /// </summary>
        private void ToggleMute()
        {
            if (comms.SelectedChatMessage != null)
            {
                if (comms.SelectedChatMessagePlayerMuted)
                {
                    comms.unmutePlayerFromMessage();
                    muteButton.Text = SettingsStore.Instance.SettingText433;
                }
                else
                {
                    comms.mutePlayerFromMessage();
                    muteButton.Text = SettingsStore.Instance.SettingText453;
                }
            }
        }

        private void ShowZones()
        {
            // Guarded like the button's visibility: with a zero LikeCount the click does nothing
            // and the popup stays open.
            if (chatMessageWidget.LikeCount != 0)
            {
                CloseMenu();
                // Closes first, then passes the LikeCount and true to ShowProgress.
                AppContext.Services.Navigation.ShowProgress(chatMessageWidget.LikeCount, true);
            }
        }

        private void LikeMessage()
        {
            // Sends the message's room key, the current player's Codename and the message's
            // reverse-timestamp key, then closes without waiting on the call.
            AppContext.Services.Chat.UpdateMemberAsync(comms.SelectedChatMessage.FullRoomKey, AppContext.GameState.Hud.Codename, comms.SelectedChatMessage.MessageReverseTimestampKey);
            CloseMenu();
        }

        private void ShowProfile()
        {
            // Navigates with the message author's PlayerId. The popup closes even when nothing is
            // selected.
            if (comms.SelectedChatMessage != null)
                AppContext.Services.Navigation.SelectTab(comms.SelectedChatMessage.PlayerId);
            CloseMenu();
        }

        private void FlagMessage()
        {
            // Wired to privateMsgButton. It passes the same three keys as LikeMessage but to
            // RemoveMemberAsync, and closes whether or not a message is selected.
            if (comms.SelectedChatMessage != null)
                AppContext.Services.Chat.RemoveMemberAsync(comms.SelectedChatMessage.FullRoomKey, AppContext.GameState.Hud.Codename, comms.SelectedChatMessage.MessageReverseTimestampKey);
            CloseMenu();
        }

        private void CloseMenu()
        {
            // Only hides the panel; Initialize shows it again without rebuilding.
            this.IsVisible = false;
        }

        private void OnLastMessageSelected()
        {
            // Binding callback for LastMessageSelectedUtc; all refresh work lives in
            // OnMessageSelected.
            OnMessageSelected();
        }
    }
}
