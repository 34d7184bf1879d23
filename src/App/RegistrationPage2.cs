/*
 * Shows the second step of registration: a form for codename, password, confirmation and email,
 * with a terms checkbox, bound to the shared registration view model. OnAppearing must run before
 * anything else, because it builds the layout and binding only on its first call. Each call then
 * sets the faction icon, shows the view and registers a back handler with navigation that runs the
 * constructor's callback. Submit copies the checkbox state into the view model and starts
 * registration in the background. When the view model reports a new LastRegisterDateUtc without
 * success, the binder callback re-enables the button and shows the flagged validation labels.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using System;
using Xamarin.Forms;

namespace App
{
	/// <summary>
	/// Starts hidden, and every control field stays null until the first OnAppearing call, so the
	/// handlers below depend on that call having run.
	/// </summary>
	internal class RegistrationPage2 : AbsoluteLayout, IDisposable
	{
		/// <summary>
		/// Taken from AppContext.GameState.Registration2, so this page shares the object and does
		/// not own it.
		/// </summary>
		private RegistrationViewModel viewModel;
		private PropertyBinder binder;
		/// <summary>
		/// Run both by the header's back-arrow button and by the navigation back callback, so the
		/// two back paths behave the same.
		/// </summary>
		private Action onBack;
		private CachedImageView factionIcon;
		private Label codenameValidationLabel;
		private Label passwordValidationLabel;
		private Label confirmValidationLabel;
		private Label emailValidationLabel;
		private Label ageValidationLabel;
		private Label validationMessageLabel;
		private LimitedEntry codenameEntry;
		private LimitedEntry passwordEntry;
		private LimitedEntry confirmEntry;
		private LimitedEntry emailEntry;
		private CheckBox termsCheckBox;
		private AnimatedImageButton submitButton;
		/// <summary>
		/// Full-size overlay added after the form grid, so it is drawn on top of it; it starts
		/// hidden and is hidden again after a failed registration.
		/// </summary>
		private RegistrationPage infoPage;
		private bool isInitialized;

		internal RegistrationPage2(Action onBackAction)
		{
			onBack = onBackAction;
			base.IsVisible = false;
		}

		internal void OnAppearing()
		{
			// BuildLayout must come before BindViewModel, since the binder callback uses
			// submitButton, infoPage and the validation labels that BuildLayout creates.
			if (!isInitialized)
			{
				isInitialized = true;
				var databinding = AppContext.GameState.Registration2;
				viewModel = databinding;
				binder = new PropertyBinder(viewModel);
				// The entry and label bindings use only property names, so they resolve against
				// this context.
				base.BindingContext = viewModel;
				BuildLayout();
				BindViewModel();
			}
			// SelectedFaction is an int compared with the enum values. Any value other than Swarm,
			// Legion or Faceless leaves the icon unchanged, and each branch skips the assignment
			// when the icon already matches.
			if (viewModel.SelectedFaction == (int)FactionEnum.Swarm)
			{
				if (factionIcon.ImageKind != (ImageEnum.ICN_S_SM))
				{
					factionIcon.ImageKind = (ImageEnum.ICN_S_SM);
				}
			}
			else
			{
				if (viewModel.SelectedFaction == (int)FactionEnum.Legion)
				{
					if (factionIcon.ImageKind != (ImageEnum.ICN_L_SM))
					{
						factionIcon.ImageKind = (ImageEnum.ICN_L_SM);
					}
				}
				else
				{
					if (viewModel.SelectedFaction == (int)FactionEnum.Faceless && factionIcon.ImageKind != (ImageEnum.ICN_F_SM))
					{
						factionIcon.ImageKind = (ImageEnum.ICN_F_SM);
					}
				}
			}
			base.IsVisible = true;
			// Registers this view under JoinFaction with OnBackPressed as the result handler; this
			// runs on every appearance, not just the first.
			AppContext.Services.Navigation.NavigateWithResult(NavPages.JoinFaction, this, OnBackPressed);
		}

		/***
		 * Click Backarrow
		 */
		private void OnBackPressed(int page)
		{
			// The page number passed by navigation is ignored.
			onBack();
		}

		/**
		 * Create the View and Actions
		 */
		private void BuildLayout()
		{
			base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
			Grid grid2 = new Grid
			{
				Margin = new Thickness(10.0),
				RowDefinitions = 
				{
					new RowDefinition
					{
						// The header row is sized from the large font plus 10 units, so the title
						// and the 30-unit back button fit in it.
						Height = ThemedLabel.ResolvePaddedFontSize(NamedSize.Large) + 10.0
					},
					new RowDefinition
					{
						Height = new GridLength(1.0, GridUnitType.Star)
					}
				},
				ColumnDefinitions = 
				{
					new ColumnDefinition
					{
						Width = new GridLength(1.0, GridUnitType.Star)
					}
				}
			};
			// The icon, title, underline and back button all share cell (0, 0) and overlap. Their
			// alignments keep them apart: the icon sits at the end, the back button at the start
			// and the underline at the bottom.
			this.factionIcon = new CachedImageView(false)
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 40.0
			};
			grid2.Children.Add(this.factionIcon, 0, 0);
			grid2.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingValue11.ToUpper(),
				NamedFontSize = NamedSize.Large,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			}, 0, 0);
			grid2.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				HeightRequest = 1.0,
				VerticalOptions = LayoutOptions.End
			}, 0, 0);
			// This command calls onBack directly and does not go through navigation.
			grid2.Children.Add(new ActionButton
			{
				HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 40.0,
				HeightRequest = 30.0,
				BordersVisible = false,
				OverlayColor = Color.Transparent,
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_DOUBLE_ARROW,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(5.0)
				},
				ClickCommand = new RelayCommand(StringTable.GetString(25104), onBack, null, null)
			}, 0, 0);
			var stackLayout = new StackLayout();
			stackLayout.Padding = new Thickness(0.0, 0.0, 0.0, 30.0);
			// stackLayout2 is the same stack as stackLayout, with 30 units of bottom padding, and
			// holds the whole scrollable form.
			var stackLayout2 = stackLayout;
			stackLayout2.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Text103.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
			// The validation labels get their text from the view model but start hidden. Only
			// UpdateValidationVisibility changes their visibility, after a failed submit.
			this.codenameValidationLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.codenameValidationLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<RegistrationViewModel>(vm => vm.CodenameValidation));
			this.codenameValidationLabel.IsVisible = false;
			stackLayout2.Children.Add(codenameValidationLabel);
			// Each field's entry is the ToolbarGrid's Header, while the grid itself is what is
			// added to the stack.
			ToolbarGrid entryGrid = new ToolbarGrid();
			this.codenameEntry = entryGrid.Header;
			this.codenameEntry.SetBinding(Entry.TextProperty, PropertyNames.NameOf<RegistrationViewModel>(vm => vm.Codename));
			stackLayout2.Children.Add(entryGrid);
			stackLayout2.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry07Text.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
			this.passwordValidationLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.passwordValidationLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<RegistrationViewModel>(vm => vm.PasswordValidation));
			this.passwordValidationLabel.IsVisible = false;
			stackLayout2.Children.Add(passwordValidationLabel);
			entryGrid = new ToolbarGrid();
			this.passwordEntry = entryGrid.Header;
			this.passwordEntry.IsPassword = true;
			this.passwordEntry.SetBinding(Entry.TextProperty, PropertyNames.NameOf<RegistrationViewModel>(vm => vm.Password));
			stackLayout2.Children.Add(entryGrid);
			stackLayout2.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfirmText.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
			this.confirmValidationLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.confirmValidationLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<RegistrationViewModel>(vm => vm.ConfirmValidation));
			this.confirmValidationLabel.IsVisible = false;
			stackLayout2.Children.Add(confirmValidationLabel);
			entryGrid = new ToolbarGrid();
			this.confirmEntry = entryGrid.Header;
			this.confirmEntry.IsPassword = true;
			this.confirmEntry.SetBinding(Entry.TextProperty, PropertyNames.NameOf<RegistrationViewModel>(vm => vm.Confirm));
			stackLayout2.Children.Add(entryGrid);
			stackLayout2.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue07.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
			// The email and age labels show fixed text from SettingsStore rather than a bound
			// validation string.
			this.emailValidationLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue252.ToUpper(), NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.emailValidationLabel.IsVisible = false;
			stackLayout2.Children.Add(emailValidationLabel);
			entryGrid = new ToolbarGrid();
			this.emailEntry = entryGrid.Header;
			this.emailEntry.SetBinding(Entry.TextProperty, PropertyNames.NameOf<RegistrationViewModel>(vm => vm.Email));
			stackLayout2.Children.Add(entryGrid);
			// A single label covers both the age check and the terms check, since Submit sets both
			// flags from the one checkbox.
			this.ageValidationLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting27Text, NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.ageValidationLabel.IsVisible = false;
			stackLayout2.Children.Add(ageValidationLabel);
			Grid grid = new Grid
			{
				Padding = new Thickness(0.0, 10.0, 0.0, 0.0),
				ColumnDefinitions = 
				{
					new ColumnDefinition
					{
						Width = 30.0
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
						Height = GridLength.Auto
					},
					new RowDefinition
					{
						Height = GridLength.Auto
					}
				}
			};
			termsCheckBox = new CheckBox
			{
				HeightRequest = 25.0,
				WidthRequest = 25.0,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			// This replaces the Center value set just above, so the checkbox aligns with the top
			// of the two text rows it spans.
			termsCheckBox.VerticalOptions = LayoutOptions.Start;
			// Placed with left 0, right 1, top 0, bottom 2, so it fills column 0 across both rows.
			grid.Children.Add(this.termsCheckBox, 0, 1, 0, 2);
			Label label = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting26Text, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			label.LineBreakMode = LineBreakMode.WordWrap;
			grid.Children.Add(label, 1, 0);
			// Tapping this label opens the terms page through ShowTermsOfUse.
			View view = LabelFactory.CreateTappableLabel(SettingsStore.Instance.CacheEntry52Text, NamedSize.Small, SkinColors.Primary1, new Action(ShowTermsOfUse), true, false);
			view.VerticalOptions = LayoutOptions.Center;
			grid.Children.Add(view, 1, 1);
			stackLayout2.Children.Add(grid);
			this.validationMessageLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.validationMessageLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<RegistrationViewModel>(vm => vm.ValidationMessage));
			this.validationMessageLabel.IsVisible = false;
			stackLayout2.Children.Add(validationMessageLabel);
			stackLayout2.Children.Add(submitButton = new AnimatedImageButton
			{
				WidthRequest = 100.0,
				HeightRequest = 100.0,
				OverlayImage = ImageEnum.ICN_CHEV_INITIAL,
				PressImage = ImageEnum.ICN_CHEV_ACTIVE,
				HorizontalOptions = LayoutOptions.End,
				Tapped = Submit
			});
			var scrollView = new ScrollView
			{
				Content = stackLayout2
			};
			grid2.Children.Add(scrollView, 0, 1);
			// Pressing Completed moves focus from codename to password, then confirm, then email.
			// The email entry has no handler, so completing it does not submit.
			this.codenameEntry.Completed += delegate
			{
				this.passwordEntry.Focus();
			};
			this.passwordEntry.Completed += delegate
			{
				this.confirmEntry.Focus();
			};
			this.confirmEntry.Completed += delegate
			{
				this.emailEntry.Focus();
			};
			// The rectangle (0, 0, 1, 1) with AbsoluteLayoutFlags.All is proportional, so the form
			// fills the whole layout.
			base.Children.Add(grid2, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
			this.infoPage = new RegistrationPage
			{
				IsVisible = false
			};
			base.Children.Add(this.infoPage, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
		}

		/**
		 * Binding Method
		 */
		private void BindViewModel()
		{
			PropertyBinder placeholder = binder;
			// Runs only when RegistrationSuccess is false. It re-enables the button, restarts its
			// spin, refreshes which validation labels show and hides the info overlay. On success
			// nothing here changes.
			placeholder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(x => x.LastRegisterDateUtc), delegate
			{
				bool registerSuccess = viewModel.RegistrationSuccess;
				if (!registerSuccess)
				{
					submitButton.IsButtonEnabled = true;
					submitButton.StartSpin();
					UpdateValidationVisibility();
					this.infoPage.IsVisible = false;
					this.infoPage.HideInfo();
				}
			}, true);
		}

		private void Submit()
		{
			// The button stays disabled until the LastRegisterDateUtc callback re-enables it after
			// a failed attempt.
			submitButton.IsButtonEnabled = false;
			submitButton.EndRotation();
			submitButton.DisableRotation();
			// One checkbox drives both AgeVerified and TermsOfServiceVerified, so both are either
			// true or false together.
			viewModel.AgeVerified = termsCheckBox.IsChecked;
			viewModel.TermsOfServiceVerified = termsCheckBox.IsChecked;
			this.infoPage.EnsureLoaded();
			// Submit returns without waiting for RegisterAsync. The result comes back only through
			// the view model's properties and the binder callback.
			SafeTaskRunner.FireAndForget(async delegate
			{
				await viewModel.RegisterAsync();
			}, "frmRegisterPlayer Execution Method", LogSeverityEnum.Error);
		}

		private void UpdateValidationVisibility()
		{
			codenameValidationLabel.IsVisible = viewModel.ShowCodenameValidation;
			passwordValidationLabel.IsVisible = (viewModel.ShowPasswordValidation);
			confirmValidationLabel.IsVisible = viewModel.ShowConfirmValidation;
			emailValidationLabel.IsVisible = viewModel.ShowEmailValidation;
			// Example: a checked box that still fails the age check keeps ShowAgeValidation true,
			// so the shared label shows.
			ageValidationLabel.IsVisible = viewModel.ShowAgeValidation || viewModel.ShowTermsOfServiceValidation;
			validationMessageLabel.IsVisible = viewModel.ShowValidationMessage;
		}

		private void ShowTermsOfUse()
		{
			// Opens the terms page with parameter 0 and no callback. This page stays where it is.
			AppContext.Services.Navigation.NavigateTo(NavPages.TermsOfUse, 0, null);
		}

		public void Dispose()
		{
			// Only direct children are visited here: the form grid and infoPage. Each one that
			// implements IDisposable is disposed, and then the children are cleared.
			foreach (View child in base.Children)
			{
				if (child is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			base.Children.Clear();
		}
	}
}
