/*
 * Builds a shop screen showing either one consumable, chosen by id, or the full consumables list.
 * It also keeps a full-size overlay over that content while the list loads or while the view model
 * reports a purchase in progress. The constructor takes the view model from
 * AppContext.GameState.NewScope, builds the grid, then binds to property changes. That order
 * matters because the change handlers use progressOverlay, which only exists once BuildLayout has
 * run. Each overlay show or hide is handed to SafeTaskRunner as an animation paired with a
 * synchronous method that sets the same final opacity and visibility.
 */
using Zennorio.Client.Enums;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
    public class PurchaseBannerView : Grid
    {
        #region Members
        private ShopViewModel viewModel;
        private PropertyBinder binder;
        private ScrollView scrollView;
        /// <summary>
        /// Shares grid row 3 with scrollView and is added after it, so it is drawn on top and hides
        /// the list whenever it is visible.
        /// </summary>
        private ContentView progressOverlay; // purchase in-progress cover

        /// <summary>
        /// Zero selects list mode (every item in AllConsumables); any other value selects
        /// single-item mode for that id.
        /// </summary>
        private int consumableId;
        private bool isInitialized;
        #endregion

        #region Constructor
        internal PurchaseBannerView(int consumableId = 0)
        {
            this.consumableId = consumableId;

            isInitialized = true;

            viewModel = AppContext.GameState.NewScope;

            binder = new PropertyBinder(viewModel);

            BindingContext = viewModel;

            // BuildLayout must come first: it creates scrollView and progressOverlay, which the
            // bound handlers and LoadConsumables dereference.
            this.BuildLayout();
            this.BindViewModel();
        }
        #endregion

        #region Private Methods
        private void BuildLayout()
        {
            // set padding
            this.Padding = new Thickness(10, 10, 10, 0);

            // set background color
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
            };

            // Row 0 is a fixed 30-unit header holding the 40-wide back button and the title. The
            // title's 40-unit side margins keep its text clear of the button. Rows 1 and 2 size to
            // the resource bar and divider, and row 3 takes all remaining height for the list.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(30) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
            };

            // add back button
            Children.Add(new ActionButton
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40,
                HeightRequest = 30,
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_DOUBLE_ARROW,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(5)
                },
                ClickCommand = new RelayCommand(StringTable.GetString(25164), this.OnBackClicked, null, null)
            }, 0, 0);

            // add label
            Children.Add(new ThemedLabel
            {
                Text = SettingsStore.Instance.SettingText763.ToUpper(),
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                Margin = new Thickness(40, 0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 0);

            // add resource bar
            Children.Add(new ResourceBar(), 0, 1);

            // add divider
            Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill
            }, 0, 2);

            // add consumables list
            ScrollView scroll = new ScrollView();
            Grid.SetRow(scroll, 3);
            scrollView = scroll;
            Children.Add(scroll);

            // add in-process overlay
            ContentView contentView = new ContentView();
            contentView.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
            contentView.Content = new ThemedLabel
            {
                Text = SettingsStore.Instance.SettingValue62.ToUpper(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(contentView, 3);
            progressOverlay = contentView;

            Children.Add(contentView);

            // Runs last because it writes into scrollView, which is assigned just above.
            this.LoadConsumables();
        }

        private void BindViewModel()
        {
            binder.BindProperty(PropertyNames.NameOf<ShopViewModel>(vm => vm.LastUpgradePurchaseUtc), new Action(() => { return; }), true);

            // update on purchase in progress
            binder.BindProperty(PropertyNames.NameOf<ShopViewModel>(vm => vm.PurchaseInProgress), new Action(this.OnPurchaseInProgressChanged), true);
        }

        private void LoadConsumables()
        {
            // In single-item mode the overlay is left as created (visible); only the
            // PurchaseInProgress handler changes it afterwards.
            if (consumableId != 0)
            {
                // get single consumable
                ConsumableItemViewModel item = viewModel.FindConsumableById(consumableId);

                if (item != null)
                {
                    // set item
                    scrollView.Content = new ConsumablePanel { Item = item };
                }
                else
                {
                    // Shown when no consumable matches the id, so the row is never left empty.
                    scrollView.Content = new ThemedLabel
                    {
                        Text = SettingsStore.Instance.Setting06Text2,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                }
            }
            else
            {
                // The list is built off the constructor path as a fire-and-forget task. Failures
                // are reported through SafeTaskRunner with Warning severity instead of reaching
                // the caller.
                SafeTaskRunner.FireAndForget(this.LoadConsumablesAsync, StringTable.GetString(25156), LogSeverityEnum.Warning);
            }
        }

        private async Task LoadConsumablesAsync()
        {
            // The first panel appears only after this delay, so the overlay stays up for at least
            // about 500 ms.
            await Task.Delay(500);

            // set list
            StackLayout stackLayout = new StackLayout();
            // The empty StackLayout is attached before the loop, so panels appear in the list one
            // at a time as they are added.
            scrollView.Content = stackLayout;

            foreach (ConsumableItemViewModel item in viewModel.AllConsumables)
            {
                ConsumablePanel panel = new ConsumablePanel { Item = item };

                stackLayout.Children.Add(panel);

                // Spaces out panel creation: with 30 items this adds about 300 ms on top of the
                // initial 500 ms.
                await Task.Delay(10);
            }

            // Uses a shorter 250 ms fade than the purchase fade-out once loading is complete.
            SafeTaskRunner.RunSafelyWithCallback(this.QuickHideOverlayAsync, this.HideOverlayImmediately);
        }
        #endregion

        #region Event Handlers
        private void OnBackClicked(object parameter)
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }
        #endregion

        #region Data-Context Propery Handlers
        /// <summary>
        /// Covers both directions of PurchaseInProgress, so the overlay follows each purchase start
        /// and finish.
        /// </summary>
        private void OnPurchaseInProgressChanged()
        {
            if (viewModel.PurchaseInProgress)
            {
                // Must be visible before the fade-in starts, or the animation would run on a
                // hidden element.
                progressOverlay.IsVisible = true;

                SafeTaskRunner.RunSafelyWithCallback(this.FadeInOverlayAsync, this.ShowOverlay);
            }
            else
            {
                SafeTaskRunner.RunSafelyWithCallback(this.FadeOutOverlayAsync, this.HideOverlay);
            }
        }

        private async Task FadeInOverlayAsync()
        {
            await progressOverlay.FadeTo(1, 500, Easing.CubicInOut);

            return;
        }

        private void ShowOverlay()
        {
            progressOverlay.Opacity = 1;
        }

        private async Task FadeOutOverlayAsync()
        {
            await progressOverlay.FadeTo(0, 500, Easing.CubicInOut);

            // Visibility is cleared only after the fade ends, so the overlay does not vanish
            // mid-animation. At opacity 0 it is also dropped from the layout.
            progressOverlay.IsVisible = false;

            return;
        }

        private void HideOverlay()
        {
            progressOverlay.Opacity = 0;

            progressOverlay.IsVisible = false;
        }

        private async Task QuickHideOverlayAsync()
        {
            // A null easing gives a plain fade, unlike the CubicInOut used for purchase
            // transitions.
            await progressOverlay.FadeTo(0, 250, null);

            progressOverlay.IsVisible = false;

            return;
        }

        private void HideOverlayImmediately()
        {
            progressOverlay.Opacity = 0;

            progressOverlay.IsVisible = false;

            return;
        }
        #endregion
    }
}
