/*
 * Builds a slide-in page that covers the left 90% of the screen, with a tappable mask over the
 * remaining 10%. Initialize builds the child views once and then registers the page with the
 * navigation service on every call. SlideOutToLeft is passed to that service as an Action<int>
 * callback. Hide, reached from both the mask tap and the close button, slides the page away and
 * asks navigation to open a panel keyed by this page's hash code.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using System;
using Xamarin.Forms;

namespace App
{
    internal class GettingStartedPage : AbsoluteLayout
    {
        /// <summary>
        /// Set on the first Initialize so the view tree is added only once; without it, repeat
        /// calls would stack duplicate children.
        /// </summary>
        private bool isLayoutBuilt;

        internal GettingStartedPage()
        {
        }

        internal void Initialize()
        {
            // On later calls this block is skipped, and only the navigation registration below
            // runs.
            if (!this.isLayoutBuilt)
            {
                this.isLayoutBuilt = true;
                this.BuildLayout();
                this.Refresh();
            }
            // Runs on every Initialize, including repeats.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.GettingStarted, this, new Action<int>(this.SlideOutToLeft));
        }

        private void BuildLayout()
        {
            AbsoluteLayout panel = new AbsoluteLayout
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1)
            };
            // All flags are proportional, so (0, 0, 0.9, 1.0) means the left edge, full height and
            // 90% of the page width.
            this.Children.Add(panel, new Rectangle(0.0, 0.0, 0.9, 1.0), AbsoluteLayoutFlags.All);

            // Column widths of 1, 3 and 1 make the frame 5 units wide; rows are 1 unit, then the
            // remaining height.
            Grid frame = new Grid
            {
                Padding = 0.0,
                ColumnSpacing = 0.0,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(1.0, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(3.0, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1.0, GridUnitType.Absolute)
                    }
                },
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = new GridLength(1.0, GridUnitType.Absolute)
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(1.0, GridUnitType.Star)
                    }
                }
            };
            // Column span 0 to 3 and row span 0 to 1 give a top bar across all 5 units, 1 unit
            // high.
            frame.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 0, 1);
            // Left edge: column 0, spanning both rows, so full height.
            frame.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 1, 0, 2);
            // Right edge: column 2, full height. The 3-unit middle column below the top bar stays
            // uncovered and shows the grid's Primary4 background.
            frame.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 2, 3, 0, 2);
            // With a proportional X of 1.0 and AutoSize width, the frame sits flush against the
            // panel's right edge at full height.
            panel.Children.Add(frame, new Rectangle(1.0, 0.0, AbsoluteLayout.AutoSize, 1.0), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.HeightProportional);

            ContentView mask = new ContentView
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask)
            };
            mask.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(6105), new Action(this.Hide), null, null)
            });
            // A proportional X of 1.0 places a view at (parentWidth - width) * 1.0. With a width
            // of 0.1, the mask fills the right 10% and meets the panel's 0.9.
            this.Children.Add(mask, new Rectangle(1.0, 0.0, 0.1, 1.0), AbsoluteLayoutFlags.All);

            StackLayout content = new StackLayout
            {
                Padding = new Thickness(10.0, 0.0)
            };
            // Content is added after the frame, so it draws above it in z-order.
            panel.Children.Add(content, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);

            CloseButtonView closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(6108), new Action(this.Hide), null, null)
            };
            // Added last so it draws over the content at the panel's top-right corner. Its command
            // uses the same Hide action as the mask tap.
            panel.Children.Add(closeButton, new Rectangle(1.0, 0.0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

            // The 25x25 first cell holds the icon, and the star column gives the title the rest of
            // the width.
            Grid header = new Grid
            {
                Padding = new Thickness(0.0, 10.0, 0.0, 0.0),
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = new GridLength(25.0, GridUnitType.Absolute)
                    }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(25.0, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1.0, GridUnitType.Star)
                    }
                }
            };
            header.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_PROFILE, false), 0, 0);
            Label title = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue26.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            title.VerticalOptions = LayoutOptions.Center;
            header.Children.Add(title, 1, 0);
            content.Children.Add(header);

            content.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill
            });

            // The label takes whatever width remains after the Auto column sizes itself to the
            // button.
            Grid actionRow = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = new GridLength(25.0, GridUnitType.Absolute)
                    }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(1.0, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    }
                }
            };
            Label label = LabelFactory.CreateNamedLabel(StringTable.GetString(6089), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            label.VerticalOptions = LayoutOptions.Center;
            actionRow.Children.Add(label, 0, 0);
            ActionButton actionButton = new ActionButton
            {
                HeightRequest = 30.0,
                Content = SettingsStore.Instance.Setting28Value3.ToUpper(),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1)
            };
            actionRow.Children.Add(actionButton, 1, 0);
            content.Children.Add(actionRow);
        }

        private void Refresh()
        {
        }

        /// <summary>
        /// Starts the slide animation without waiting for it, then calls OpenPanel with this
        /// instance's hash code as its identifier.
        /// </summary>
        private void Hide()
        {
            this.SlideOutToLeft(0);
            AppContext.Services.Navigation.OpenPanel(this.GetHashCode());
        }

        /// <summary>
        /// The int parameter matches the Action&lt;int&gt; signature expected by
        /// NavigateWithResult.
        /// </summary>
        internal void SlideOutToLeft(int position)
        {
            // Moves the page left by App2.LayoutScale over 250 ms with cubic easing. The task is
            // discarded, so the method returns while the animation is still running.
            _ = this.TranslateTo(-App2.LayoutScale, 0.0, 250U, Easing.CubicInOut);
        }
    }
}
