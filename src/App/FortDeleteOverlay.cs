/*
 * Shows a masked, framed popup that asks the user to confirm an action on the map view model's
 * active fort, then swaps in a progress label and finally a result panel. The constructor builds
 * the whole view tree and then binds LastDeleteFortUtc, so each change of that property runs
 * OnDeleteFortCompleted. ConfirmDelete hides the confirm controls, shows progress and calls
 * Refresh on the view model. Completion hides progress, colours and fills the result label from
 * DeleteFortSuccess and DeleteFortMessage, then queues a fade-in. The OK button and the close
 * button both call ScheduleLaunchCheck.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class FortDeleteOverlay : AbsoluteLayout
    {
        private MapViewModel viewModel;
        private PropertyBinder binder;
        private Grid confirmGrid;
        private Grid resultGrid;
        private Label resultLabel;
        private Label progressLabel;

        /// <summary>
        /// The order matters: viewModel must be set before BuildLayout, which reads ActiveFort from
        /// it, and binding comes after BuildLayout because the bound callback uses progressLabel,
        /// resultLabel and resultGrid.
        /// </summary>
        internal FortDeleteOverlay()
        {
            viewModel = AppContext.GameState.MapOverlay;
            binder = new PropertyBinder(viewModel);
            BuildLayout();
            BindViewModel();
        }

        private void BuildLayout()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask);
            Grid grid2 = new Grid()
            {
                ColumnSpacing = 0.0,
                RowSpacing = 0.0
            };
            // Three rows and three columns: the outer ones are 1 unit thick and the middle ones
            // size to content. The four BoxViews below fill these outer strips to draw a 1-unit
            // frame around the content.
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) });
            grid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) });
            grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) });
            grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) });
            // With AbsoluteLayoutFlags.All every value is proportional, so the frame is centred
            // (0.5, 0.5) and takes 90% of the overlay's width and 50% of its height.
            Children.Add(grid2, new Rectangle(0.5, 0.5, 0.9, 0.5),
                AbsoluteLayoutFlags.All);
            // The arguments are left, right, top and bottom. Columns 0 to 3 in row 0 give the top
            // edge, and the next call uses row 2 for the bottom edge.
            grid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 0, 1);
            grid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 2, 3);
            // Column 0 across rows 0 to 3 is the left edge, and the next call uses column 2 for
            // the right edge.
            grid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 1, 0, 3);
            grid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 2, 3, 0, 3);
            StackLayout stackLayout1 = new StackLayout()
            {
                BackgroundColor = Color.Black,
                Padding = 20.0
            };
            // The content goes in the centre cell, at column 1 and row 1, inside the frame.
            grid2.Children.Add(stackLayout1, 1, 1);
            stackLayout1.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0.0, 0.0, 0.0, 5.0)
            });
            // The zone name is read once here and is not bound, so ActiveFort must be non-null
            // when the overlay is constructed.
            stackLayout1.Children.Add(LabelFactory.CreateNamedLabel(viewModel.ActiveFort.ZoneFullName, NamedSize.Large,
                SkinColors.Foreground1));
            stackLayout1.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0.0, 0.0, 0.0, 5.0)
            });
            stackLayout1.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value43.ToUpper(), NamedSize.Medium,
                SkinColors.Foreground1));
            Grid grid1 = new Grid();
            grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The star column 0 stays empty and pushes the button (row 0) and its caption (row 1)
            // into the auto-sized right column.
            confirmGrid = grid1;
            ActionButton confirmButton = new ActionButton()
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.BTN_CONFIRM
                },
                WidthRequest = 50.0,
                HeightRequest = 50.0,
                ClickCommand = new RelayCommand(StringTable.GetString(5847), ConfirmDelete)
            };
            confirmGrid.Children.Add(confirmButton, 1, 0);
            confirmGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfirmText, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Center), 1, 1);
            stackLayout1.Children.Add(confirmGrid);
            // The progress label starts hidden and is shown only between confirming and
            // completion.
            progressLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting64Text, NamedSize.Medium, SkinColors.Foreground1);
            progressLabel.HorizontalTextAlignment = TextAlignment.Center;
            progressLabel.IsVisible = false;
            stackLayout1.Children.Add(progressLabel);
            // The grid starts invisible and fully transparent so that ShowResult can fade it in
            // from opacity 0.
            resultGrid = new Grid()
            {
                IsVisible = false,
                Opacity = 0.0
            };
            resultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            resultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            resultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
            resultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            resultLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1);
            resultLabel.HorizontalTextAlignment = TextAlignment.Center;
            // The message spans column 0 across both rows, beside the OK button and its caption in
            // column 1.
            resultGrid.Children.Add(resultLabel, 0, 1, 0, 2);
            ActionButton okButton = new ActionButton()
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.BTN_CONFIRM
                },
                WidthRequest = 50.0,
                HeightRequest = 50.0,
                ClickCommand = new RelayCommand(StringTable.GetString(5859), () => AppContext.Services.Navigation.ScheduleLaunchCheck())
            };
            resultGrid.Children.Add(okButton, 1, 0);
            resultGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry03Text, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Center), 1, 1);
            stackLayout1.Children.Add(resultGrid);
            CloseButtonView closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(5866), () => AppContext.Services.Navigation.ScheduleLaunchCheck())
            };
            // The close button spans columns 1 to 2 and rows 0 to 1, so it overlaps the top-right
            // of the frame and the content.
            grid2.Children.Add(closeButton, 1, 3, 0, 2);
        }

        /// <summary>
        /// Registers OnDeleteFortCompleted as the handler for changes to LastDeleteFortUtc.
        /// </summary>
        private void BindViewModel() => binder.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.LastDeleteFortUtc), OnDeleteFortCompleted,
            true);

        /// <summary>
        /// Runs when the confirm button is tapped.
        /// </summary>
        private void ConfirmDelete()
        {
            AppContext.Services.Animations.Pulse();
            // Hiding confirmGrid also removes the confirm button, so it cannot be tapped again
            // while the request is pending.
            confirmGrid.IsVisible = false;
            progressLabel.IsVisible = true;
            viewModel.Refresh();
        }

        /// <summary>
        /// Runs through the binding on LastDeleteFortUtc and shows the outcome that the view model
        /// reports.
        /// </summary>
        private void OnDeleteFortCompleted()
        {
            progressLabel.IsVisible = false;
            // Success text uses the Success skin colour, and any other outcome uses Alert1.
            if (viewModel.DeleteFortSuccess)
                resultLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Success);
            else
                resultLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            resultLabel.Text = viewModel.DeleteFortMessage;
            // The grid is made visible first, still at opacity 0, so that the queued fade has
            // something to animate.
            resultGrid.IsVisible = true;
            // ShowResult is not called directly here. It is passed to the property notifier
            // together with a string-table entry.
            AppContext.Services.PropertyNotifier.Notify(ShowResult, StringTable.GetString(5885));
        }

        private void ShowResult()
        {
            // The fade runs through SafeTaskRunner. The callback passed alongside it sets Opacity
            // directly to 1.0, the same end value the fade aims for.
            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(FadeInResultAsync), () => resultGrid.Opacity = 1.0);
        }

        private async Task FadeInResultAsync()
        {
            // Animates from the current opacity, 0 at first, to 1 with a cubic ease, using the
            // default FadeTo duration.
            await resultGrid.FadeTo(1.0, easing: Easing.CubicInOut);
        }
    }
}
