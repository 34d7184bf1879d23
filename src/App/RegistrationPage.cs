/*
 * Shows a registration panel that stays hidden and unbuilt until first requested. EnsureLoaded
 * binds the registration view model from game state and builds the layout on the first call only,
 * then makes the view visible on every call. The layout vertically centres a header between two
 * 1-unit lines. The header holds a divider, a row with a logo and a spinner, a title and another
 * divider. HideInfo hides that spinner.
 */
using System;

using Xamarin.Forms;

using Zennorio.Client.Enums;

namespace App
{
    internal class RegistrationPage : ContentView
    {
        private RegistrationViewModel viewModel;
        private PropertyBinder binder;
        private SpinnerView spinner;
        /// <summary>
        /// Set on the first EnsureLoaded call so that the view model, the binder and the layout are
        /// created only once.
        /// </summary>
        private bool isLoaded;

        internal RegistrationPage()
        {
            // Stays hidden until EnsureLoaded is called, so an unbuilt, empty view is never shown.
            IsVisible = false;
        }
        internal void EnsureLoaded()
        {
            // Later calls skip straight to setting IsVisible, so the view keeps the view model it
            // got on the first call even if game state changes.
            if (!isLoaded)
            {
                isLoaded = true;
                viewModel = AppContext.GameState.Registration2;
                binder = new PropertyBinder(viewModel);

                BuildLayout();
            }

            IsVisible = true;
        }
        public void HideInfo()
        {
            // The spinner is null until the first EnsureLoaded builds the layout, so calling this
            // earlier does nothing.
            if (spinner != null)
            {
                spinner.IsVisible = false;
            }
        }
        private void BuildLayout()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

            // The two 0.5-star rows split the spare height equally. This keeps the auto-height
            // header centred between the 1-unit lines in rows 1 and 3.
            Grid grid = new Grid()
            {
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition {Height = new GridLength(.5, GridUnitType.Star)},
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)},
                        new RowDefinition {Height = GridLength.Auto},
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)},
                        new RowDefinition {Height = new GridLength(.5, GridUnitType.Star)}
                    },
                ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                    }
            };

            // This overload of Children.Add takes column then row, so these lines sit in rows 1
            // and 3 of the single column.
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3);

            StackLayout headerStackLayout = new StackLayout { Padding = new Thickness(20, 5) };
            headerStackLayout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });

            StackLayout downStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            downStackLayout.Children.Add(new ContentView() { Content = ImageFactory.CreateImage(ImageEnum.ICN_LOGO2, false), HeightRequest = 40 });
            // This empty FillAndExpand view takes up the free width, which pushes the spinner to
            // the right end of the row.
            downStackLayout.Children.Add(new ContentView { HorizontalOptions = LayoutOptions.FillAndExpand });

            spinner = new SpinnerView() { HorizontalOptions = LayoutOptions.End };
            downStackLayout.Children.Add(spinner);

            headerStackLayout.Children.Add(downStackLayout);
            headerStackLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry27Text.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            headerStackLayout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });

            grid.Children.Add(headerStackLayout, 0, 2);

            AbsoluteLayout absoluteLayout = new AbsoluteLayout();
            // All flags are proportional, so Rectangle(0, 0, 1, 1) makes the grid fill the whole
            // view.
            absoluteLayout.Children.Add(grid,
                                                                                   new Rectangle(0, 0, 1, 1),
                                                                                   AbsoluteLayoutFlags.All);
            Content = absoluteLayout;
        }
    }
}
