/*
 * A registration step built as an absolute layout over the shared registration view model. The
 * first ShowPage builds the controls and binds them to the view model; later calls only show the
 * view and navigate again. The check-zone button asks the view model to check the zone, and bound
 * callbacks show or hide the faction, terms and button rows as ZoneCheckSuccess and
 * ZoneCheckInProgress change. Submit copies the form values into the view model and starts
 * registration in the background. A change to LastRegisterDateUtc marks the end of registration,
 * shows any validation text and re-enables the register button if registration failed.
 */
using System;
using Xamarin.Forms;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using System.Threading.Tasks;

namespace App
{
	/// <summary>
	/// The three actions given to the constructor are the caller's back, next and register
	/// handlers. They run from the header arrow, the next button and the bottom tappable label.
	/// </summary>
	internal class RegistrationPage3 : AbsoluteLayout, IDisposable
	{
		/// <summary>
		/// Stays null until the first ShowPage, along with the binder and every control field, so
		/// no handler here may run before then.
		/// </summary>
		private RegistrationViewModel viewModel;
		private PropertyBinder binder;
		private Action backAction;
		private Action nextAction;
		private Action registerClickAction;
		private Label zoneStatusLabel;
		private Grid factionGrid;
		private Grid termsGrid;
		private CachedImageView factionImage;
		private Label codenameLabel;
		private Label factionLabel;
		private CheckBox termsCheckBox;
		private Label termsValidationLabel;
		private Label validationMessageLabel;
		private ActionButton registerButton;
		private ActionButton nextButton;
		private ActionButton checkZoneButton;
		private RegistrationPage registrationOverlay;
		/// <summary>
		/// Guards against building the layout and binding the view model more than once when
		/// ShowPage runs again.
		/// </summary>
		private bool isLoaded;

		/// <summary>
		/// Builds no controls here, and the view starts hidden, so Children stays empty until
		/// ShowPage.
		/// </summary>
		internal RegistrationPage3(Action act, Action next, Action registerClick)
		{
			backAction = act;
			nextAction = next;
			registerClickAction = registerClick;
			IsVisible = false;
		}

		internal void ShowPage()
		{
			if (!this.isLoaded)
			{
				this.isLoaded = true;
				this.viewModel = AppContext.GameState.Registration2;
				this.binder = new PropertyBinder(this.viewModel);
				// The layout must be built before binding, because InvokeAll in BindViewModel runs
				// handlers that write to the labels and grids created here.
				this.BuildLayout();
				this.BindViewModel();
			}
			IsVisible = true;
			// Runs on every call, not just the first. OnBack is passed as the result callback.
			AppContext.Services.Navigation.NavigateWithResult(NavPages.WelcomeFour, this, new Action<int>(this.OnBack));
		}

		/// <summary>
		/// The int result is ignored, and any result is treated as going back.
		/// </summary>
		private void OnBack(int assign)
		{
			this.backAction();
		}

