/*
 * Builds and runs a full-screen tutorial panel: one image slides in from the left while a second
 * fades in, and a message is typed out one character at a time beside them. Setting Message hides
 * the bottom controls, then either shows everything at once when animations are disabled or starts
 * the typed reveal. IsActive decides whether the bottom row offers cancel and confirm buttons or
 * only a tap hint, and whether tapping the panel dismisses it. Each exit path hands ShowHintFlag
 * and one of three callbacks to the navigation service. Show plays the entrance once, until
 * Dispose clears _isShown and resets the images.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	public class TutorialOverlay : Grid, IDisposable
	{
		private const int padRightMax = 20;
		private PlayerState _hud;
		private PropertyBinder _binder;
		private CachedImageView _tesla;
		private Label _otherPlayerTitle;
		private CachedImageView _otherPlayer;
		private Label _title;
		private Label _text;
		private Label _tapHint;
		private Grid _optionsRow;
		private ActionButton _cancelButton;
		private ActionButton _confirmButton;
		private Label _optionsText;
		private Label _continueText;
		private CachedImageView _icon;
		/// <summary>
		/// Full message text. _text only ever shows a prefix of it while the reveal is running.
		/// </summary>
		private string _textFull;
		/// <summary>
		/// Length of the prefix shown next by ShowTextAsync. OnClick jumps it to the full length to
		/// end the reveal early.
		/// </summary>
		private int index;
		/// <summary>
		/// True while ShowTextAsync is typing. It lets a tap finish the text instead of dismissing
		/// the panel.
		/// </summary>
		private bool _isBusy;
		private bool _isShown;
		private bool _isActive;
		private Action _onHidden;
		private Action _onConfirmed;
		private bool _showHintFlag;
		private Action _onDismissed;

		/// <summary>
		/// The HUD is read before Construct because Construct picks the images and leader title
		/// from its faction flags.
		/// </summary>
		internal TutorialOverlay()
		{
			_hud = AppContext.GameState.Hud;
			_binder = new PropertyBinder(_hud);

			Construct();
		}

		public void Show()
		{
			// Repeat calls do nothing until Dispose resets the flag, so the entrance animation
			// cannot start twice.
			if (_isShown)
			{
				return;
			}

			_isShown = true;
			SafeTaskRunner.RunSafelyWithCallback(MoveTeslaUpAsync, OnTeslaMoved);
		}

		private void Construct()
		{
			BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

			// All column widths derive from this value. With 400: the player part is 160, giving
			// columns of 140, 20, 230 and 10, which add back up to 400.
			var width = App2.LayoutScale;

			var labelRatio = 0.4;

			var playerWidth = width * labelRatio;

			RowSpacing = 0;
			ColumnSpacing = 0;

			// Every child sits in row 1. The star row 0 takes the leftover height, which pushes
			// the content to the bottom.
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
				new RowDefinition { Height = GridLength.Auto },
			};

			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = new GridLength(playerWidth - 20, GridUnitType.Absolute)},
				new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute)},
				new ColumnDefinition { Width = new GridLength(width - playerWidth - 10, GridUnitType.Absolute)},
				new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute)},
			};

			_tesla = new CachedImageView(false)
			{
				Margin = new Thickness(0, 20, 0, 0),
				Aspect = Aspect.AspectFit,
				VerticalOptions = LayoutOptions.Start
			};
			// Spans columns 1–2 of row 1, the 20-unit gap plus the text column, so this image lies
			// behind the message area.
			Children.Add(_tesla, 1, 3, 1, 2);

			_otherPlayer = new CachedImageView(false)
			{
				Aspect = Aspect.AspectFit,
				TranslationX = -width,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.End
			};
			// Starts one full layout width to the left, out of view. MoveTeslaUpAsync slides it
			// back to 0.
			Children.Add(_otherPlayer, 0, 2, 1, 2);

			// Rows are: title, icon, message (takes the spare height), and a fixed 115-unit strip
			// shared by the tap hint and the options row.
			var _innerGrid = new Grid
			{
				Margin = new Thickness(0, 30, 20, 10),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
				},
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star)},
					new RowDefinition { Height = new GridLength(115, GridUnitType.Absolute)},
				}
			};

			_title = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			_title.InputTransparent = true;
			_title.HorizontalTextAlignment = TextAlignment.End;
			_title.VerticalTextAlignment = TextAlignment.Center;
			_title.Margin = new Thickness(0, 0, 10, 0);

			_innerGrid.Children.Add(_title, 0, 0);

			_otherPlayerTitle = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			_otherPlayerTitle.VerticalTextAlignment = TextAlignment.Center;

			// Shares cell 0,0 with _title. _title is aligned to the end and this label is centred
			// vertically, so both can show at once.
			_innerGrid.Children.Add(_otherPlayerTitle, 0, 0);

			_icon = new CachedImageView(false)
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 75,
				InputTransparent = true
			};
			_innerGrid.Children.Add(_icon, 0, 1);

			_text = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			_text.HorizontalTextAlignment = TextAlignment.Center;

			_innerGrid.Children.Add(_text, 0, 2);

			_tapHint = LabelFactory.CreateNamedLabel(StringTable.GetString(4843) + SettingsStore.Instance.SettingText069.ToUpper() + StringTable.GetString(4844), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent,
				TextAlignment.Start, TextAlignment.Start);
			_tapHint.HorizontalTextAlignment = TextAlignment.Center;
			_tapHint.HorizontalOptions = LayoutOptions.Center;
			_tapHint.Opacity = 0;

			// Row 3 is also where _optionsRow goes. Only one of the two is made visible, depending
			// on IsActive.
			_innerGrid.Children.Add(_tapHint, 0, 3);

			// Cancel sits on the left and confirm on the right, each with a caption under it. The
			// star middle column keeps them apart.
			_optionsRow = new Grid
			{
				Opacity = 0,
				Padding = new Thickness(0, 20),
				RowSpacing = 5,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
					new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(70, GridUnitType.Absolute) },
					new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(70, GridUnitType.Absolute) }
				}
			};

			_cancelButton = new ActionButton
			{
				BordersVisible = false,
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CANCEL },
				WidthRequest = 50,
				HeightRequest = 50,
				ClickCommand = new RelayCommand(StringTable.GetString(4818), OnCancel, null, null)
			};
			_optionsRow.Children.Add(_cancelButton, 0, 0);

			_optionsText = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue43.ToUpper(), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent,
				TextAlignment.Start, TextAlignment.Start);
			_optionsText.HorizontalTextAlignment = TextAlignment.Center;
			_optionsText.LineBreakMode = LineBreakMode.NoWrap;
			_optionsRow.Children.Add(_optionsText, 0, 1);

			_confirmButton = new ActionButton
			{
				BordersVisible = false,
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CONFIRM },
				WidthRequest = 50,
				HeightRequest = 50,
				ClickCommand = new RelayCommand(StringTable.GetString(4818), OnConfirm, null, null)
			};
			_optionsRow.Children.Add(_confirmButton, 2, 0);

			_continueText = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue602.ToUpper(), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent,
				TextAlignment.Start, TextAlignment.Start);
			_continueText.HorizontalTextAlignment = TextAlignment.Center;
			_continueText.LineBreakMode = LineBreakMode.NoWrap;
			_optionsRow.Children.Add(_continueText, 2, 1);

			_innerGrid.Children.Add(_optionsRow, 0, 3);
			Children.Add(_innerGrid, 2, 1);


			// Only the first matching faction flag applies. If none is set, both images and the
			// leader title stay empty.
			if (_hud.IsSwarm)
			{
				_tesla.ImageKind = ImageEnum.IMG_S_TUT_BOX;
				_otherPlayer.ImageKind = ImageEnum.IMG_S_TUT_LEADER;
				_otherPlayerTitle.Text = SettingsStore.Instance.Setting28Text.ToUpper();
			}

			else if (_hud.IsLegion)
			{
				_tesla.ImageKind = ImageEnum.IMG_L_TUT_BOX;
				_otherPlayer.ImageKind = ImageEnum.IMG_L_TUT_LEADER;
				_otherPlayerTitle.Text = SettingsStore.Instance.Setting29Text.ToUpper();
			}
			else if (_hud.IsFaceless)
			{
				_tesla.ImageKind = ImageEnum.IMG_F_TUT_BOX;
				_otherPlayer.ImageKind = ImageEnum.IMG_F_TUT_LEADER;
				_otherPlayerTitle.Text = SettingsStore.Instance.CacheEntry16Text.ToUpper();
			}
			// The tap target is the whole overlay, so a tap anywhere goes to OnClick.
			GestureRecognizers.Add(
				new TapGestureRecognizer
				{
					Command = new RelayCommand(StringTable.GetString(4833), OnClick, null, null)
				});
		}

		private void OnClick()
		{
			// Skips the typing. With a 10-character message, index becomes 10, and the waiting
			// loop in ShowTextAsync then runs once more: it prints all 10 characters, moves index
			// to 11 and exits.
			if (_isBusy)
			{
				_text.Text = _textFull;
				index = _textFull.Length;
				return;
			}

			// When the option buttons are in use, a tap on the panel does not close it; only
			// cancel or confirm does.
			if (IsActive)
			{
				return;
			}

			SafeTaskRunner.FireAndForget(OnDismissAsync, StringTable.GetString(4838), LogSeverityEnum.Warning);
		}

		private void OnCancel()
		{
			// Fire-and-forget lets the command return at once while the navigation call runs.
			SafeTaskRunner.FireAndForget(OnCancelAsync, StringTable.GetString(4858), LogSeverityEnum.Warning);
		}

		private void OnConfirm()
		{
			SafeTaskRunner.FireAndForget(OnContinueAsync, StringTable.GetString(4848), LogSeverityEnum.Warning);
		}

		public bool IsActive
		{
			get { return _isActive; }
			set { _isActive = value; }
		}

		public Action OnHidden
		{
			get { return _onHidden; }
			set { _onHidden = value; }
		}

		public Action OnConfirmed
		{
			get { return _onConfirmed; }
			set { _onConfirmed = value; }
		}

		public bool ShowHintFlag
		{
			get { return _showHintFlag; }
			set { _showHintFlag = value; }
		}

		public Action OnDismissed
		{
			get { return _onDismissed; }
			set { _onDismissed = value; }
		}

		public ImageEnum Icon
		{
			get { return _icon.ImageKind; }
			set
			{
				// The icon is hidden for ImageEnum.None, so an empty icon takes up no visible
				// slot.
				_icon.IsVisible = value != ImageEnum.None;
				_icon.ImageKind = value;
			}
		}

		public string Title
		{
			get { return _title.Text; }
			// Null becomes an empty string, so the label never receives null.
			set { _title.Text = value ?? string.Empty; }
		}

		/// <summary>
		/// Caption under the cancel button.
		/// </summary>
		public string HeaderText
		{
			get { return _optionsText.Text; }
			set { _optionsText.Text = value; }
		}

		/// <summary>
		/// Caption under the confirm button.
		/// </summary>
		public string ConfirmText
		{
			get { return _continueText.Text; }
			set { _continueText.Text = value; }
		}

		public string Message
		{
			get { return _textFull; }
			set
			{
				// Both bottom controls are hidden first, so a new message never shows the previous
				// message's buttons or hint.
				_textFull = value;
				_optionsRow.Opacity = 0;
				_optionsRow.IsVisible = false;
				_tapHint.Opacity = 0;
				_tapHint.IsVisible = false;
				if (AppContext.Services.Profile.Settings.DisableAnimations)
				{
					_text.Text = _textFull;
					// Without animation, the same IsActive choice that RevealText makes is applied
					// at once at full opacity.
					if (IsActive)
					{
						_optionsRow.IsVisible = true;
						_optionsRow.Opacity = 1;
					}
					else
					{
						_tapHint.IsVisible = true;
						_tapHint.Opacity = 1;
					}
					return;
				}

				// The animated path hands RevealText to the property notifier instead of starting
				// it directly.
				AppContext.Services.PropertyNotifier.Notify(RevealText, StringTable.GetString(4873));
			}
		}

		public void Dispose()
		{
			// Clearing the flag lets a later Show run the entrance again. The two image resets
			// below return it to its starting pose.
			_isShown = false;
			_tesla.Opacity = 0;
			AppContext.Services.Animations.Glow();
			_otherPlayer.TranslationX = -App2.LayoutScale;
		}

		private async Task MoveTeslaUpAsync()
		{
			// The slide takes 500 ms and the fade 250 ms. The task ends when the longer one does.
			await Task.WhenAll(
			_otherPlayer.TranslateTo(0, 0, 500, Easing.CubicInOut),
			_tesla.FadeTo(1, 250, Easing.CubicInOut));
		}

		private void OnTeslaMoved()
		{
			// Sets the end values directly, so the final pose does not rely on the animations
			// reaching their targets.
			_otherPlayer.TranslationX = 0;
			_tesla.Opacity = 1;
		}

		private async Task OnDismissAsync()
		{
			// Tap dismissal passes OnDismissed. Cancel and confirm pass OnHidden and OnConfirmed
			// through the same call.
			await AppContext.Services.Navigation.ShowAndWaitAsync(ShowHintFlag, OnDismissed);
		}

		private async Task OnCancelAsync()
		{
			await AppContext.Services.Navigation.ShowAndWaitAsync(ShowHintFlag, OnHidden);
		}

		private async Task OnContinueAsync()
		{
			await AppContext.Services.Navigation.ShowAndWaitAsync(ShowHintFlag, OnConfirmed);
		}

		private void RevealText()
		{
			// The typing task starts first. The bottom controls then start fading in, chosen by
			// IsActive.
			SafeTaskRunner.RunSafely(ShowTextAsync);

			if (IsActive)
			{
				_optionsRow.IsVisible = true;
				SafeTaskRunner.RunSafelyWithCallback(FadeInOptionsAsync, OnOptionsFaded);
				return;
			}

			_tapHint.IsVisible = true;
			SafeTaskRunner.RunSafelyWithCallback(FadeInHintAsync, OnHintFaded);
		}

		private async Task ShowTextAsync()
		{
			// Starts at 1 so the first frame shows one character. For "Hi" the frames are "H" then
			// "Hi", about 15 ms apart, and the loop stops at index 3. For an empty message the
			// loop never runs and _text keeps its old text.
			index = 1;
			_isBusy = true;
			AppContext.Services.Animations.Glow();
			AppContext.Services.Animations.Rise();

			while (index <= _textFull.Length)
			{
				_isBusy = true;
				_text.Text = _textFull.Substring(0, index);
				index = index + 1;
				await Task.Delay(15);
			}

			// Glow runs here once the typing loop has ended, after the Glow and Rise calls made
			// when it started.
			AppContext.Services.Animations.Glow();
			_isBusy = false;
		}

		private async Task FadeInOptionsAsync()
		{
			await _optionsRow.FadeTo(1, 250);
		}

		private void OnOptionsFaded()
		{
			// Sets the final opacity directly once the 250 ms fade completes.
			_optionsRow.Opacity = 1;
		}

		private async Task FadeInHintAsync()
		{
			await _tapHint.FadeTo(1, 250);
		}

		private void OnHintFaded()
		{
			// Same as for the options row: the hint ends at full opacity.
			_tapHint.Opacity = 1;
		}
	}
}
