/*
 * Builds a tutorial panel that shows faction branding, a help image, scrollable help text, one
 * page dot per tutorial step, and back, next, close and help-link controls. The constructor reads
 * the player state and the overlay view model from the shared game state, lays out the views in
 * SetupGrid, then binds handlers to their properties. Faction changes restyle the header, ShowHelp
 * changes rebuild the dots, and step changes refresh the image, text, buttons and highlighted dot.
 * The button handlers only dim a dot and move or reset the overlay's step; the rest of the refresh
 * is left to the CurrentTutorialStep binding.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class TutorialHud : Grid, IDisposable
    {
        /// <summary>
        /// hud and overlay are shared game-state objects; each binder watches one of them and calls
        /// back into this class when a named property changes.
        /// </summary>
        private PlayerState hud;
        private PropertyBinder hudBinder;
        private HudViewModel overlay;
        private PropertyBinder overlayBinder;

        private ContentView helpImageContainer;
        private Label helpLabel;
        private ActionButton previousButton;
        private ActionButton nextButton;
        private CachedImageView nextButtonImage;
        private StackLayout paginationContainer;
        /// <summary>
        /// Holds the same dot images that are added to paginationContainer, in step order, so index
        /// i here is the dot for tutorial step index i.
        /// </summary>
        private List<CachedImageView> paginationImages;
        private CachedImageView factionBackground;
        private CachedImageView factionArtwork;
        private Label factionTitle;

        internal TutorialHud()
        {
            // SetupGrid must run before SetupBindings because the bound handlers (Factions,
            // ShowHelp, UpdateTutorial) dereference the views that SetupGrid creates.
            hud = AppContext.GameState.Hud;
            hudBinder = new PropertyBinder(hud);
            overlay = AppContext.GameState.Overlay;
            overlayBinder = new PropertyBinder(overlay);
            paginationImages = new List<CachedImageView>();

            SetupGrid();
            SetupBindings();
        }

        private void SetupGrid()
        {
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
            this.Padding = new Thickness(20);
            // The two half-star rows at the ends take equal shares of the leftover height, which
            // centres rows 1 to 6 vertically: header, help image (100), help text (100), page
            // dots, buttons (75), help link.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition{ Height = new GridLength(0.5, GridUnitType.Star) },
                new RowDefinition{ Height = GridLength.Auto },
                new RowDefinition{ Height = new GridLength(100, GridUnitType.Absolute) },
                new RowDefinition{ Height = new GridLength(100, GridUnitType.Absolute) },
                new RowDefinition{ Height = GridLength.Auto },
                new RowDefinition{ Height = new GridLength(75, GridUnitType.Absolute) },
                new RowDefinition{ Height = GridLength.Auto },
                new RowDefinition{ Height = new GridLength(0.5, GridUnitType.Star) },
            };
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
            };

            // Faction Background
            this.factionBackground = new CachedImageView(true)
            {
                Aspect = Aspect.Fill,
            };

            // The arguments are left, right, top and bottom with the right and bottom bounds
            // excluded, so the background covers rows 1 through 6 behind every content row.
            this.Children.Add(this.factionBackground, 0, 1, 1, 7);

            // Container
            Grid container = new Grid
            {
                Padding = new Thickness(10),
                RowDefinitions =
                {
                    new RowDefinition{ Height = new GridLength(40, GridUnitType.Absolute) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(40, GridUnitType.Absolute) },
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                },
            };

            // Faction Artwork / Icon
            factionArtwork = new CachedImageView(false);
            // Inside the header grid the artwork sits in the fixed 40 by 40 cell and the title
            // fills the star column to its right.
            container.Children.Add(factionArtwork, 0, 0);

            // Faction Title
            this.factionTitle = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Small,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);
            factionTitle.VerticalOptions = LayoutOptions.Center;

            container.Children.Add(this.factionTitle, 1, 0);
            this.Children.Add(container, 0, 1);

            this.helpImageContainer = new ContentView
            {
                Padding = new Thickness(5, 0),
            };
            this.Children.Add(helpImageContainer, 0, 2);

            // Help Text
            helpLabel = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);

            helpLabel.HorizontalTextAlignment = TextAlignment.Center;

            // The help text row is fixed at 100 units, so the label sits in a scroll view and
            // longer text scrolls instead of overflowing.
            var helpScroll = new ScrollView
            {
                Padding = new Thickness(10, 0),
                Content = helpLabel,
            };
            this.Children.Add(helpScroll, 0, 3);

            var textContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            this.paginationContainer = textContainer;
            this.Children.Add(paginationContainer, 0, 4);

            // Previous Button
            previousButton = new ActionButton
            {
                IsVisible = false,
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.BTN_NEXT,
                    Rotation = 180,
                },
                ClickCommand = new RelayCommand(StringTable.GetString(5269), ShowPreviousStep, null, null),
            };
            var previousContainer = new ContentView
            {
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(10),
                Content = previousButton,
            };
            this.Children.Add(previousContainer, 0, 5);

            // Next Button
            nextButtonImage = new CachedImageView(false)
            {
                ImageKind = ImageEnum.BTN_NEXT,
            };
            nextButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = nextButtonImage,
                ClickCommand = new RelayCommand(StringTable.GetString(5289), ShowNextStep, null, null),
            };
            var nextContainer = new ContentView
            {
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(10),
                Content = nextButton,
            };
            // Both button containers share row 5; their Start and End horizontal options put back
            // on the left and next on the right of the same cell.
            this.Children.Add(nextContainer, 0, 5);

            var helpLink = LabelFactory.CreateTappableLabel(
                SettingsStore.Instance.FallbackText,
                NamedSize.Small,
                SkinColors.Primary1,
                OpenHelp,
                true,
                false);
            helpLink.HorizontalOptions = LayoutOptions.Center;
            var helpLinkContainer = new ContentView
            {
                Padding = new Thickness(10),
                Content = helpLink,
            };
            this.Children.Add(helpLinkContainer, 0, 6);

            var closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(5264), CloseButton_Clicked, null, null),
            };
            // Spans rows 1 and 2, so the close button overlaps the header and the help image area.
            this.Children.Add(closeButton, 0, 1, 1, 3);
        }

        private void SetupBindings()
        {
            hudBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.FactionId), Factions, true);
            overlayBinder.BindProperty(PropertyNames.NameOf<HudViewModel>(x => x.ShowHelp), ShowHelp, true);
            overlayBinder.BindProperty(PropertyNames.NameOf<HudViewModel>(x => x.CurrentTutorialStep), UpdateTutorial, true);
        }

        private void CloseButton_Clicked()
        {
            overlay.ResetTutorial();
        }

        private void ShowNextStep()
        {
            var images = paginationImages;
            // Dims the dot of the step being left, but only when the index is between 0 and Count
            // - 1: with 3 dots, index 2 dims dot 2, while index -1 or 3 skips dimming. The new
            // step's dot is highlighted by UpdateTutorial, not here.
            if (images != null && overlay.CurrentTutorialStepIndex > -1 && paginationImages.Count > overlay.CurrentTutorialStepIndex) {
                var indicator = paginationImages[overlay.CurrentTutorialStepIndex];
                AppContext.Services.PropertyNotifier.Notify(() => DimIndicator(indicator), StringTable.GetString(5295));
            }

            overlay.AdvanceTutorial();
        }

        private void ShowPreviousStep()
        {
            // Same dimming before stepping back, but gated on HasPreviousTutorialStep rather than
            // on the index being non-negative.
            if (overlay.HasPreviousTutorialStep
                && paginationImages != null
                && paginationImages.Count > overlay.CurrentTutorialStepIndex) {
                var indicator = paginationImages[overlay.CurrentTutorialStepIndex];
                AppContext.Services.PropertyNotifier.Notify(() => DimIndicator(indicator), StringTable.GetString(5308));
            }

            overlay.StepBack();
        }

        private void HighlightIndicator(CachedImageView image)
        {
            // Fades to full opacity over 250 ms only when the dot is dimmed, so a dot already at 1
            // is not animated again; the callback also assigns exactly 1.
            if (image.Opacity < 1)
                SafeTaskRunner.RunSafelyWithCallback(
                    async () => await image.FadeTo(1, 250, Easing.CubicInOut),
                    () => image.Opacity = 1);
        }

        private void DimIndicator(CachedImageView image)
        {
            // Leaves the dot alone unless it is brighter than 0.3: a dot at 1 fades to 0.3 over
            // 250 ms, and a dot already at 0.3 is skipped.
            if (!(image.Opacity > 0.3))
                return;

            SafeTaskRunner.RunSafelyWithCallback(
                async () => await image.FadeTo(0.3, 250, Easing.CubicInOut),
                () => image.Opacity = 0.3);
        }

        private void OpenHelp()
        {
            // The help link only navigates back one page.
            AppContext.Services.Navigation.GoBack();
        }

        public void Dispose()
        {
            // Disposing resets the tutorial in the shared overlay view model.
            overlay.ResetTutorial();
        }

        private void Factions()
        {
            // The flags are tested in order swarm, legion, faceless, and the first true one sets
            // the background, artwork, title colour and title text (the uppercased faction setting
            // text plus a fixed string-table suffix). If none is true, the header keeps what it
            // already shows, which at start is an empty title.
            if (hud.IsSwarm) {
                factionBackground.ImageKind = ImageEnum.BG_SWARM_LG;
                factionArtwork.ImageKind = ImageEnum.IMG_ART_KIMYO_PROFILE;
                factionTitle.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
                factionTitle.Text = SettingsStore.Instance.Setting28Text.ToUpper() + StringTable.GetString(5325);
            } else if (hud.IsLegion) {
                factionBackground.ImageKind = ImageEnum.BG_LEGION_LG;
                factionArtwork.ImageKind = ImageEnum.IMG_ART_SUNDAY_PROFILE;
                factionTitle.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
                factionTitle.Text = SettingsStore.Instance.Setting29Text.ToUpper() + StringTable.GetString(5325);
            } else if (hud.IsFaceless) {
                factionBackground.ImageKind = ImageEnum.BG_FACELESS_LG;
                factionArtwork.ImageKind = ImageEnum.IMG_ART_PROMETHEUS_PROFILE;
                factionTitle.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
                factionTitle.Text = SettingsStore.Instance.CacheEntry16Text.ToUpper() + StringTable.GetString(5325);
            }
        }

        private void ShowHelp()
        {
            // If help is being shown
            if (overlay.ShowHelp) {
                // Clear the container holding everything in it
                this.paginationContainer.Children.Clear();

                // Clear the current images for the tutorial
                paginationImages.Clear();

                // A null step list counts as zero; with no steps the overlay's tutorial is reset
                // and the dots stay cleared.
                int count = overlay.TutorialSteps?.Count ?? 0;

                if (count > 0) {
                    // Populate tutorial steps
                    for (int i = 0; i < overlay.TutorialSteps.Count; i++) {
                        var image = new CachedImageView(false)
                        {
                            ImageKind = ImageEnum.ICN_PAGINATION_ACTIVE,
                            HeightRequest = 25,
                            Opacity = 0.3,
                        };

                        // Every dot starts dimmed except the first: with 3 steps the opacities are
                        // 1, 0.3 and 0.3.
                        if (i == 0)
                            image.Opacity = 1;

                        this.paginationContainer.Children.Add(image);
                        this.paginationImages.Add(image);
                    }
                }
                else {
                    overlay.ResetTutorial();
                }
            }
        }

        private void UpdateTutorial()
        {
            //If the overlay has a tutorial step selected
            if (paginationImages != null
                && overlay.CurrentTutorialStepIndex > -1
                && paginationImages.Count > overlay.CurrentTutorialStepIndex) {
                //Change the image of the current step to hightlighted
                var image = this.paginationImages[this.overlay.CurrentTutorialStepIndex];
                AppContext.Services.PropertyNotifier.Notify(() => this.HighlightIndicator(image), StringTable.GetString(5327));
            }

            // The back button is shown only when the overlay reports a previous step.
            this.previousButton.IsVisible = overlay.HasPreviousTutorialStep;

            // The image is assigned only when it differs from the current one. The last step shows
            // the confirm icon, and pressing it still runs ShowNextStep.
            if (overlay.HasNextTutorialStep && nextButtonImage.ImageKind != ImageEnum.BTN_NEXT) {
                nextButtonImage.ImageKind = ImageEnum.BTN_NEXT;
            }
            else if (!overlay.HasNextTutorialStep && nextButtonImage.ImageKind != ImageEnum.BTN_CONFIRM) {
                nextButtonImage.ImageKind = ImageEnum.BTN_CONFIRM;
            }

            if (!string.IsNullOrEmpty(overlay.CurrentTutorialStep?.HelpImageFileName)) {
                var concreteImage = ImageFactory.CreateNamedImage(this.overlay.CurrentTutorialStep.HelpImageFileName, true);
                // Width leaves room for the grid's 20-unit padding on each side: a LayoutScale of
                // 400 gives 360.
                concreteImage.WidthRequest = App2.LayoutScale - 40;
                concreteImage.HorizontalOptions = LayoutOptions.Center;
                helpImageContainer.Content = concreteImage;
            }
            else {
                // Clears the previous step's image when the current step has no help image, so it
                // does not stay on screen.
                helpImageContainer.Content = null;
            }

            // With no current step the null-conditional yields null, and the label shows no text.
            this.helpLabel.Text = this.overlay.CurrentTutorialStep?.HelpText;
        }
    }
}
