/*
 * A welcome screen built as a single-column grid that stays hidden and empty until the first Show
 * call, which builds the layout once and then makes it visible and starts navigation to the first
 * welcome page. The layout stacks a header, a thin divider, a tappable link, an intro text, a
 * "more" button, an image and a footer holding a next button. The "more" button calls ShowDetails,
 * which hides the intro, button and image and reveals a scrolling details list over their rows.
 * The two callbacks given to the constructor are wired to the link and the next button, and
 * Dispose disposes the disposable direct children and clears them.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;
using static Zennorio.Client.Enums.SkinColors;

namespace App
{
    internal class WelcomePage : Xamarin.Forms.Grid, System.IDisposable
    {
        private CachedImageView welcomeImage;
        private ActionButton moreButton;
        private PropertyBinder binder;
        private ScrollView detailsScroll;
        private Label introLabel;
        /// <summary>
        /// Stored by the constructor and used only when BuildLayout wires it to the tappable link
        /// label.
        /// </summary>
        private Action linkAction;
        private Action nextAction;
        /// <summary>
        /// Guards the one-time build in Show; it is never reset, so after Dispose clears the
        /// children a later Show does not rebuild them.
        /// </summary>
        private bool initialized;

        internal WelcomePage(
            System.Action linkAction,
            System.Action nextAction //next
            )
        {

            this.linkAction = linkAction;
            this.nextAction = nextAction;
            // The page stays hidden until Show is called.
            IsVisible = false;
        }

        internal void Show()
        {
            // The layout is built on the first Show only, so repeated calls just make the page
            // visible again and navigate.
            if (!this.initialized)
            {
                this.initialized = true;
                this.binder = new PropertyBinder(null);
                this.BuildLayout();
            }
            this.IsVisible = true;
            AppContext.Services.Navigation.NavigateWithResult(NavPages.WelcomeOne, this, null);
        }

        private void BuildLayout()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(Background3);
            Padding = new Thickness(20);
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
            };
            // Rows by index: 0 header, 1 a one-unit-high divider line, 2 link, 3 intro text, 4
            // "more" button, 5 image taking the remaining height, 6 a fixed 50-unit footer.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)},
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition {Height = GridLength.Star},
                new RowDefinition {Height = new GridLength(50, GridUnitType.Absolute)}
            };

            var headerLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting17Text.ToUpper(), NamedSize.Large, Foreground1, Transparent, TextAlignment.Start, TextAlignment.Start);
            this.Children.Add(headerLabel, 0, 0);
            // The BoxView fills the one-unit row 1, so it draws as a thin divider under the
            // header.
            this.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(Primary1) }, 0, 1);

            var linkLabel = LabelFactory.CreateTappableLabel(SettingsStore.Instance.SettingValue41.ToUpper(), NamedSize.Medium, Primary1, linkAction, true, false);
            linkLabel.HorizontalOptions = LayoutOptions.Center;
            linkLabel.VerticalOptions = LayoutOptions.Start;
            // The ContentView adds 20 units of vertical padding above and below the link inside
            // row 2.
            this.Children.Add(new ContentView { Padding = new Thickness(0, 20), Content = linkLabel }, 0, 2);

            introLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry43Text, NamedSize.Medium, Foreground1, Transparent, TextAlignment.Start, TextAlignment.Start);
            Children.Add(introLabel, 0, 3);

            moreButton = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.Setting16Text.ToUpper(),
                HorizontalOptions = LayoutOptions.Start,
                ClickCommand = new RelayCommand(StringTable.GetString(28673), ShowDetails, null, null)
            };
            this.Children.Add(moreButton, 0, 4);

            welcomeImage = new CachedImageView(true) { ImageKind = ImageEnum.IMG_ART_WELCOME };
            // The image is centred horizontally except on the platform whose name equals this
            // table string.
            if (Device.RuntimePlatform != StringTable.GetString(28681))
            {
                welcomeImage.HorizontalOptions = LayoutOptions.Center;
            }
            this.Children.Add(welcomeImage, 0, 5);

            var gridLayout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition {Height=GridLength.Auto},
                    new RowDefinition {Height=GridLength.Auto},
                    new RowDefinition {Height=GridLength.Auto},
                    new RowDefinition {Height=GridLength.Auto},
                    new RowDefinition {Height=GridLength.Auto},
                    new RowDefinition {Height=GridLength.Auto}
                },
                ColumnDefinitions =
                {
                   new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
                RowSpacing = 10,
                Padding = new Thickness(10)
            };
            // The first detail line shows the same text as introLabel, so that text stays visible
            // after ShowDetails hides introLabel.
            gridLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry43Text, NamedSize.Medium, Foreground1, Transparent, TextAlignment.Start, TextAlignment.Start), 0, 0);
            gridLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry44Text, NamedSize.Medium, Foreground1, Transparent, TextAlignment.Start, TextAlignment.Start), 0, 1);
            gridLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting12Text, NamedSize.Medium, Foreground1, Transparent, TextAlignment.Start, TextAlignment.Start), 0, 2);
            gridLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting13Text, NamedSize.Medium, Foreground1, Transparent, TextAlignment.Start, TextAlignment.Start), 0, 3);
            gridLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting52Text, NamedSize.Medium, Foreground1, Transparent, TextAlignment.Start, TextAlignment.Start), 0, 4);
            gridLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting53Text, NamedSize.Medium, Foreground1, Transparent, TextAlignment.Start, TextAlignment.Start), 0, 5);
            this.detailsScroll = new ScrollView
            {
                IsVisible = false,
                Content = gridLayout
            };
            // The arguments are left, right, top, bottom, so column 0 and rows 3 to 5 (bottom 6 is
            // exclusive); the hidden scroll view shares those rows with the intro, button and
            // image it replaces.
            this.Children.Add(detailsScroll, 0, 1, 3, 6);

            var footerLayout = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                },
                RowDefinitions =
                {
                    new RowDefinition {Height=GridLength.Auto}
                }
            };
            var nextButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_NEXT },
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(28678), nextAction, null, null)
            };
            footerLayout.Children.Add(nextButton, 1, 0);
            this.Children.Add(footerLayout, 0, 6);
        }

        /// <summary>
        /// A one-way switch: nothing here shows the intro, button or image again or hides the
        /// details.
        /// </summary>
        private void ShowDetails()
        {
            introLabel.IsVisible = false;
            moreButton.IsVisible = false;
            welcomeImage.IsVisible = false;
            detailsScroll.IsVisible = true;
        }

        public void Dispose()
        {
            // Only direct children are tested, so views nested inside the inner grids or the
            // scroll view are not checked individually here.
            foreach (View view in this.Children)
            {
                if (view is IDisposable viewToDispose)
                {
                    viewToDispose.Dispose();
                }
            }
            // Clearing after the loop detaches the disposed views from the grid.
            this.Children.Clear();
        }
    }
}
