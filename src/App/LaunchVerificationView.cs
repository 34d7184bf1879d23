/*
 * Shows a launch-verification screen where the user taps four picture choices in order to match
 * four hint pictures, and mirrors a shared LaunchState object onto the controls. The constructor
 * builds the layout, then binds LaunchState properties so that state changes drive the arrows, the
 * tapped-picture slots and the message label. Choice-button handlers push each tap into
 * LaunchState rather than editing the view, and the view redraws through those bindings.
 * LoadImages either creates the hint and choice image views or, on later calls, only swaps their
 * sources, so the same controls stay in the grid across resets. Eight arrow fade animations start
 * once at build time and keep looping.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App
{
	internal class LaunchVerificationView : ContentView
	{
		/// <summary>
		/// Taken from AppContext.GameState.NewLaunch when the view is created; field initializers
		/// run before the constructor body, so the binder below is built over this same object.
		/// </summary>
		private LaunchState launchState = AppContext.GameState.NewLaunch;
		private PropertyBinder binder;
		private Label messageLabel;
		/// <summary>
		/// The hint and choice image views are created once by the first LoadImages call, and later
		/// calls only reassign their ImageUri.
		/// </summary>
		private CachedImageView hintImage0;
		private CachedImageView hintImage1;
		private CachedImageView hintImage2;
		private CachedImageView hintImage3;
		private CachedImageView choiceImage0;
		private CachedImageView choiceImage1;
		private CachedImageView choiceImage2;
		private CachedImageView choiceImage3;
		/// <summary>
		/// Rebuilt by the OnTappedNChanged handlers each time the matching tapped slot in
		/// LaunchState changes, and set to null when that slot is cleared.
		/// </summary>
		private CachedImageView tappedImage0;
		private CachedImageView tappedImage1;
		private CachedImageView tappedImage2;
		private CachedImageView tappedImage3;
		private Frame tappedFrame0;
		private Frame tappedFrame1;
		private Frame tappedFrame2;
		private Frame tappedFrame3;
		/// <summary>
		/// One up and one down marker per column; OnTapSequenceChanged makes at most one column's
		/// pair visible at a time.
		/// </summary>
		private CachedImageView upperArrow0;
		private CachedImageView upperArrow1;
		private CachedImageView upperArrow2;
		private CachedImageView upperArrow3;
		private CachedImageView lowerArrow0;
		private CachedImageView lowerArrow1;
		private CachedImageView lowerArrow2;
		private CachedImageView lowerArrow3;
		private Label instructionsLabel;
		private Grid layoutGrid;
		private ActionButton choiceButton0;
		private ActionButton choiceButton1;
		private ActionButton choiceButton2;
		private ActionButton choiceButton3;
		/// <summary>
		/// Loop handles for the fades on the eight arrows, started at the end of BuildLayout.
		/// </summary>
		private Animation fadeAnimation0;
		private Animation fadeAnimation1;
		private Animation fadeAnimation2;
		private Animation fadeAnimation3;
		private Animation fadeAnimation4;
		private Animation fadeAnimation5;
		private Animation fadeAnimation6;
		private Animation fadeAnimation7;
		/// <summary>
		/// Set for the length of a LoadImages call so that a reentrant call returns at once.
		/// </summary>
		private bool isLoadingImages;

		internal LaunchVerificationView()
		{
			// The binder must exist before BindState, and BindState must run after BuildLayout
			// because every bound handler touches controls that BuildLayout creates.
			binder = new PropertyBinder(launchState);
			BuildLayout();
			BindState();
		}

		/// <summary>
		/// Builds the whole view inside a scroll view. Field assignments here are ordered:
		/// LoadImages needs layoutGrid and all four choice buttons to exist already, and the arrow
		/// fields must be set before their animations are committed.
		/// </summary>
		private void BuildLayout()
		{
			StackLayout stackLayout = new StackLayout
			{
				Padding = 10.0,
				VerticalOptions = LayoutOptions.Center
			};
			base.Content = new ScrollView { Content = stackLayout };
			BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
			stackLayout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1.0 });
			stackLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value59, NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
			stackLayout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1.0 });
			messageLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			messageLabel.IsVisible = false;
			stackLayout.Children.Add(messageLabel);
			stackLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText33, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
			// Rows, top to bottom: 0 hint images, 1 upper arrows (25 high), 2 a caption spanning
			// all columns, 3 choice buttons (50 high), 4 the answer label, 5 tapped-picture
			// frames, 6 lower arrows (25 high). Each of the four equal star columns is one
			// position, so index n of every row set sits in column n.
			layoutGrid = new Grid
			{
				Padding = new Thickness(0.0, 5.0),
				RowSpacing = 15.0,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(25.0, GridUnitType.Absolute) },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(50.0, GridUnitType.Absolute) },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(25.0, GridUnitType.Absolute) }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1.0 / 4.0, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1.0 / 4.0, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1.0 / 4.0, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1.0 / 4.0, GridUnitType.Star) }
				}
			};
			// Each of the four frames is an empty 50x50 outline that later holds the picture
			// tapped for that position.
			Frame frame = new Frame
			{
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2)
			};
			frame.HeightRequest = 50.0;
			frame.WidthRequest = 50.0;
			frame.BackgroundColor = Color.Transparent;
			frame.Padding = 0.0;
			tappedFrame0 = frame;
			Frame frame2 = new Frame
			{
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2)
			};
			frame2.HeightRequest = 50.0;
			frame2.WidthRequest = 50.0;
			frame2.BackgroundColor = Color.Transparent;
			frame2.Padding = 0.0;
			tappedFrame1 = frame2;
			Frame frame3 = new Frame
			{
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2)
			};
			frame3.HeightRequest = 50.0;
			frame3.WidthRequest = 50.0;
			frame3.BackgroundColor = Color.Transparent;
			frame3.Padding = 0.0;
			tappedFrame2 = frame3;
			Frame frame4 = new Frame
			{
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2)
			};
			frame4.HeightRequest = 50.0;
			frame4.WidthRequest = 50.0;
			frame4.BackgroundColor = Color.Transparent;
			frame4.Padding = 0.0;
			tappedFrame3 = frame4;
			upperArrow0 = ImageFactory.CreateImage(ImageEnum.ICN_ARROW_UP, false);
			upperArrow1 = ImageFactory.CreateImage(ImageEnum.ICN_ARROW_UP, false);
			upperArrow2 = ImageFactory.CreateImage(ImageEnum.ICN_ARROW_UP, false);
			upperArrow3 = ImageFactory.CreateImage(ImageEnum.ICN_ARROW_UP, false);
			lowerArrow0 = ImageFactory.CreateImage(ImageEnum.ICN_ARROW_UP, false);
			lowerArrow1 = ImageFactory.CreateImage(ImageEnum.ICN_ARROW_UP, false);
			lowerArrow2 = ImageFactory.CreateImage(ImageEnum.ICN_ARROW_UP, false);
			lowerArrow3 = ImageFactory.CreateImage(ImageEnum.ICN_ARROW_UP, false);
			upperArrow0.WidthRequest = 25.0;
			upperArrow1.WidthRequest = 25.0;
			upperArrow2.WidthRequest = 25.0;
			upperArrow3.WidthRequest = 25.0;
			upperArrow0.HeightRequest = 25.0;
			upperArrow1.HeightRequest = 25.0;
			upperArrow2.HeightRequest = 25.0;
			upperArrow3.HeightRequest = 25.0;
			// Arrows start hidden; OnTapSequenceChanged decides which pair to show once BindState
			// runs.
			upperArrow0.IsVisible = false;
			upperArrow1.IsVisible = false;
			upperArrow2.IsVisible = false;
			upperArrow3.IsVisible = false;
			upperArrow0.HorizontalOptions = LayoutOptions.Center;
			upperArrow1.HorizontalOptions = LayoutOptions.Center;
			upperArrow2.HorizontalOptions = LayoutOptions.Center;
			upperArrow3.HorizontalOptions = LayoutOptions.Center;
			lowerArrow0.WidthRequest = 25.0;
			lowerArrow1.WidthRequest = 25.0;
			lowerArrow2.WidthRequest = 25.0;
			lowerArrow3.WidthRequest = 25.0;
			lowerArrow0.HeightRequest = 25.0;
			lowerArrow1.HeightRequest = 25.0;
			lowerArrow2.HeightRequest = 25.0;
			lowerArrow3.HeightRequest = 25.0;
			lowerArrow0.IsVisible = false;
			lowerArrow1.IsVisible = false;
			lowerArrow2.IsVisible = false;
			lowerArrow3.IsVisible = false;
			lowerArrow0.HorizontalOptions = LayoutOptions.Center;
			lowerArrow1.HorizontalOptions = LayoutOptions.Center;
			lowerArrow2.HorizontalOptions = LayoutOptions.Center;
			lowerArrow3.HorizontalOptions = LayoutOptions.Center;
			layoutGrid.Children.Add(upperArrow0, 0, 1);
			layoutGrid.Children.Add(upperArrow1, 1, 1);
			layoutGrid.Children.Add(upperArrow2, 2, 1);
			layoutGrid.Children.Add(upperArrow3, 3, 1);
			// This overload takes left, right, top and bottom, so the caption spans columns 0
			// through 3 in row 2 only.
			layoutGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value60, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 4, 2, 3);
			choiceButton0 = new ActionButton
			{
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				HeightRequest = 50.0,
				WidthRequest = 50.0,
				ClickCommand = new RelayCommand(StringTable.GetString(26632), OnChoice0Clicked)
			};
			layoutGrid.Children.Add(choiceButton0, 0, 3);
			choiceButton1 = new ActionButton
			{
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				HeightRequest = 50.0,
				WidthRequest = 50.0,
				Padding = new Thickness(0.0),
				ClickCommand = new RelayCommand(StringTable.GetString(27605), OnChoice1Clicked)
			};
			layoutGrid.Children.Add(choiceButton1, 1, 3);
			choiceButton2 = new ActionButton
			{
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				HeightRequest = 50.0,
				WidthRequest = 50.0,
				Padding = new Thickness(0.0),
				ClickCommand = new RelayCommand(StringTable.GetString(27628), OnChoice2Clicked)
			};
			layoutGrid.Children.Add(choiceButton2, 2, 3);
			choiceButton3 = new ActionButton
			{
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				HeightRequest = 50.0,
				WidthRequest = 50.0,
				Padding = new Thickness(0.0),
				ClickCommand = new RelayCommand(StringTable.GetString(27618), OnChoice3Clicked)
			};
			layoutGrid.Children.Add(choiceButton3, 3, 3);
			ThemedLabel yourAnswerLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value28.ToUpper() + StringTable.GetString(27642), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			yourAnswerLabel.VerticalOptions = LayoutOptions.End;
			layoutGrid.Children.Add(yourAnswerLabel, 0, 4);
			// Called here, after the choice buttons exist, so the first call can create the hint
			// images in row 0 and put the choice images inside the buttons.
			LoadImages();
			layoutGrid.Children.Add(lowerArrow0, 0, 6);
			layoutGrid.Children.Add(lowerArrow1, 1, 6);
			layoutGrid.Children.Add(lowerArrow2, 2, 6);
			layoutGrid.Children.Add(lowerArrow3, 3, 6);
			layoutGrid.Children.Add(tappedFrame0, 0, 5);
			layoutGrid.Children.Add(tappedFrame1, 1, 5);
			layoutGrid.Children.Add(tappedFrame2, 2, 5);
			layoutGrid.Children.Add(tappedFrame3, 3, 5);
			stackLayout.Children.Add(layoutGrid);
			// Three columns: reset in the first auto column, close in the third star column
			// aligned to its end, and the second auto column left empty.
			Grid buttonGrid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) }
				}
			};
			ActionButton resetButton = new ActionButton
			{
				HeightRequest = 30.0,
				Content = SettingsStore.Instance.Value29.ToUpper(),
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				ClickCommand = new RelayCommand(StringTable.GetString(27637), OnResetClicked)
			};
			buttonGrid.Children.Add(resetButton, 0, 0);
			ActionButton closeButton = new ActionButton
			{
				HeightRequest = 30.0,
				Content = SettingsStore.Instance.CacheEntry65Text.ToUpper(),
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				HorizontalOptions = LayoutOptions.End,
				ClickCommand = new RelayCommand(StringTable.GetString(27644), OnCloseClicked)
			};
			buttonGrid.Children.Add(closeButton, 2, 0);
			stackLayout.Children.Add(buttonGrid);
			instructionsLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText35, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			instructionsLabel.HorizontalTextAlignment = TextAlignment.Center;
			instructionsLabel.HorizontalOptions = LayoutOptions.Center;
			stackLayout.Children.Add(new Frame
			{
				Padding = new Thickness(0.0, 20.0, 0.0, 0.0),
				BackgroundColor = Color.Transparent,
				Content = instructionsLabel
			});
			AbsoluteLayout linkLayout = new AbsoluteLayout();
			// Proportional x 0 and y 0.5 place the web link at the left edge, vertically centered,
			// taking 0.6 of the layout's width.
			linkLayout.Children.Add(LabelFactory.CreateTappableLabel(SettingsStore.Instance.SettingText32, NamedSize.Medium, SkinColors.Primary1, OnWebVerificationClicked, true, false), new Rectangle(0.0, 0.5, 0.6, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
			AnimatedTapView helpLink = LabelFactory.CreateTappableLabel(SettingsStore.Instance.Setting32Value, NamedSize.Medium, SkinColors.Primary1, OnHelpClicked, true, false);
			// Proportional x 1.0 puts the help link's right edge at the layout's right edge,
			// vertically centered and sized to its own content.
			linkLayout.Children.Add(helpLink, new Rectangle(1.0, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
			stackLayout.Children.Add(linkLayout);
			// Each animation fades one arrow from 0 to 1 over 2000 ms at a 16 ms rate with
			// cubic-out easing; the repeat callback always returns true, so it restarts without
			// end, whether or not the arrow is visible.
			fadeAnimation0 = new Animation(SetUpperArrow0Opacity, 0.0, 1.0);
			fadeAnimation0.Commit(upperArrow0, StringTable.GetString(26625), 16u, 2000u, Easing.CubicOut, null, () => true);
			fadeAnimation1 = new Animation(SetUpperArrow1Opacity, 0.0, 1.0);
			fadeAnimation1.Commit(upperArrow1, StringTable.GetString(26651), 16u, 2000u, Easing.CubicOut, null, () => true);
			fadeAnimation2 = new Animation(SetUpperArrow2Opacity, 0.0, 1.0);
			fadeAnimation2.Commit(upperArrow2, StringTable.GetString(26645), 16u, 2000u, Easing.CubicOut, null, () => true);
			fadeAnimation3 = new Animation(SetUpperArrow3Opacity, 0.0, 1.0);
			fadeAnimation3.Commit(upperArrow3, StringTable.GetString(26671), 16u, 2000u, Easing.CubicOut, null, () => true);
			fadeAnimation4 = new Animation(SetLowerArrow0Opacity, 0.0, 1.0);
			fadeAnimation4.Commit(lowerArrow0, StringTable.GetString(26681), 16u, 2000u, Easing.CubicOut, null, () => true);
			fadeAnimation5 = new Animation(SetLowerArrow1Opacity, 0.0, 1.0);
			fadeAnimation5.Commit(lowerArrow1, StringTable.GetString(26677), 16u, 2000u, Easing.CubicOut, null, () => true);
			fadeAnimation6 = new Animation(SetLowerArrow2Opacity, 0.0, 1.0);
			fadeAnimation6.Commit(lowerArrow2, StringTable.GetString(26689), 16u, 2000u, Easing.CubicOut, null, () => true);
			fadeAnimation7 = new Animation(SetLowerArrow3Opacity, 0.0, 1.0);
			fadeAnimation7.Commit(lowerArrow3, StringTable.GetString(26717), 16u, 2000u, Easing.CubicOut, null, () => true);
		}

		/// <summary>
		/// Fills the hint and choice pictures from the current LaunchState and shows all four
		/// choice buttons again. Called once from BuildLayout and again after every reset.
		/// </summary>
		private void LoadImages()
		{
			if (isLoadingImages)
			{
				return;
			}
			isLoadingImages = true;
			// On later calls the views are already in the grid, so only their sources change,
			// which leaves layout and button content as they are.
			if (hintImage0 != null)
			{
				hintImage0.ImageUri = launchState.LaunchVerificationHint0;
				hintImage1.ImageUri = launchState.LaunchVerificationHint1;
				hintImage2.ImageUri = launchState.LaunchVerificationHint2;
				hintImage3.ImageUri = launchState.LaunchVerificationHint3;
				choiceImage0.ImageUri = launchState.LaunchVerificationChoice0;
				choiceImage1.ImageUri = launchState.LaunchVerificationChoice1;
				choiceImage2.ImageUri = launchState.LaunchVerificationChoice2;
				choiceImage3.ImageUri = launchState.LaunchVerificationChoice3;
			}
			else
			{
				// First call: create the eight image views, size them to 50x50 to match the
				// buttons and frames, put the hints in row 0, and set each choice image as its
				// button's content.
				hintImage0 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationHint0, false);
				hintImage1 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationHint1, false);
				hintImage2 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationHint2, false);
				hintImage3 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationHint3, false);
				choiceImage0 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationChoice0, false);
				choiceImage1 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationChoice1, false);
				choiceImage2 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationChoice2, false);
				choiceImage3 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationChoice3, false);
				hintImage0.WidthRequest = 50.0;
				hintImage1.WidthRequest = 50.0;
				hintImage2.WidthRequest = 50.0;
				hintImage3.WidthRequest = 50.0;
				hintImage0.HeightRequest = 50.0;
				hintImage1.HeightRequest = 50.0;
				hintImage2.HeightRequest = 50.0;
				hintImage3.HeightRequest = 50.0;
				choiceImage0.WidthRequest = 50.0;
				choiceImage1.WidthRequest = 50.0;
				choiceImage2.WidthRequest = 50.0;
				choiceImage3.WidthRequest = 50.0;
				choiceImage0.HeightRequest = 50.0;
				choiceImage1.HeightRequest = 50.0;
				choiceImage2.HeightRequest = 50.0;
				choiceImage3.HeightRequest = 50.0;
				hintImage0.HorizontalOptions = LayoutOptions.Center;
				hintImage1.HorizontalOptions = LayoutOptions.Center;
				hintImage2.HorizontalOptions = LayoutOptions.Center;
				hintImage3.HorizontalOptions = LayoutOptions.Center;
				choiceImage0.HorizontalOptions = LayoutOptions.Center;
				choiceImage1.HorizontalOptions = LayoutOptions.Center;
				choiceImage2.HorizontalOptions = LayoutOptions.Center;
				choiceImage3.HorizontalOptions = LayoutOptions.Center;
				layoutGrid.Children.Add(hintImage0, 0, 0);
				layoutGrid.Children.Add(hintImage1, 1, 0);
				layoutGrid.Children.Add(hintImage2, 2, 0);
				layoutGrid.Children.Add(hintImage3, 3, 0);
				choiceButton0.Content = choiceImage0;
				choiceButton1.Content = choiceImage1;
				choiceButton2.Content = choiceImage2;
				choiceButton3.Content = choiceImage3;
			}
			// Every button comes back here, including any hidden by an earlier tap, so a reset
			// makes all four choices tappable again.
			choiceButton0.IsVisible = true;
			choiceButton1.IsVisible = true;
			choiceButton2.IsVisible = true;
			choiceButton3.IsVisible = true;
			isLoadingImages = false;
		}

		/// <summary>
		/// Subscribes handlers to LaunchState properties. InvokeAll runs after the TapSequence
		/// binding but before the tapped-slot and message bindings are added.
		/// </summary>
		private void BindState()
		{
			binder.BindProperty(PropertyNames.NameOf<LaunchState>((LaunchState state) => state.TapSequence), OnTapSequenceChanged, true);
			binder.InvokeAll();
			binder.BindProperty(PropertyNames.NameOf<LaunchState>((LaunchState state) => state.LaunchVerificationTapped0), OnTapped0Changed, true);
			binder.BindProperty(PropertyNames.NameOf<LaunchState>((LaunchState state) => state.LaunchVerificationTapped1), OnTapped1Changed, true);
			binder.BindProperty(PropertyNames.NameOf<LaunchState>((LaunchState state) => state.LaunchVerificationTapped2), OnTapped2Changed, true);
			binder.BindProperty(PropertyNames.NameOf<LaunchState>((LaunchState state) => state.LaunchVerificationTapped3), OnTapped3Changed, true);
			binder.BindProperty(PropertyNames.NameOf<LaunchState>((LaunchState state) => state.VerificationMessage), OnVerificationMessageChanged, true);
		}

		/// <summary>
		/// Sends the tapped column index to LaunchState and hides that button so the same choice
		/// can't be tapped twice. The button returns when LoadImages runs or TapSequence becomes
		/// -1. The three handlers below differ only in the index and the button.
		/// </summary>
		private void OnChoice0Clicked()
		{
			launchState.TapVerificationChoice(0);
			choiceButton0.IsVisible = false;
			AppContext.Services.Animations.ResetPose();
		}

		private void OnChoice1Clicked()
		{
			launchState.TapVerificationChoice(1);
			choiceButton1.IsVisible = false;
			AppContext.Services.Animations.ResetPose();
		}

		private void OnChoice2Clicked()
		{
			launchState.TapVerificationChoice(2);
			choiceButton2.IsVisible = false;
			AppContext.Services.Animations.ResetPose();
		}

		private void OnChoice3Clicked()
		{
			launchState.TapVerificationChoice(3);
			choiceButton3.IsVisible = false;
			AppContext.Services.Animations.ResetPose();
		}

		/// <summary>
		/// Clears the show flag and cancels the verification in LaunchState before dismissing, so
		/// the state is settled when navigation closes the view.
		/// </summary>
		private void OnCloseClicked()
		{
			launchState.ShowLaunchVerification = false;
			launchState.CancelVerification();
			AppContext.Services.Navigation.Dismiss();
		}

		/// <summary>
		/// State is reset first so LoadImages reads the fresh hint and choice sources.
		/// </summary>
		private void OnResetClicked()
		{
			launchState.ResetVerification();
			LoadImages();
		}

		/// <summary>
		/// Dismisses this view, then opens the web verification page in its place.
		/// </summary>
		private void OnWebVerificationClicked()
		{
			AppContext.Services.Navigation.Dismiss();
			AppContext.Services.Navigation.NavigateTo(NavPages.WebLaunchVerification, 0, null);
		}

		/// <summary>
		/// Opens the page for this screen, then raises the overlay's help flag.
		/// </summary>
		private void OnHelpClicked()
		{
			AppContext.Services.Navigation.ShowPage(NavPages.Launch_Verification);
			AppContext.GameState.Overlay.ShowHelp = true;
		}

		/// <summary>
		/// Per-frame callback for fadeAnimation0; the seven setters below do the same for the other
		/// arrows.
		/// </summary>
		private void SetUpperArrow0Opacity(double opacity)
		{
			upperArrow0.Opacity = opacity;
		}

		private void SetUpperArrow1Opacity(double opacity)
		{
			upperArrow1.Opacity = opacity;
		}

		private void SetUpperArrow2Opacity(double opacity)
		{
			upperArrow2.Opacity = opacity;
		}

		private void SetUpperArrow3Opacity(double opacity)
		{
			upperArrow3.Opacity = opacity;
		}

		private void SetLowerArrow0Opacity(double opacity)
		{
			lowerArrow0.Opacity = opacity;
		}

		private void SetLowerArrow1Opacity(double opacity)
		{
			lowerArrow1.Opacity = opacity;
		}

		private void SetLowerArrow2Opacity(double opacity)
		{
			lowerArrow2.Opacity = opacity;
		}

		private void SetLowerArrow3Opacity(double opacity)
		{
			lowerArrow3.Opacity = opacity;
		}

		/// <summary>
		/// Maps TapSequence to the column whose arrows are shown: -1 shows column 0, 0 shows column
		/// 1, 1 shows column 2 and 2 shows column 3. For example, TapSequence 1 shows only
		/// upperArrow2 and lowerArrow2. Any other value, such as 3, shows no arrows at all.
		/// </summary>
		private void OnTapSequenceChanged()
		{
			upperArrow0.IsVisible = launchState.TapSequence == -1;
			upperArrow1.IsVisible = launchState.TapSequence == 0;
			upperArrow2.IsVisible = launchState.TapSequence == 1;
			upperArrow3.IsVisible = launchState.TapSequence == 2;
			lowerArrow0.IsVisible = launchState.TapSequence == -1;
			lowerArrow1.IsVisible = launchState.TapSequence == 0;
			lowerArrow2.IsVisible = launchState.TapSequence == 1;
			lowerArrow3.IsVisible = launchState.TapSequence == 2;
			// A value of -1 also brings back every choice button, as LoadImages does.
			if (launchState.TapSequence == -1)
			{
				choiceButton0.IsVisible = true;
				choiceButton1.IsVisible = true;
				choiceButton2.IsVisible = true;
				choiceButton3.IsVisible = true;
			}
		}

		/// <summary>
		/// A non-null LaunchVerificationTapped0 puts a new 50x50 image for that source in the first
		/// frame. Null puts an empty BoxView there, which clears the slot. The next three handlers
		/// do the same for frames 1 to 3.
		/// </summary>
		private void OnTapped0Changed()
		{
			string text = launchState.LaunchVerificationTapped0;
			if (text != null)
			{
				tappedImage0 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationTapped0, false);
				tappedImage0.WidthRequest = 50.0;
				tappedImage0.HeightRequest = 50.0;
				tappedImage0.HorizontalOptions = LayoutOptions.Center;
				tappedFrame0.Content = tappedImage0;
			}
			else
			{
				tappedImage0 = null;
				tappedFrame0.Content = new BoxView();
			}
		}

		private void OnTapped1Changed()
		{
			string text = launchState.LaunchVerificationTapped1;
			if (text != null)
			{
				tappedImage1 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationTapped1, false);
				tappedImage1.WidthRequest = 50.0;
				tappedImage1.HeightRequest = 50.0;
				tappedImage1.HorizontalOptions = LayoutOptions.Center;
				tappedFrame1.Content = tappedImage1;
			}
			else
			{
				tappedImage1 = null;
				tappedFrame1.Content = new BoxView();
			}
		}

		private void OnTapped2Changed()
		{
			string text = launchState.LaunchVerificationTapped2;
			if (text != null)
			{
				tappedImage2 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationTapped2, false);
				tappedImage2.WidthRequest = 50.0;
				tappedImage2.HeightRequest = 50.0;
				tappedImage2.HorizontalOptions = LayoutOptions.Center;
				tappedFrame2.Content = tappedImage2;
			}
			else
			{
				tappedImage2 = null;
				tappedFrame2.Content = new BoxView();
			}
		}

		private void OnTapped3Changed()
		{
			string text = launchState.LaunchVerificationTapped3;
			if (text != null)
			{
				tappedImage3 = ImageFactory.CreateNamedImage(launchState.LaunchVerificationTapped3, false);
				tappedImage3.WidthRequest = 50.0;
				tappedImage3.HeightRequest = 50.0;
				tappedImage3.HorizontalOptions = LayoutOptions.Center;
				tappedFrame3.Content = tappedImage3;
			}
			else
			{
				tappedImage3 = null;
				tappedFrame3.Content = new BoxView();
			}
		}

		/// <summary>
		/// Visibility follows ShowVerificationMessage, not the message text. When hidden, the label
		/// keeps its last text and only its visibility changes.
		/// </summary>
		private void OnVerificationMessageChanged()
		{
			if (launchState.ShowVerificationMessage)
			{
				messageLabel.Text = launchState.VerificationMessage;
				messageLabel.IsVisible = true;
			}
			else
			{
				messageLabel.IsVisible = false;
			}
		}
	}
}
