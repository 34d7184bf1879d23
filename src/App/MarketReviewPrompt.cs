/*
 * Builds a full-width, vertically centred prompt asking the player to rate the app, and reacts to
 * the player's choice. The constructor stacks themed labels, five star images and four buttons
 * inside a bordered grid. Each button's RelayCommand calls one of the private handlers. Every
 * handler writes a profile setting, calls ClearFormations and then hides the prompt by setting
 * IsVisible to false, so the view stays in the visual tree after a choice. Review and NeverAsk set
 * MarketReviewComplete, while RemindLater and GiveFeedback push NextMarketPromptLevel ten levels
 * ahead.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class MarketReviewPrompt : AbsoluteLayout
    {
        internal MarketReviewPrompt()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

            // Single-column frame with five rows: rows 0 and 4 are 1-unit lines, rows 1 and 3 hold
            // divider images, and row 2 holds the content, sized to its children by Auto.
            var promptOptionsLayout = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            // Primary1 boxes fill the 1-unit rows 0 and 4, drawing thin lines above and below the
            // prompt.
            promptOptionsLayout.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 0);
            promptOptionsLayout.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 4);

            // The two dividers use opposite margins, so each sits 5 units inside the frame: the
            // top one is pushed down and the bottom one is pushed up.
            promptOptionsLayout.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0, 5, 0, 0)
            }, 0, 1);
            promptOptionsLayout.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0, 0, 0, 5)
            }, 0, 3);

            // Holds every label and button in vertical order, with 15 units between children and
            // around the edges.
            var contentLayout = new StackLayout
            {
                Spacing = 15,
                Padding = 15
            };
            var titleLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.SettingValue06.ToUpper(),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center
            };
            contentLayout.Children.Add(titleLabel);
            var mainText = new ThemedLabel
            {
                Text = SettingsStore.Instance.SettingValue65,
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center
            };
            contentLayout.Children.Add(mainText);

            // Five fixed 40×40 cells keep the star row at 200 units wide, centred whatever the
            // prompt's width.
            var starRatingLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute)},
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute)},
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute)},
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute)},
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute)}
                }
            };
            // The stars are images only and get no tap handler, so no rating value is captured by
            // this view.
            starRatingLayout.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_GOLDSTAR,
                HeightRequest = 40,
                WidthRequest = 40
            }, 0, 0);
            starRatingLayout.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_GOLDSTAR,
                HeightRequest = 40,
                WidthRequest = 40
            }, 1, 0);
            starRatingLayout.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_GOLDSTAR,
                HeightRequest = 40,
                WidthRequest = 40
            }, 2, 0);
            starRatingLayout.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_GOLDSTAR,
                HeightRequest = 40,
                WidthRequest = 40
            }, 3, 0);
            starRatingLayout.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_GOLDSTAR,
                HeightRequest = 40,
                WidthRequest = 40
            }, 4, 0);

            contentLayout.Children.Add(starRatingLayout);

            // The command's name comes from nameof, and the lambda defers the call until the
            // button is clicked.
            var buttonReview = new ActionButton
            {
                Content = SettingsStore.Instance.SettingValue32.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                ClickCommand = new RelayCommand(nameof(Review), () => Review(), null, null)
            };
            contentLayout.Children.Add(buttonReview);
            // RemindLater, NeverAsk and Feedback share the same 30-unit height and Primary2
            // border, which sets them apart from the Secondary-coloured review button.
            var buttonRemindLater = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.CacheEntry01Text.ToUpper(),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary2),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                ClickCommand = new RelayCommand(nameof(RemindLater), () => RemindLater(), null, null)
            };
            contentLayout.Children.Add(buttonRemindLater);
            var buttonNever = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.Text57.ToUpper(),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary2),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                ClickCommand = new RelayCommand(nameof(NeverAsk), () => NeverAsk(), null, null)
            };
            contentLayout.Children.Add(buttonNever);
            // Small caption placed just above the feedback button.
            var feedbackText = new ThemedLabel
            {
                Text = SettingsStore.Instance.SettingValue63,
                NamedFontSize = NamedSize.Small,
                HorizontalTextAlignment = TextAlignment.Center
            };
            contentLayout.Children.Add(feedbackText);
            var buttonFeedback = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.SettingValue08.ToUpper(),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary2),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                ClickCommand = new RelayCommand(nameof(GiveFeedback), () => GiveFeedback(), null, null)
            };
            contentLayout.Children.Add(buttonFeedback);

            // Content goes in row 2, between the two dividers.
            promptOptionsLayout.Children.Add(contentLayout, 0, 2);
            // Proportional X and Y of .5 centre the frame, a proportional width of 1 spans the
            // full width, and AutoSize lets the grid pick its own height.
            Children.Add(promptOptionsLayout, new Rectangle(.5, .5, 1, AbsoluteLayout.AutoSize),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
        }

        /// <summary>
        /// Ends the current session through Logout, then marks the review as done, so
        /// MarketReviewComplete is set.
        /// </summary>
        private void Review()
        {
            AppContext.Services.Session.Logout();
            AppContext.Services.Profile.Settings.MarketReviewComplete = true;
            AppContext.Services.Profile.ClearFormations();

            IsVisible = false;
        }

        /// <summary>
        /// Postpones the prompt by ten levels: at CurrentLevel 23, NextMarketPromptLevel becomes
        /// 33.
        /// </summary>
        private void RemindLater()
        {
            AppContext.Services.Profile.Settings.NextMarketPromptLevel = AppContext.GameState.Hud.CurrentLevel + 10;
            AppContext.Services.Profile.ClearFormations();

            IsVisible = false;
        }

        /// <summary>
        /// Same as Review minus the Logout call: it only marks the review as complete so the prompt
        /// is not shown again.
        /// </summary>
        private void NeverAsk()
        {
            AppContext.Services.Profile.Settings.MarketReviewComplete = true;
            AppContext.Services.Profile.ClearFormations();

            IsVisible = false;
        }

        /// <summary>
        /// Postpones the prompt in the same way as RemindLater, then also calls RenewToken on the
        /// session.
        /// </summary>
        private void GiveFeedback()
        {
            AppContext.Services.Profile.Settings.NextMarketPromptLevel = AppContext.GameState.Hud.CurrentLevel + 10;
            AppContext.Services.Profile.ClearFormations();
            AppContext.Services.Session.RenewToken();

            IsVisible = false;
        }
    }
}
