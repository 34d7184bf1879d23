/*
 * Builds a bordered panel that shows the selected player's codename, lets the user pick one of
 * their chat rooms and invites the player to it. Refresh builds the layout once, binds to the
 * player and messaging view models, resets which sections are visible, asks for the chat room list
 * and shows the page. Replies come back through property bindings: a chat room list change reveals
 * the picker, and an invite change replaces the sending label with the result. Selection, the
 * invite request and its outcome all live on the shared messaging view model. Close behaves
 * differently for modal and non-modal instances.
 */
namespace App
{
	using System;

	using Xamarin.Forms;

	using Zennorio.Client.Enums;
	using Zennorio.Client.Events;

	internal class ProfilePage : AbsoluteLayout {
		/// <summary>
		/// The binders watch the two view models. The labels, grids and link are kept as fields
		/// because Refresh and the binding handlers toggle their visibility and text after the
		/// layout is built.
		/// </summary>
		private PlayerViewModel profile; private PropertyBinder profileBinder; private MessagingViewModel commCenter; private PropertyBinder commBinder; private Label codenameLabel, chatRoomLabel, chatRoomStatusLabel, errorLabel; private View createChatRoomLink; private Grid chatRoomSelector, actionGrid, resultGrid; private Label resultLabel, sendingLabel; private bool isModal;

		/// <summary>
		/// A modal instance is built and shown at once. A non-modal one stays empty until Refresh
		/// is called, and isInitialized makes sure BuildLayout and BindProperties run only on the
		/// first Refresh.
		/// </summary>
		private SelectionLayout chatRoomPicker; private bool isInitialized = false; internal ProfilePage(bool isModal = false) { this.isModal = isModal; if(this.isModal) { this.Refresh(); } }

		internal void Refresh() {
			if(!this.isInitialized) {
				this.isInitialized = true;

				// The view models are read from AppContext only on the first Refresh. Later calls
				// keep using the same instances and binders.
				this.profile = AppContext.GameState.Profile; this.profileBinder = new PropertyBinder(this.profile); this.commCenter = AppContext.GameState.CommCenter; this.commBinder = new PropertyBinder(this.commCenter);

				this.BuildLayout(); this.BindProperties();

				// Sets the codename directly as well as through the SelectedPlayer binding, so a
				// player selected before the binding was made still shows.
				if(this.profile.SelectedPlayer != null) { this.codenameLabel.Text = this.profile.SelectedPlayer.Codename; }
			}

			// Every Refresh returns to the starting state: actions and status text are visible,
			// while error, sending, picker and result are hidden. The picker only reappears when
			// OnChatRoomListChanged sees a non-empty list.
			this.actionGrid.IsVisible = true;
			this.chatRoomStatusLabel.IsVisible = true;

			this.errorLabel.IsVisible = false; this.sendingLabel.IsVisible = false;
			this.chatRoomSelector.IsVisible = false; this.resultGrid.IsVisible = false;

			// The list arrives later, when LastChatRoomListChangeUtc changes and the binding calls
			// OnChatRoomListChanged.
			this.commCenter.requestChatRooms();
			
			this.IsVisible = true;

			AppContext.Services.Navigation.ShowPage(NavPages.Profile_InviteToChatRoom);	
		}

