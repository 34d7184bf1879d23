/*
 * Builds and drives a messaging settings screen that is bound to the game state's comm center view
 * model. The first Initialize call builds the layout once and then binds it; every call asks for
 * fresh comm settings and shows the chat settings page. The layout is a single-column, 19-row grid
 * inside a scroll view, with a back button laid over its top-left corner. Property binder
 * callbacks keep the refresh indicators, the preview colours, the blocked-player list, the
 * appealable-abuse list and the wire status labels in step with the view model. Buttons call back
 * into the view model's refresh, block and dispatch methods. The label and list fields are created
 * in BuildLayout and read by those callbacks, so BuildLayout has to run before BindViewModel.
 */
namespace App {
	using Zennorio.Client.Enums;
	using Zennorio.Client.Events;
	using Zennorio.Client.Models.Svc;
	using Xamarin.Forms;

	internal class SettingsView : AbsoluteLayout {
		/// <summary>
		/// Set once, on the first Initialize, and read by every handler and button action
		/// afterwards.
		/// </summary>
		private MessagingViewModel viewModel;
		/// <summary>
		/// Wraps the view model so that its property changes can be routed to the handlers
		/// registered in BindViewModel.
		/// </summary>
		private PropertyBinder binder;
		/// <summary>
		/// Sample post showing the player's codename. Its text and background colours follow the
		/// view model's selected colours.
		/// </summary>
		private PostView previewPost;
		private CheckBox privateMessagesCheckBox;
		private Label blockedPlayersTitle;
		private StackLayout blockedPlayersList;
		private Label abusesTitle;
		private StackLayout abusesList;
		private Label wireStatusHeader;
		private Label wireStatusTitleLabel;
		private Label abuseCountLabel;
		private Label falseReportLabel;
		private Label wireStatusLabel;
		private Label chatUpgradesRefreshingLabel;
		private Label commSettingsRefreshingLabel;
		/// <summary>
		/// Replaced with a new page on every press of the customize button.
		/// </summary>
		private ChatCustomizationPage customizationPage;
		/// <summary>
		/// Guards the one-time build, so repeated Initialize calls reuse the existing controls and
		/// bindings rather than stacking duplicate ones.
		/// </summary>
		private bool initialized;

		internal SettingsView() {
		}

		/// <summary>
		/// Can be called many times: only the first call builds and binds, while the refresh,
		/// visibility and navigation steps run on every call.
		/// </summary>
		internal void Initialize() {
			if(!initialized) {
				initialized = true;
				viewModel = AppContext.GameState.CommCenter;
				binder = new PropertyBinder(viewModel);
				BuildLayout();
				BindViewModel();
			}

			// The results of this request reach the screen through the LastCommSettingsResponseUtc
			// binding, which runs OnCommSettingsResponse.
			viewModel.refreshCommSettings();
			IsVisible = true;
			AppContext.Services.Navigation.ShowPage(NavPages.Chat_Settings);
		}

