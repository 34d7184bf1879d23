/*
 * Builds a one-column intro screen with a back link, a heading, a divider line, a caption, an
 * illustration and a next button, then shows it through navigation as NavPages.WelcomeTwo. The
 * caller passes in the back and next callbacks. The layout is built on the first Activate call and
 * reused on later calls. The on-screen back link and the navigation back result both run the same
 * back callback.
 */
namespace App
{
    using System;
    using Zennorio.Client.Enums;
    using Zennorio.Client.Events;
    using Xamarin.Forms;
    
    internal class LeadersPanel : Grid, IDisposable
    {
        private PropertyBinder binder;
        private Action backAction;
        private Action nextAction;
        private bool initialized;

        /// <summary>
        /// Only stores the callbacks and hides the panel; no children exist until Activate builds
        /// them.
        /// </summary>
        internal LeadersPanel(Action back, Action next)
        {
            this.backAction = back;
            this.nextAction = next;
            this.IsVisible = false;
        }

        internal void Activate()
        {
            // The initialized flag makes the layout build run once, so repeated Activate calls
            // only show the panel and navigate again instead of adding duplicate children.
            if (!this.initialized)
            {
                this.binder = new PropertyBinder(null);
                this.initialized = true;
                this.init();
            }

            this.IsVisible = true;
            // OnBackRequested is registered as the result callback; it discards the integer and
            // runs the same back action as the on-screen link.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.WelcomeTwo, this, this.OnBackRequested);
        }

        private void OnBackRequested(int args)
        {
            this.backAction();
        }

        private void init()
        {
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            this.Padding = new Thickness(20);
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };
            // Six rows, top to bottom: back link, title, a 1-unit divider line, caption, the
            // illustration taking the remaining height, and a 50-unit row for the next button.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) }
            };
            var back = new ImageLabelRow
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                Image = ImageEnum.ICN_DOUBLE_ARROW,
                Text = SettingsStore.Instance.ConfigValue192.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(28719), this.backAction, null, null)
            };
            this.Children.Add(back, 0, 0);
            var title = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting72Text.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.Children.Add(title, 0, 1);
            this.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 2);
            var label = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry44Text, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.Children.Add(label, 0, 3);
            var points = new CachedImageView(true) { ImageKind = ImageEnum.IMG_ART_LEADERS };
            
            // Centring is applied only when the runtime platform string differs from the string
            // table entry; on a match the image keeps its default horizontal options.
            if (Device.RuntimePlatform != StringTable.GetString(28708))
            {
                points.HorizontalOptions = LayoutOptions.Center;
            }
            this.Children.Add(points, 0, 4);

            var next = new ActionButton { HorizontalOptions=LayoutOptions.End,WidthRequest=50, BordersVisible = false, OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent), Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_NEXT }, ClickCommand = new RelayCommand(StringTable.GetString(28732), this.nextAction, null, null) };
            this.Children.Add(next, 0, 5);
        }

        public void Dispose()
        {
            // Children that implement IDisposable are disposed first, and the collection is
            // cleared only after the loop, since clearing it during enumeration would invalidate
            // the enumerator.
            foreach (View child in this.Children)
            {
                if (child is IDisposable item)
                {
                    item.Dispose();
                }
            }
            
            this.Children.Clear();
        }
    }
}
