/*
 * Shows a bordered, scrollable panel with the selected dispatch's message, three choices the user
 * can pick one of, help text for each, and a submit button. Each checkbox click clears the other
 * two, so at most one choice is normally checked when Submit runs. Submit passes the chosen choice
 * to the view model as 1, 2 or 3, or shows a warning if none is checked. The view closes itself
 * either from the close button or when the view model's LastWireMessageFlaggedUtc property
 * changes, which the constructor wires up after the layout exists.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal class CommCenterView : AbsoluteLayout
	{
		/// <summary>
		/// The view model comes from AppContext.GameState.CommCenter; the message text, the flag
		/// call and the change notification that closes the view all go through it.
		/// </summary>
		private MessagingViewModel viewModel;
		/// <summary>
		/// Created over the view model so that BindViewModel can react to its property changes.
		/// </summary>
		private PropertyBinder binder;
		/// <summary>
		/// Outer grid holding the one-pixel border, the scrolling content and the close button; it
		/// is the only child added to this AbsoluteLayout.
		/// </summary>
		private Grid frame;
		private Label messageLabel;
		private CheckBox optionOneCheckBox;

		private CheckBox optionTwoCheckBox;
		private CheckBox optionThreeCheckBox;
		private Label optionOneHelpLabel;
		private Label optionTwoHelpLabel;

		private Label optionThreeHelpLabel;
		private Label statusLabel;
		/// <summary>
		/// Submit hides this button once a choice has been sent, and nothing in this class shows it
		/// again.
		/// </summary>
		private ActionButton submitButton;

		internal CommCenterView()
		{
			// The view model must be set before BuildLayout, because BuildLayout reads
			// SelectedDispatch.MessageBody from it.
			viewModel = AppContext.GameState.CommCenter;
			binder = new PropertyBinder(viewModel);
			BuildLayout();
			BindViewModel();
		}

		private void BuildLayout()
		{
			// Columns hold the checkbox (30), the stretching label and the help icon (25). The
			// twelve rows, top to bottom, are: title, divider, message, then for each of the three
			// choices a 40-high row plus an auto-height help row, then note, status and submit.
			var content = new Grid
			{
				Padding = new Thickness(10),
				ColumnSpacing = 10,
				RowSpacing = 10,
				ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) }
					},

				RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large), GridUnitType.Absolute) },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					}
			};

			Label titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting16Text2.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			titleLabel.HorizontalTextAlignment = TextAlignment.Center;
			// Spans columns 0 to 3 and row 0 to 1, so the title runs across all three columns of
			// the top row.
			content.Children.Add(titleLabel, 0, 3, 0, 1);

			content.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill }, 0, 3, 1, 2);

			messageLabel = LabelFactory.CreateNamedLabel(viewModel.SelectedDispatch.MessageBody, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			content.Children.Add(messageLabel, 0, 3, 2, 3);

			optionOneCheckBox = new CheckBox
			{
				HeightRequest = 30,
				WidthRequest = 30,
				VerticalOptions = LayoutOptions.Center
			};
			optionOneCheckBox.ClickCommand = new RelayCommand(StringTable.GetString(4306), OnOptionOneClicked, null, null);
			// The two-argument Add takes column then row, so this puts the checkbox in column 0 of
			// row 3, the first 40-high row.
			content.Children.Add(optionOneCheckBox, 0, 3);

			Label optionOneLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting20Text2, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			optionOneLabel.VerticalTextAlignment = TextAlignment.Center;
			content.Children.Add(optionOneLabel, 1, 3);
			content.Children.Add(new HelpIconButton
			{
				ClickCommand = new RelayCommand(StringTable.GetString(4321), ToggleOptionOneHelp, null, null)
			}, 2, 3);

			// Help labels start hidden; their auto-height rows take no space until the help icon
			// toggles them on.
			optionOneHelpLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting19Text2, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			optionOneHelpLabel.IsVisible = false;
			content.Children.Add(optionOneHelpLabel, 0, 3, 4, 5);

			optionTwoCheckBox = new CheckBox
			{
				HeightRequest = 30,
				WidthRequest = 30,
				VerticalOptions = LayoutOptions.Center
			};
			optionTwoCheckBox.ClickCommand = new RelayCommand(StringTable.GetString(4331), OnOptionTwoClicked, null, null);
			// Column 0, row 5: the second 40-high row, below option one's help row 4.
			content.Children.Add(optionTwoCheckBox, 0, 5);

			Label optionTwoLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting18Text2, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			optionTwoLabel.VerticalTextAlignment = TextAlignment.Center;
			content.Children.Add(optionTwoLabel, 1, 5);
			content.Children.Add(new HelpIconButton
			{
				ClickCommand = new RelayCommand(StringTable.GetString(4364), ToggleOptionTwoHelp, null, null)
			}, 2, 5);

			optionTwoHelpLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting17Text2, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			optionTwoHelpLabel.IsVisible = false;
			content.Children.Add(optionTwoHelpLabel, 0, 3, 6, 7);

			optionThreeCheckBox = new CheckBox
			{
				HeightRequest = 30,
				WidthRequest = 30,
				VerticalOptions = LayoutOptions.Center
			};
			optionThreeCheckBox.ClickCommand = new RelayCommand(StringTable.GetString(4316), OnOptionThreeClicked, null, null);
			// Column 0, row 7: the third 40-high row, below option two's help row 6.
			content.Children.Add(optionThreeCheckBox, 0, 7);

			Label optionThreeLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting22Text2, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			optionThreeLabel.VerticalTextAlignment = TextAlignment.Center;
			content.Children.Add(optionThreeLabel, 1, 7);
			content.Children.Add(new HelpIconButton
			{
				ClickCommand = new RelayCommand(StringTable.GetString(4324), ToggleOptionThreeHelp, null, null)
			}, 2, 7);

			optionThreeHelpLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting21Text2, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			optionThreeHelpLabel.IsVisible = false;
			content.Children.Add(optionThreeHelpLabel, 0, 3, 8, 9);

			Label noteLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting25Text2, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			content.Children.Add(noteLabel, 0, 3, 9, 10);

			// Starts with the same warning text and alert color that Submit uses when nothing is
			// checked; Submit rewrites both text and color each time it shows the label.
			statusLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting14Text2.ToUpper(), NamedSize.Default, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			statusLabel.IsVisible = false;
			statusLabel.HorizontalTextAlignment = TextAlignment.Center;
			content.Children.Add(statusLabel, 0, 3, 10, 11);

			submitButton = new ActionButton
			{
				HeightRequest = 50,
				Content = SettingsStore.Instance.Setting15Text2.ToUpper(),
				ClickCommand = new RelayCommand(StringTable.GetString(4339), Submit, null, null)
			};
			content.Children.Add(submitButton, 0, 3, 11, 12);

			// The 1-wide outer rows and columns form a one-pixel border; the star-sized middle
			// cell holds the content.
			frame = new Grid
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
				ColumnSpacing = 0,
				RowSpacing = 0,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
				}
			};

			// The top and bottom lines span every column, and the left and right lines below span
			// every row, so the four BoxViews close the frame at the corners.
			frame.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, frame.ColumnDefinitions.Count, 0, 1);

			frame.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, frame.ColumnDefinitions.Count, frame.RowDefinitions.Count - 1, frame.RowDefinitions.Count);

			frame.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 1, 0, frame.RowDefinitions.Count);

			frame.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, frame.ColumnDefinitions.Count - 1, frame.ColumnDefinitions.Count, 0, frame.RowDefinitions.Count);

			ScrollView view = new ScrollView
			{
				Content = content
			};

			// The scroll view sits in the middle cell (1,1) so tall content, such as a long
			// message or open help text, scrolls inside the border.
			frame.Children.Add(view, 1, 1);
			// Spans columns 1 to 3 and rows 0 to 2, so the button overlays the content's top area
			// and also covers the right border line.
			frame.Children.Add(new CloseButtonView
			{
				ClickCommand = new RelayCommand(StringTable.GetString(4349), OnCloseClicked, null, null)
			}, 1, 3, 0, 2);

			// With AbsoluteLayoutFlags.All, every value is proportional: the frame is centered
			// (0.5, 0.5) and takes 90% of the width and height.
			Children.Add(frame, new Rectangle(0.5, 0.5, 0.9, 0.9), AbsoluteLayoutFlags.All);
		}

		private void BindViewModel()
		{
			// When the flag timestamp changes after Submit calls flagWireMessage,
			// OnWireMessageFlagged closes the view.
			binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastWireMessageFlaggedUtc), OnWireMessageFlagged, true);
		}

		private void OnOptionOneClicked()
		{	// if the user selects one of the other options, 'deselect' the current option
			optionTwoCheckBox.IsChecked = false;
			optionThreeCheckBox.IsChecked = false;
		}

		private void OnOptionTwoClicked()
		{
			optionOneCheckBox.IsChecked = false;
			optionThreeCheckBox.IsChecked = false;
		}

		private void OnOptionThreeClicked()
		{
			optionOneCheckBox.IsChecked = false;
			optionTwoCheckBox.IsChecked = false;
		}

		/// <summary>
		/// Each help icon flips only its own help label, so any mix of help texts can be open at
		/// once.
		/// </summary>
		private void ToggleOptionOneHelp()
		{
			optionOneHelpLabel.IsVisible = !optionOneHelpLabel.IsVisible;
		}

		private void ToggleOptionTwoHelp()
		{
			optionTwoHelpLabel.IsVisible = !optionTwoHelpLabel.IsVisible;
		}

		private void ToggleOptionThreeHelp()
		{
			optionThreeHelpLabel.IsVisible = !optionThreeHelpLabel.IsVisible;
		}

		private void Submit()
		{
			// The status is hidden first so that an earlier warning does not stay visible while
			// the outcome is worked out again.
			statusLabel.IsVisible = false;
			// When any choice is checked, the submit button is hidden and a neutral message
			// replaces the warning before the flag call, which blocks a second submission.
			if (optionOneCheckBox.IsChecked || optionTwoCheckBox.IsChecked || optionThreeCheckBox.IsChecked)
			{
				submitButton.IsVisible = false;
				statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
				statusLabel.Text = SettingsStore.Instance.Setting32Text2;
				statusLabel.IsVisible = true;
			}

			// Checked in order one, two, three, and the first checked choice wins; because the
			// click handlers keep the choices exclusive, normally only one branch can match.
			if (optionOneCheckBox.IsChecked)
			{
				viewModel.flagWireMessage(1);
				return;
			}

			if (optionTwoCheckBox.IsChecked)
			{
				viewModel.flagWireMessage(2);
				return;
			}

			if (optionThreeCheckBox.IsChecked)
			{
				viewModel.flagWireMessage(3);
				return;
			}

			// Reached only when nothing is checked: the warning text comes back in the alert color
			// and the submit button stays visible, so the user can pick a choice and submit again.
			statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
			statusLabel.Text = SettingsStore.Instance.Setting14Text2.ToUpper();
			statusLabel.IsVisible = true;
		}

		private void OnCloseClicked()
		{
			Close();
		}

		private void Close()
		{
			// Passes this view's hash code to the navigation service; both the close button and
			// the flag notification end up here.
			AppContext.Services.Navigation.SetPage(GetHashCode());
		}

		private void OnWireMessageFlagged()
		{
			// Closing here, not in Submit, means the view stays open until the view model reports
			// that the flag was recorded.
			Close();
		}
	}
}