		/// <summary>
		/// Lays out a title row and a scrolling form row, then adds a full-size overlay on top of
		/// both.
		/// </summary>
		private void BuildLayout()
		{
			this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

			Grid headerGrid = new Grid
			{
				Margin = new Thickness(10.0),
				ColumnDefinitions = { new ColumnDefinition
				{
					Width = new GridLength(1.0, GridUnitType.Star)
				} },
				RowDefinitions =
				{
					new RowDefinition
					{
						// Sets the title row to the padded large-font height plus 10, so the large
						// title and its underline fit in the row.
						Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Large) + 10.0, GridUnitType.Absolute)
					},
					new RowDefinition
					{
						Height = new GridLength(1.0, GridUnitType.Star)
					}
				}
			};
			// The title, its underline and the back arrow all go into cell 0,0 and overlap. The
			// arrow stays at the left edge because of HorizontalOptions Start.
			headerGrid.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.Setting22Text.ToUpper(), NamedFontSize = NamedSize.Large,
				HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center
			}, 0, 0);
			headerGrid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				HeightRequest = 1.0,
				VerticalOptions = LayoutOptions.End
			}, 0, 0);
			headerGrid.Children.Add(new ActionButton
			{
				HorizontalOptions = LayoutOptions.Start, WidthRequest = 40.0, HeightRequest = 30.0,
				BordersVisible = false, OverlayColor = Color.Transparent,
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_DOUBLE_ARROW, HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5.0)
				},
				ClickCommand = new RelayCommand(StringTable.GetString(29653), this.backAction, null, null)
			}, 0, 0);

			// Defines eleven rows: intro, zone title, zone status, check-zone button, faction,
			// terms warning, terms, validation message, next button, register button (the star row
			// that takes spare height) and the register link (50 units).
			Grid formGrid = new Grid
			{
				ColumnDefinitions = { new ColumnDefinition
				{
					Width = new GridLength(1.0, GridUnitType.Star)
				} },
				RowDefinitions =
				{
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = new GridLength(1.0, GridUnitType.Star)
					},
					new RowDefinition
					{
						Height = new GridLength(50.0, GridUnitType.Absolute)
					}
				}
			};

			Label introLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue27, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			formGrid.Children.Add(introLabel, 0, 0);

			Label zoneTitleLabel = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.SettingText563, StringTable.GetString(29651)), NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			zoneTitleLabel.Margin = new Thickness(0.0, 10.0, 0.0, 0.0);
			formGrid.Children.Add(zoneTitleLabel, 0, 1);

			this.zoneStatusLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting21Text, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.zoneStatusLabel.HorizontalTextAlignment = TextAlignment.Center;
			this.zoneStatusLabel.VerticalTextAlignment = TextAlignment.Center;
			formGrid.Children.Add(this.zoneStatusLabel, 0, 2);

			// Stays hidden until a failed zone check shows it as a retry.
			this.checkZoneButton = new ActionButton
			{
				IsVisible = false, VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50.0,
				Content = SettingsStore.Instance.Setting50Value.ToUpper(),
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
				ClickCommand = new RelayCommand(StringTable.GetString(29688), new Action(this.CheckZone), null, null)
			};
			formGrid.Children.Add(this.checkZoneButton, 0, 3);

			// Hidden until the zone check succeeds. Its two rows of 25 units hold the codename and
			// the faction.
			this.factionGrid = new Grid
			{
				IsVisible = false,
				Margin = new Thickness(0.0, 0.0, 0.0, 5.0),
				ColumnDefinitions =
				{
					new ColumnDefinition
					{
						Width = new GridLength(50.0, GridUnitType.Absolute)
					},
					new ColumnDefinition
					{
						Width = GridLength.Auto
					},
					new ColumnDefinition
					{
						Width = new GridLength(1.0, GridUnitType.Star)
					}
				},
				RowDefinitions =
				{
					new RowDefinition
					{
						Height = new GridLength(25.0, GridUnitType.Absolute)
					},
					new RowDefinition
					{
						Height = new GridLength(25.0, GridUnitType.Absolute)
					}
				}
			};
			this.factionImage = new CachedImageView(false)
			{
				Margin = new Thickness(0.0, 4.0)
			};
			// The four-index overload spans columns 0 to 1 and rows 0 to 2, so the image fills the
			// 50-unit column for both rows.
			this.factionGrid.Children.Add(this.factionImage, 0, 1, 0, 2);
			this.factionGrid.Children.Add(LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.Text103.ToUpper(), StringTable.GetString(29651)), NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 0);
			this.codenameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.factionGrid.Children.Add(this.codenameLabel, 2, 0);
			this.factionGrid.Children.Add(LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.Value40.ToUpper(), StringTable.GetString(29651)), NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.End, TextAlignment.Start), 1, 1);
			this.factionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.factionGrid.Children.Add(this.factionLabel, 2, 1);
			formGrid.Children.Add(this.factionGrid, 0, 4);

			this.termsValidationLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting27Text, NamedSize.Medium, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.termsValidationLabel.IsVisible = false;
			formGrid.Children.Add(this.termsValidationLabel, 0, 5);

			// Hidden until the zone check succeeds. The checkbox spans both 20-unit rows, with the
			// terms text above and the link below it.
			this.termsGrid = new Grid
			{
				IsVisible = false,
				ColumnSpacing = 10.0,
				Padding = new Thickness(0.0, 20.0),
				ColumnDefinitions =
				{
					new ColumnDefinition
					{
						Width = new GridLength(30.0, GridUnitType.Absolute)
					},
					new ColumnDefinition
					{
						Width = new GridLength(1.0, GridUnitType.Star)
					}
				},
				RowDefinitions =
				{
					new RowDefinition
					{
						Height = new GridLength(20.0, GridUnitType.Absolute)
					},
					new RowDefinition
					{
						Height = new GridLength(20.0, GridUnitType.Absolute)
					}
				}
			};
			this.termsCheckBox = new CheckBox
			{
				HeightRequest = 25.0, WidthRequest = 25.0, VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			this.termsGrid.Children.Add(this.termsCheckBox, 0, 1, 0, 2);
			Label termsLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting26Text, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
			termsLabel.LineBreakMode = LineBreakMode.WordWrap;
			this.termsGrid.Children.Add(termsLabel, 1, 0);
			View termsLink = LabelFactory.CreateTappableLabel(SettingsStore.Instance.CacheEntry52Text, NamedSize.Small, SkinColors.Primary1, new Action(this.OpenTermsOfUse), true, false);
			this.termsGrid.Children.Add(termsLink, 1, 1);
			formGrid.Children.Add(this.termsGrid, 0, 6);

			this.validationMessageLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.validationMessageLabel.IsVisible = false;
			formGrid.Children.Add(this.validationMessageLabel, 0, 7);

			// Created before the next button but placed in row 9, below it. Grid position comes
			// from the row index, not from the order children are added.
			this.registerButton = new ActionButton
			{
				IsVisible = false, VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50.0,
				Content = SettingsStore.Instance.Setting25Text.ToUpper(),
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary3),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				ClickCommand = new RelayCommand(StringTable.GetString(29675), new Action(this.Submit), null, null)
			};
			formGrid.Children.Add(this.registerButton, 0, 9);

			this.nextButton = new ActionButton
			{
				IsVisible = false, VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50.0,
				Content = SettingsStore.Instance.Setting24Text.ToUpper(),
				ClickCommand = new RelayCommand(StringTable.GetString(29664), this.nextAction, null, null)
			};
			formGrid.Children.Add(this.nextButton, 0, 8);

			View registerLink = LabelFactory.CreateTappableLabel(SettingsStore.Instance.SettingValue41.ToUpper(), NamedSize.Medium, SkinColors.Primary1, this.registerClickAction, true, false);
			registerLink.HorizontalOptions = LayoutOptions.Center;
			registerLink.VerticalOptions = LayoutOptions.Center;
			formGrid.Children.Add(registerLink, 0, 10);

			headerGrid.Children.Add(new ScrollView
			{
				Content = formGrid
			}, 0, 1);

			// With AbsoluteLayoutFlags.All, the rectangle 0,0,1,1 is proportional, so the header
			// grid fills the whole layout.
			Children.Add(headerGrid,
			new Rectangle(0.0, 0.0, 1.0, 1.0),
			AbsoluteLayoutFlags.All);

			this.registrationOverlay = new RegistrationPage
			{
				IsVisible = false
			};
			// Added last, so it is drawn above the form when visible.
			Children.Add(this.registrationOverlay, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
		}

		/// <summary>
		/// Only the zone and faction bindings exist when InvokeAll runs. The progress and
		/// registration-date bindings are added after it.
		/// </summary>
		private void BindViewModel()
		{
			this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(x => x.ZoneCheckSuccess), new Action(this.OnZoneCheckChanged), true);
			this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(x => x.SelectedFaction), new Action(this.OnFactionChanged), true);
			this.binder.InvokeAll();
			this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(x => x.ZoneCheckInProgress), new Action(this.OnZoneCheckProgressChanged), true);
			this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(x => x.LastRegisterDateUtc), new Action(this.OnRegistrationCompleted), true);
		}

		/// <summary>
		/// One label covers both the age flag and the terms flag, because a single checkbox sets
		/// both. The message text is replaced only while it is shown, so the hidden label can keep
		/// old text.
		/// </summary>
		private void UpdateValidation()
		{
			this.termsValidationLabel.IsVisible = this.viewModel.ShowAgeValidation || this.viewModel.ShowTermsOfServiceValidation;
			if (this.viewModel.ShowValidationMessage)
			{
				this.validationMessageLabel.Text = this.viewModel.ValidationMessage;
			}
			this.validationMessageLabel.IsVisible = this.viewModel.ShowValidationMessage;
		}

		private void OpenTermsOfUse()
		{
			AppContext.Services.Navigation.NavigateTo(NavPages.TermsOfUse, 0, null);
		}

		/// <summary>
		/// Turns the register button off so repeated taps are blocked. OnRegistrationCompleted
		/// turns it back on only after a failure.
		/// </summary>
		private void Submit()
		{
			this.registerButton.IsActive = false;
			this.registrationOverlay.EnsureLoaded();
			// The suggested codename becomes the codename, and TempPassword fills both the
			// password and its confirmation, so those two always match.
			this.viewModel.Codename = this.viewModel.SuggestedCodename;
			this.viewModel.Password = RegistrationViewModel.TempPassword;
			this.viewModel.Confirm = RegistrationViewModel.TempPassword;
			// The one checkbox sets both AgeVerified and TermsOfServiceVerified, so the two are
			// always equal.
			this.viewModel.AgeVerified = this.termsCheckBox.IsChecked;
			this.viewModel.TermsOfServiceVerified = this.termsCheckBox.IsChecked;
			Func<Task> actFunc = new Func<Task>(this.RegisterAsync);
			string text = StringTable.GetString(29681);
			// The task is not awaited, so Submit returns at once. Any fault is handed to
			// SafeTaskRunner with Error severity.
			SafeTaskRunner.FireAndForget(actFunc, text, LogSeverityEnum.Error);
		}

		/// <summary>
		/// Resets the label to the neutral color and pending text before the new check, because a
		/// failed check left it in Alert1 with failure text.
		/// </summary>
		private void CheckZone()
		{
			this.zoneStatusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
			this.zoneStatusLabel.Text = SettingsStore.Instance.Setting21Text;
			this.viewModel.CheckZone();
		}

		/// <summary>
		/// Disposes each child that implements IDisposable, including the overlay if it does, and
		/// then empties Children.
		/// </summary>
		public void Dispose()
		{
			foreach (var child in Children)
			{
				var child3 = child as IDisposable;
				child3?.Dispose();
			}
			Children.Clear();
		}

		/// <summary>
		/// On success, shows the faction, terms, register and next controls, hides the status label
		/// and retry button, and fills in the suggested codename. On failure, shows the failure
		/// text in Alert1 with the retry and next buttons. The next button is shown in both cases.
		/// </summary>
		private void OnZoneCheckChanged()
		{
			if (this.viewModel.ZoneCheckSuccess)
			{
				this.zoneStatusLabel.IsVisible = false;
				this.factionGrid.IsVisible = true;
				this.termsGrid.IsVisible = true;
				this.registerButton.IsVisible = true;
				this.nextButton.IsVisible = true;
				this.codenameLabel.Text = this.viewModel.SuggestedCodename;
				this.checkZoneButton.IsVisible = false;
				return;
			}
			this.zoneStatusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
			this.zoneStatusLabel.Text = SettingsStore.Instance.Setting36Text;
			this.zoneStatusLabel.IsVisible = true;
			this.checkZoneButton.IsVisible = true;
			this.nextButton.IsVisible = true;
		}

		/// <summary>
		/// Faction 2, 1 and 3 each set their own icon and upper-cased name. Any other value leaves
		/// the image and label as they were, which is empty before a faction is first set.
		/// </summary>
		private void OnFactionChanged()
		{
			if (this.viewModel.SelectedFaction == 2)
			{
				this.factionImage.ImageKind = ImageEnum.ICN_S_SM_LG;
				this.factionLabel.Text = SettingsStore.Instance.CacheEntry47Text.ToUpper();
				return;
			}
			if (this.viewModel.SelectedFaction == 1)
			{
				this.factionImage.ImageKind = ImageEnum.ICN_L_SM_LG;
				this.factionLabel.Text = SettingsStore.Instance.SettingValue59.ToUpper();
				return;
			}
			if (this.viewModel.SelectedFaction == 3)
			{
				this.factionImage.ImageKind = ImageEnum.ICN_F_SM_LG;
				this.factionLabel.Text = SettingsStore.Instance.SettingValue26.ToUpper();
				return;
			}
		}

		/// <summary>
		/// Only hides the retry button while a check runs. Nothing here shows it again; a failed
		/// result shows it again through OnZoneCheckChanged.
		/// </summary>
		private void OnZoneCheckProgressChanged()
		{
			if (this.viewModel.ZoneCheckInProgress)
			{
				this.checkZoneButton.IsVisible = false;
			}
		}

		/// <summary>
		/// Runs whenever LastRegisterDateUtc changes, which serves as the completion signal. After
		/// success the register button stays inactive.
		/// </summary>
		private void OnRegistrationCompleted()
		{
			this.UpdateValidation();
			this.registrationOverlay.IsVisible = false;
			this.registrationOverlay.HideInfo();
			if (!this.viewModel.RegistrationSuccess)
			{
				this.registerButton.IsActive = true;
			}
		}

		/// <summary>
		/// Wraps the view model call in a Func&lt;Task&gt; method so Submit can pass it to
		/// FireAndForget.
		/// </summary>
		private async Task RegisterAsync()
		{
			await this.viewModel.RegisterAsync();
		}
	}
}