		private void BuildLayout() {

			this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

			// The 1-unit outer rows and columns hold BoxViews that draw a border, and the
			// star-sized middle cell holds the content.
			var frame = new Grid {	BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3), RowSpacing = 15, ColumnSpacing = 15,
									RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }},
									ColumnDefinitions = {  new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }}
			};
			// The frame is centred with proportional position, takes 95% of the width, and sizes
			// its height to its content.
			this.Children.Add(frame, new Rectangle(0.5, 0.5, 0.95, AutoSize), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			// Grid.Children.Add(view, left, right, top, bottom) spans cells. These four strips are
			// the top row, the bottom row, the left column and the right column.
			frame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 0, 1);
			frame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 2, 3);
			frame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 3);
			frame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 2, 3, 0, 3);

			var content = new StackLayout();
			frame.Children.Add(content, 1, 1);

			var closeButton = new CloseButtonView { ClickCommand = new RelayCommand(StringTable.GetString(5492), this.Cancel, null, null) };
			// The close button spans columns 1–2 and rows 0–1, so it sits over the top-right
			// corner of the content cell.
			frame.Children.Add(closeButton, 1, 3, 0, 2);

			content.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });
			content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue62.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
			content.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });

			var codenameRow = new StackLayout { Orientation = StackOrientation.Horizontal};

			var codenameTitle = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.CacheEntry53Text.ToUpper(), StringTable.GetString(5490)), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			codenameTitle.VerticalOptions = LayoutOptions.Center;
			codenameRow.Children.Add(codenameTitle);

			this.codenameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.codenameLabel.VerticalOptions = LayoutOptions.Center;
			codenameRow.Children.Add(this.codenameLabel);

			content.Children.Add(codenameRow);
			content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value74.ToUpper(), NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));

			this.errorLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.errorLabel.HorizontalTextAlignment = TextAlignment.Center; this.errorLabel.IsVisible = false;
			content.Children.Add(this.errorLabel);

			// Uses the same bordered-grid pattern with four columns: the star column holds the
			// room name and the 20-unit column holds the chevron.
			this.chatRoomSelector = new Grid {	IsVisible = false, RowSpacing = 10, ColumnSpacing = 10, Padding = new Thickness(0, 0, 0, 10),
									RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }},
									ColumnDefinitions = {  new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }}
			};
			this.chatRoomSelector.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 4, 0, 1);
			this.chatRoomSelector.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 4, 2, 3);
			this.chatRoomSelector.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 3);
			this.chatRoomSelector.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 3, 4, 0, 3);

			this.chatRoomLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry31Text.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.chatRoomLabel.LineBreakMode = LineBreakMode.TailTruncation;
			this.chatRoomSelector.Children.Add(this.chatRoomLabel, 1, 1);

			var chevron = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
			// Rotating the chevron by 90 degrees makes it point down, like a dropdown.
			chevron.Rotation = 90;
			chevron.HeightRequest = 15;
			this.chatRoomSelector.Children.Add(chevron, 2, 1);

			// The tap recognizer is on the whole selector grid, so tapping either the label or the
			// chevron opens the picker.
			this.chatRoomSelector.GestureRecognizers.Add(new TapGestureRecognizer { Command = new RelayCommand(StringTable.GetString(5500), this.ShowChatRoomPicker, null, null) });
			content.Children.Add(this.chatRoomSelector);

			this.chatRoomStatusLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue66, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			content.Children.Add(this.chatRoomStatusLabel);

			// Only made visible by OnChatRoomListChanged when there are no rooms. It navigates to
			// the web chat settings page.
			this.createChatRoomLink = LabelFactory.CreateTappableLabel(SettingsStore.Instance.SettingText513, NamedSize.Medium, SkinColors.Primary1, () => {  
				
				AppContext.Services.Navigation.NavigateTo(NavPages.WebChatSettings, 0, null);  
			
			}, true, false);

			this.createChatRoomLink.HorizontalOptions = LayoutOptions.Center; this.createChatRoomLink.IsVisible = false;
			content.Children.Add(this.createChatRoomLink);

			// Cancel sits in column 0 and confirm in column 2, with a star spacer pushing them to
			// the edges. Row 1 holds their captions.
			this.actionGrid = new Grid {
									RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }},
									ColumnDefinitions = {  new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = GridLength.Auto }}
			};

			var cancelButton = new ActionButton { BordersVisible = false, OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent), Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CANCEL }, WidthRequest = 50, HeightRequest = 50, ClickCommand = new RelayCommand(StringTable.GetString(5505), this.Cancel, null, null) };
			this.actionGrid.Children.Add(cancelButton, 0, 0);

			var cancelLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CancelText, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			cancelLabel.HorizontalTextAlignment = TextAlignment.Center;
			this.actionGrid.Children.Add(cancelLabel, 0, 1);

			var confirmButton = new ActionButton { BordersVisible = false, OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent), Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CONFIRM }, WidthRequest = 50, HeightRequest = 50, ClickCommand = new RelayCommand(StringTable.GetString(5515), this.SendInvite, null, null) };
			this.actionGrid.Children.Add(confirmButton, 2, 0);

			var confirmLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfirmText, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			confirmLabel.HorizontalTextAlignment = TextAlignment.Center;
			this.actionGrid.Children.Add(confirmLabel, 2, 1);

			content.Children.Add(this.actionGrid);

			this.sendingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue23.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.sendingLabel.HorizontalTextAlignment = TextAlignment.Center; this.sendingLabel.IsVisible = false;
			content.Children.Add(this.sendingLabel);

			// Starts at Opacity 0 as well as hidden so that ShowResult can fade it in from
			// transparent.
			this.resultGrid = new Grid {	IsVisible = false, Opacity = 0,
									RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto }},
									ColumnDefinitions = {  new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = GridLength.Auto }}
			};

			this.resultLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.resultLabel.HorizontalTextAlignment = TextAlignment.Center;
			// The result text spans both rows of column 0, beside the Done button and its caption.
			this.resultGrid.Children.Add(this.resultLabel, 0, 1, 0, 2);

			var doneButton = new ActionButton { BordersVisible = false, OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent), Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CONFIRM }, WidthRequest = 50, HeightRequest = 50, ClickCommand = new RelayCommand(StringTable.GetString(5511), this.Done, null, null) };
			this.resultGrid.Children.Add(doneButton, 1, 0);

			var doneLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry03Text, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			doneLabel.HorizontalTextAlignment = TextAlignment.Center;
			doneLabel.HorizontalOptions = LayoutOptions.Center;
			this.resultGrid.Children.Add(doneLabel, 1, 1);

			content.Children.Add(this.resultGrid);

			// The picker is never added to this layout. ShowChatRoomPicker passes it to navigation
			// through SetContext, and a choice comes back through SelectedCallback.
			this.chatRoomPicker = new SelectionLayout { SelectedCallback = new Action<LinkItem>((item) => { this.OnChatRoomSelected(item); })};
		}

		/// <summary>
		/// Binds SelectedPlayer to the codename label, LastChatRoomListChangeUtc to the picker
		/// contents, and LastChatInviteUtc to the invite result. The timestamps act as change
		/// signals that the handlers react to.
		/// </summary>
		private void BindProperties() { this.profileBinder.BindProperty(PropertyNames.NameOf((PlayerViewModel vm) => vm.SelectedPlayer), () => { this.UpdateCodename(); }, true); this.commBinder.BindProperty(PropertyNames.NameOf((MessagingViewModel vm) => vm.LastChatRoomListChangeUtc), () => { this.OnChatRoomListChanged(); }, true); this.commBinder.BindProperty(PropertyNames.NameOf((MessagingViewModel vm) => vm.LastChatInviteUtc), () => { this.OnInviteResult(); }, true); }

		private void ShowChatRoomPicker() { AppContext.Services.Navigation.SetContext(this.chatRoomPicker); }
		/// <summary>
		/// The choice is stored on the shared view model, which is where SendInvite reads it from.
		/// Refresh clears neither it nor the label, so a previous choice carries over.
		/// </summary>
		private void OnChatRoomSelected(LinkItem item) {  this.chatRoomLabel.Text = item.Display; this.commCenter.SelectedChatRoomItem = item; }
		private void SendInvite() { this.errorLabel.IsVisible = false;

			// With no room chosen, the error is faded in and the action buttons stay visible so
			// the user can pick a room and try again.
			if(this.commCenter.SelectedChatRoomItem == null) { this.errorLabel.Text = SettingsStore.Instance.ConfigValue22; AppContext.Services.PropertyNotifier.Notify(() => { this.ShowError(); }, StringTable.GetString(5564)); return; }

			// Hides cancel and confirm until the result arrives. Only the close button stays
			// available meanwhile.
			this.actionGrid.IsVisible = false;

			AppContext.Services.PropertyNotifier.Notify(() => { this.ShowSending(); }, StringTable.GetString(5534));

			// Sends the chosen item's Value with the player's codename. The outcome comes back
			// through LastChatInviteUtc to OnInviteResult.
			this.commCenter.inviteToChatRoom(this.commCenter.SelectedChatRoomItem.Value, this.profile.SelectedPlayer.Codename);
		}
		/// <summary>
		/// ShowSending, ShowError and ShowResult share one pattern. Opacity is set to 0 before the
		/// view becomes visible so it does not flash at full opacity, then it fades to 1 over 250
		/// ms, and the callback sets Opacity to 1 directly.
		/// </summary>
		private void ShowSending() { this.sendingLabel.Opacity = 0; this.sendingLabel.IsVisible = true; SafeTaskRunner.RunSafelyWithCallback(async () => { await this.sendingLabel.FadeTo(1, 250, Easing.CubicInOut); }, () => { this.sendingLabel.Opacity = 1; }); }
		private void ShowError() { this.errorLabel.Opacity = 0; this.errorLabel.IsVisible = true; SafeTaskRunner.RunSafelyWithCallback(async () => { await this.errorLabel.FadeTo(1, 250, Easing.CubicInOut); }, () => { this.errorLabel.Opacity = 1; }); }
		private void ShowResult() { this.resultGrid.Opacity = 0; this.resultGrid.IsVisible = true; SafeTaskRunner.RunSafelyWithCallback(async () => { await this.resultGrid.FadeTo(1, 250, Easing.CubicInOut); }, () => { this.resultGrid.Opacity = 1; }); }
		/// <summary>
		/// The Cancel button, the close button and Done all end in Close.
		/// </summary>
		private void Cancel() { this.Close(); }
		private void Done() { this.Close(); }
		
		/// <summary>
		/// A modal instance schedules a launch check and stays visible, while a non-modal one just
		/// hides itself. Both return navigation to the Profile page.
		/// </summary>
		internal void Close() { if(this.isModal) { AppContext.Services.Navigation.ScheduleLaunchCheck(); } else { this.IsVisible = false; } AppContext.Services.Navigation.ShowPage(NavPages.Profile); }
		
		private void UpdateCodename() { if(this.profile.SelectedPlayer != null) { this.codenameLabel.Text = this.profile.SelectedPlayer.Codename; } }
		private void OnChatRoomListChanged() {
			// A null list and an empty list are treated alike. Only a list with at least one room
			// fills the picker and swaps the status text for the selector.
			if(this.commCenter.ChatRoomList != null && this.commCenter.ChatRoomList.Count > 0) {
				this.chatRoomPicker.Items = this.commCenter.ChatRoomList;
				this.chatRoomStatusLabel.IsVisible = false;
				this.chatRoomSelector.IsVisible = true;
				return;
			}
			
			// Otherwise the status text changes to the no-rooms message and the create link is
			// shown. The selector keeps the hidden state Refresh gave it.
			this.chatRoomStatusLabel.Text = SettingsStore.Instance.ConfigValue21;

			this.createChatRoomLink.IsVisible = true;
		}
		/// <summary>
		/// Hides the sending label and colours the result Success or Alert1 depending on
		/// InviteSuccess. The action grid stays hidden, so Done or close is the way out.
		/// </summary>
		private void OnInviteResult() { this.sendingLabel.IsVisible = false;

			if(this.commCenter.InviteSuccess) { this.resultLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Success); } else { this.resultLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1); }
			
			this.resultLabel.Text = this.commCenter.InviteMessage; 
			
			AppContext.Services.PropertyNotifier.Notify(() => { this.ShowResult(); }, StringTable.GetString(5570));
		}
	}
}