		private void BuildLayout() {
			BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
			base.GestureRecognizers.Add(new TapGestureRecognizer() {
				Command = new RelayCommand(StringTable.GetString(5070), OnBackgroundTapped)
				});
			// Each Children.Add below names its row: 0–1 chat header and divider, 2
			// upgrade-refresh label, 3 preview, 4 customize, 5–6 comm header and divider, 7
			// comm-refresh label, 8 private messages, 9 save, 10–11 blocked players, 12–13 abuses,
			// 14–18 wire status. Adding or removing a row means shifting every index after it.
			var grid = new Grid {
				ColumnDefinitions =
						{
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						},
				RowDefinitions =
						{
							new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
							new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute) },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto },

						},
			};

			// Three columns hold the icon (25 wide), the title (the remaining width) and the
			// refresh button (40 wide).
			var chatHeader = new Grid {
				RowDefinitions =
						{
							new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
						},
				ColumnDefinitions =
						{
							new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) },
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
							new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
						},
			};
			chatHeader.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_MENU_SETTINGS, false), 0, 0);
			var chatTitle = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value73.ToUpper(), NamedSize.Large, SkinColors.Primary1);
			chatTitle.VerticalOptions = LayoutOptions.Center;
			chatHeader.Children.Add(chatTitle, 1, 0);
			var refreshUpgradesButton = new ActionButton {
				BordersVisible = false,
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_REFRESH },
				ClickCommand = new RelayCommand(StringTable.GetString(5065), RefreshChatUpgrades),
			};
			chatHeader.Children.Add(refreshUpgradesButton, 2, 0);
			grid.Children.Add(chatHeader, 0, 0);
			grid.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill }, 0, 1);

			// Starts hidden; OnRefreshingChatUpgradesChanged shows it while RefreshingChatUpgrades
			// is true.
			chatUpgradesRefreshingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue62.ToUpper(), NamedSize.Default, SkinColors.Foreground1);
			chatUpgradesRefreshingLabel.IsVisible = false;
			grid.Children.Add(chatUpgradesRefreshingLabel, 0, 2);

			previewPost = new PostView(false) {
				Text = AppContext.GameState.Hud.Codename,
				Tags = new string[] { SettingsStore.Instance.SettingText0411 },
				ShowIcons = true,
				Margin = new Thickness(1),
			};
			// A null selection leaves the PostView's default colour in place. The same null checks
			// are repeated in the colour-change handlers.
			if(viewModel.SelectedForegroundColor != null) previewPost.TextColor = Color.FromHex(viewModel.SelectedForegroundColor.Value);
			if(viewModel.SelectedBackgroundColor != null) previewPost.BackgroundColor = Color.FromHex(viewModel.SelectedBackgroundColor.Value);
			// The BoxView and the preview share row 3. The BoxView is added first, so it is drawn
			// behind, and the preview's 1-unit margin lets it show as a Primary1 border.
			grid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3);
			grid.Children.Add(previewPost, 0, 3);

			var customizeButton = new ActionButton {
				HeightRequest = 30,
				Content = SettingsStore.Instance.SettingText0511,
				HorizontalOptions = LayoutOptions.End,
				ClickCommand = new RelayCommand(StringTable.GetString(5101), OpenChatCustomization),
				Margin = new Thickness(0, 0, 0, 20),
			};
			grid.Children.Add(customizeButton, 0, 4);

			var commHeader = new Grid {
				RowDefinitions =
						{
							new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
						},
				ColumnDefinitions =
						{
							new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) },
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
							new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
						},
			};
			commHeader.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_MENU_SETTINGS, false), 0, 0);
			var commTitle = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting07Value2.ToUpper(), NamedSize.Large, SkinColors.Primary1);
			commTitle.VerticalOptions = LayoutOptions.Center;
			commHeader.Children.Add(commTitle, 1, 0);
			var refreshCommButton = new ActionButton {
				BordersVisible = false,
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_REFRESH },
				ClickCommand = new RelayCommand(StringTable.GetString(5063), RefreshCommSettings),
			};
			commHeader.Children.Add(refreshCommButton, 2, 0);
			grid.Children.Add(commHeader, 0, 5);
			grid.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill }, 0, 6);

			// Uses the same text as the chat upgrades refreshing label, but it follows
			// RefreshingCommSettings.
			commSettingsRefreshingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue62.ToUpper(), NamedSize.Default, SkinColors.Foreground1);
			commSettingsRefreshingLabel.IsVisible = false;
			grid.Children.Add(commSettingsRefreshingLabel, 0, 7);

			var privateMessagesRow = new Grid {
				ColumnDefinitions =
						{
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
							new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
						},
				RowDefinitions =
						{
							new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
						},
			};
			var privateMessagesLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText692, NamedSize.Default, SkinColors.Foreground1);
			privateMessagesLabel.VerticalTextAlignment = TextAlignment.Center;
			privateMessagesRow.Children.Add(privateMessagesLabel, 0, 0);
			// Ticking the box sends nothing by itself; its state is only sent when the save button
			// below is pressed. OnCommSettingsResponse overwrites it from EnableP2PMessages.
			privateMessagesCheckBox = new CheckBox { HeightRequest = 30, WidthRequest = 30 };
			privateMessagesRow.Children.Add(privateMessagesCheckBox, 1, 0);
			grid.Children.Add(privateMessagesRow, 0, 8);

			var saveButton = new ActionButton {
				HeightRequest = 30,
				Content = SettingsStore.Instance.Setting38Text2.ToUpper(),
				ClickCommand = new RelayCommand(StringTable.GetString(5079), TogglePrivateMessages),
				HorizontalOptions = LayoutOptions.Center,
			};
			grid.Children.Add(saveButton, 0, 9);

			// Stays hidden until SyncBlockedPlayers finds at least one blocked player.
			blockedPlayersTitle = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting40Text2.ToUpper(), NamedSize.Medium, SkinColors.Foreground1);
			blockedPlayersTitle.IsVisible = false;
			grid.Children.Add(blockedPlayersTitle, 0, 10);
			blockedPlayersList = new StackLayout();
			grid.Children.Add(blockedPlayersList, 0, 11);

			// Stays hidden until a comm settings response contains abuses that can be appealed.
			abusesTitle = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting41Text2.ToUpper(), NamedSize.Medium, SkinColors.Foreground1);
			abusesTitle.IsVisible = false;
			grid.Children.Add(abusesTitle, 0, 12);
			abusesList = new StackLayout();
			grid.Children.Add(abusesList, 0, 13);

			wireStatusHeader = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting39Text2.ToUpper(), NamedSize.Medium, SkinColors.Foreground1);
			wireStatusHeader.IsVisible = false;
			grid.Children.Add(wireStatusHeader, 0, 14);
			// The four wire status labels start empty and are filled by OnCommSettingsResponse.
			wireStatusTitleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1);
			grid.Children.Add(wireStatusTitleLabel, 0, 15);
			abuseCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1);
			grid.Children.Add(abuseCountLabel, 0, 16);
			falseReportLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1);
			grid.Children.Add(falseReportLabel, 0, 17);
			wireStatusLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1);
			grid.Children.Add(wireStatusLabel, 0, 18);

			// The 40-unit top padding keeps the grid's first row below the 30-high back button
			// laid over it.
			var scroll = new ScrollView() {
				Padding = new Thickness(10, 40, 10, 0),
				Content = grid,
			};
			// With AbsoluteLayoutFlags.All, the rectangle (0, 0, 1, 1) is proportional, so the
			// scroll view fills the whole layout.
			base.Children.Add(scroll, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

			var backButton = new ImageLabelRow {
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.Start,
				Image = ImageEnum.ICN_DOUBLE_ARROW,
				Text = SettingsStore.Instance.Setting51Value.ToUpper(),
				ClickCommand = new RelayCommand(StringTable.GetString(5087), GoBack),
			};
			// Added after the scroll view so it is drawn on top of it. It sits at the origin and
			// sizes itself to its content.
			base.Children.Add(backButton, new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.None);
		}

		private void OnBackgroundTapped() {
		}

		/// <summary>
		/// The first four handlers mirror state the view model already holds, and InvokeAll runs
		/// between them and the last two. The blocked-player, abuse and wire status sections are
		/// filled from the handlers keyed on the response timestamps.
		/// </summary>
		private void BindViewModel() {
			binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(p => p.RefreshingCommSettings), OnRefreshingCommSettingsChanged, true);
			binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(p => p.RefreshingChatUpgrades), OnRefreshingChatUpgradesChanged, true);
			binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(p => p.SelectedForegroundColor), OnForegroundColorChanged, true);
			binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(p => p.SelectedBackgroundColor), OnBackgroundColorChanged, true);
			binder.InvokeAll();
			binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(p => p.LastBlockMessagingResponseUtc), OnBlockMessagingResponse, true);
			binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(p => p.LastCommSettingsResponseUtc), OnCommSettingsResponse, true);
		}

		/// <summary>
		/// Rebuilds the list from scratch on each call. A null or empty BlockedPlayers hides both
		/// the title and the list. For example, with two blocked players it builds two rows and
		/// shows both controls.
		/// </summary>
		private void SyncBlockedPlayers() {
			blockedPlayersList.Children.Clear();
			if(viewModel.BlockedPlayers != null && viewModel.BlockedPlayers.Count > 0) {
				foreach(var blockedPlayer in viewModel.BlockedPlayers) {
					var row = new Grid {
						RowDefinitions =
						{
							new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
						},
						ColumnDefinitions =
						{
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
							new ColumnDefinition { Width = GridLength.Auto },
						},
					};
					var nameLabel = LabelFactory.CreateNamedLabel(blockedPlayer.Codename, NamedSize.Default, SkinColors.Foreground1);
					nameLabel.VerticalTextAlignment = TextAlignment.Center;
					nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
					var unblockButton = new ActionButton {
						HeightRequest = 30,
						Content = SettingsStore.Instance.Setting42Text2.ToUpper(),
						ClickCommand = new RelayCommand(StringTable.GetString(5093), () => UnblockPlayer(blockedPlayer.PlayerId))
					};
					row.Children.Add(nameLabel, 0, 0);
					row.Children.Add(unblockButton, 1, 0);
					blockedPlayersList.Children.Add(row);
				}

				blockedPlayersTitle.IsVisible = true;
				blockedPlayersList.IsVisible = true;
				return;
			}

			blockedPlayersList.IsVisible = false;
			blockedPlayersTitle.IsVisible = false;
		}

		/// <summary>
		/// Sends the id to the view model's blockMessagingForPlayer. The list is redrawn when the
		/// view model updates LastBlockMessagingResponseUtc.
		/// </summary>
		private void UnblockPlayer(int playerId) { viewModel.blockMessagingForPlayer(playerId); }

		/// <summary>
		/// Expects a non-null AbusesThatCanBeAppealed; its only caller checks for null and a count
		/// greater than zero first. It clears the old rows before adding new ones, so repeated
		/// responses do not pile up rows.
		/// </summary>
		private void SyncAbuses() {
			abusesTitle.IsVisible = true;
			abusesList.Children.Clear();
			foreach(ReportedAbuse abuse in viewModel.AbusesThatCanBeAppealed) {
				var row = new Grid {
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = GridLength.Auto },
					},
				};
				// The badge is 30 wide, matching the first column, and shows the reported player's
				// image.
				var badge = new StatusBadge(30) { ImageSource = abuse.ToPlayerImageUrl };
				var nameLabel = LabelFactory.CreateNamedLabel(abuse.ToPlayerCodename, NamedSize.Default, SkinColors.Foreground1);
				nameLabel.VerticalTextAlignment = TextAlignment.Center;
				nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
				var appealButton = new ActionButton {
					HeightRequest = 30,
					Content = SettingsStore.Instance.Setting24Text2.ToUpper(),
					ClickCommand = new RelayCommand(StringTable.GetString(5112), () => OpenMessageReport(abuse.MessageId))
				};
				row.Children.Add(badge, 0, 0);
				row.Children.Add(nameLabel, 1, 0);
				row.Children.Add(appealButton, 2, 0);
				abusesList.Children.Add(row);
			}

			abusesList.IsVisible = true;
		}

		/// <summary>
		/// Builds the report page for one message and hands it to the navigation service's
		/// SetContext.
		/// </summary>
		private void OpenMessageReport(string messageId) {
			var page = new MessageReportPage(messageId);
			AppContext.Services.Navigation.SetContext(page);
		}

		/// <summary>
		/// Sends the current checkbox state, not a flipped value, so pressing the button twice
		/// sends the same value twice.
		/// </summary>
		private void TogglePrivateMessages() { viewModel.setDispatchAutoRead(privateMessagesCheckBox.IsChecked); }

		private void OpenChatCustomization() {
			// Each press creates and initializes a new page, and the field then holds only the
			// latest one.
			customizationPage = new ChatCustomizationPage();
			customizationPage.Initialize();
		}

		private void RefreshChatUpgrades() { viewModel.refreshChatUpgrades(); }

		private void RefreshCommSettings() { viewModel.refreshCommSettings(); }

		/// <summary>
		/// Leaves this view's IsVisible unchanged and only asks navigation to schedule its launch
		/// check.
		/// </summary>
		private void GoBack() { AppContext.Services.Navigation.ScheduleLaunchCheck(); }

		/// <summary>
		/// Shows the comm-refresh label exactly while RefreshingCommSettings is true.
		/// </summary>
		private void OnRefreshingCommSettingsChanged() { commSettingsRefreshingLabel.IsVisible = viewModel.RefreshingCommSettings; }

		private void OnRefreshingChatUpgradesChanged() { chatUpgradesRefreshingLabel.IsVisible = viewModel.RefreshingChatUpgrades; }

		/// <summary>
		/// A change to null keeps the last colour applied, because only non-null values are passed
		/// to Color.FromHex.
		/// </summary>
		private void OnForegroundColorChanged() {
			if(viewModel.SelectedForegroundColor != null) previewPost.TextColor = Color.FromHex(viewModel.SelectedForegroundColor.Value);
		}

		private void OnBackgroundColorChanged() {
			if(viewModel.SelectedBackgroundColor != null) previewPost.BackgroundColor = Color.FromHex(viewModel.SelectedBackgroundColor.Value);
		}

		private void OnBlockMessagingResponse() { SyncBlockedPlayers(); }

		/// <summary>
		/// Runs after each comm settings response and refreshes every section that depends on it.
		/// Each optional label is cleared as well as hidden, so text from an earlier response
		/// cannot reappear later.
		/// </summary>
		private void OnCommSettingsResponse() {
			privateMessagesCheckBox.IsChecked = viewModel.EnableP2PMessages;
			SyncBlockedPlayers();
			// With a null or empty list, the else branch clears rows left from an earlier response
			// and hides the section.
			if(viewModel.AbusesThatCanBeAppealed != null && viewModel.AbusesThatCanBeAppealed.Count > 0)
				SyncAbuses();
			else {
				abusesList.Children.Clear();
				abusesList.IsVisible = false;
				abusesTitle.IsVisible = false;
			}

			// Shown on the first response and never hidden again in this class.
			wireStatusHeader.IsVisible = true;
			wireStatusTitleLabel.Text = viewModel.WireStatusTitle;
			// For example, if one response sets ShowAbuseCountText to true and the next sets it to
			// false, the second response empties the label and hides it.
			if(viewModel.ShowAbuseCountText) {
				abuseCountLabel.Text = viewModel.AbuseCountText;
				abuseCountLabel.IsVisible = true;
			} else {
				abuseCountLabel.Text = string.Empty;
				abuseCountLabel.IsVisible = false;
			}

			if(viewModel.ShowFalseReportText) {
				falseReportLabel.Text = viewModel.FalseReportText;
				falseReportLabel.IsVisible = true;
			} else {
				falseReportLabel.Text = string.Empty;
				falseReportLabel.IsVisible = false;
			}

			// Set unconditionally, so the status always reflects the latest response.
			wireStatusLabel.Text = viewModel.WireStatus;
		}
	}
}
