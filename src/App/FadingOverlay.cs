/*
 * Wraps content in an action button and stacks a colored BoxView layer beneath it in a one-cell
 * grid, fading that layer in or out to show a highlight behind the content. Show and
 * InitializeLayout pass RunAppear or RunDisappear to the property notifier together with a string
 * from the string table. Each runner starts its fade through SafeTaskRunner with a callback that
 * sets the same final opacity. Fades last 200 ms unless scale feedback or animations are disabled,
 * when opacity is set at once.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    class FadingOverlay : ActionButton
    {
        /// <summary>
        /// The closer.
        /// </summary>
        BoxView closer;

        /// <summary>
        /// The color.
        /// </summary>
        SkinColors color;

        /// <summary>
        /// The content grid.
        /// </summary>
        Grid contentGrid;

        /// <summary>
        /// The content.
        /// </summary>
        object content;

        public SkinColors SkinColor
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                // Recolors the existing layer straight away, so a new color shows without
                // rebuilding Content.
                closer.Color = SkinColorPalette.GetSkinColor(color);
            }
        }

        public override object Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
                View view = null;

                // A View is used as is and a string gets a new label stored in TextLabel; any
                // other type breaks into an attached debugger and returns before the grid is
                // rebuilt, although the content field already holds the new value.
                if (value is View)
                {
                    view = value as View;
                }
                else if (value is string)
                {
                    TextLabel = CreateLabel();
                    TextLabel.Text = value as string;
                    view = TextLabel;
                }
                else
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }

                    return;
                }

                // One star-sized row and column make the layer and the content share a single cell
                // that fills the button.
                contentGrid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        }
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Star)
                        }
                    },
                };

                // The layer is added before the content so it is drawn beneath it; since the layer
                // is input transparent, touches reach the content.
                contentGrid.Children.Add(closer, 0, 0);
                contentGrid.Children.Add(view, 0, 0);

                // Each assignment builds a fresh grid but reuses the same layer instance.
                base.Content = contentGrid;
            }
        }

        internal FadingOverlay()
        {
            color = SkinColors.Primary1;

            // Starts at opacity 0, so nothing shows until Appear or ShowCloser raises it.
            closer = new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(color),
                Opacity = 0,
                InputTransparent = true
            };

            OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
            // Paired with Release in the finalizer, so the logger sees both the creation and the
            // collection of each overlay.
            AppContext.Services.Logger.Track(this);
        }

        ~FadingOverlay()
        {
            AppContext.Services.Logger.Release(this);
        }

        internal void Show()
        {
            AppContext.Services.PropertyNotifier.Notify(RunAppear, StringTable.GetString(43740));
        }

        internal void InitializeLayout()
        {
            AppContext.Services.PropertyNotifier.Notify(RunDisappear, StringTable.GetString(43744));
        }

        void RunAppear()
        {
            // ShowCloser sets opacity 1, the same end value that Appear reaches.
            SafeTaskRunner.RunSafelyWithCallback(Appear, ShowCloser);
        }

        void RunDisappear()
        {
            SafeTaskRunner.RunSafelyWithCallback(Disappear, HideCloser);
        }

        async Task Appear()
        {
            // With feedback or animations off the fade is skipped and the layer jumps straight to
            // full opacity.
            if (ScaleFeedbackDisabled || AppContext.Services.Profile.Settings.DisableAnimations)
            {
                closer.Opacity = 1;
                return;
            }

            await closer.FadeTo(1, 200, Easing.CubicOut);
        }

        void ShowCloser()
        {
            closer.Opacity = 1;
        }

        async Task Disappear()
        {
            if (ScaleFeedbackDisabled || AppContext.Services.Profile.Settings.DisableAnimations)
            {
                closer.Opacity = 0;
                return;
            }

            await closer.FadeTo(0, 200, Easing.CubicOut);
        }

        void HideCloser()
        {
            closer.Opacity = 0;
        }
    }
}
