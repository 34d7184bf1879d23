/*
 * Builds a page whose texts come from freshly loaded settings when that works and from StringTable
 * strings otherwise. The constructor creates the message label and then starts LoadAsync, which
 * loads the profile and settings, picks the texts, and only afterwards builds the layout and
 * assigns Content. Message can be set at any time because it writes into that pre-built label.
 */
namespace App
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using FFImageLoading;
    using FFImageLoading.Forms;
    using Microsoft.AppCenter.Analytics;
    using Microsoft.AppCenter.Crashes;
    using Zennorio.Client.Enums;
    using Xamarin.Forms;

    public class StatsPage : ContentPage
    {
        private Label messageLabel;

        public StatsPage()
        {
            // Made before LoadAsync, so a Message set with the constructor reaches it.
            this.messageLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(19251), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            // The task is not awaited, so the constructor returns at LoadAsync's first await, and
            // the page has no Content until the loads finish or fail.
            this.LoadAsync();
        }

        public string Message
        {
            set
            {
                this.messageLabel.Text = value;
            }
        }

        private async Task LoadAsync()
        {
            // The StringTable defaults come first so each text still has a value if the settings
            // load throws.
            string titleText = StringTable.GetString(29980);
            string platformText = StringTable.GetString(29987);
            string fallbackText = StringTable.GetString(30063);
            string alternateText = StringTable.GetString(19092);

            try
            {
                // An exception in any step skips the remaining assignments, so only the texts
                // already replaced change.
                await AppContext.Services.Profile.LoadAsync();
                var selectedCulture = AppContext.Services.Profile.Settings.SelectedCulture;

                var loader = new SettingsLoader();
                await loader.MakeSureThisLanguageFlows();
                SettingsStore.SetDefault(loader);

                titleText = SettingsStore.Instance.Setting8Text;
                fallbackText = SettingsStore.Instance.Setting66Text;
                platformText = SettingsStore.Instance.Setting67Text;
                alternateText = SettingsStore.Instance.Setting68Text;
            }
            catch (Exception)
            {
                // Failures are swallowed. With a debugger attached, execution pauses here;
                // otherwise the page is built with the texts gathered so far.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }

            var layout = new AbsoluteLayout
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1)
            };

            this.Content = layout;
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            stack.Children.Add(LabelFactory.CreateNamedLabel(titleText, NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center));

            stack.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_MEDAL_ANNIHILATOR,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.Center,
            });

            // If the platform matches the GetString(19235) string, platformText is used; any other
            // platform gets fallbackText. A match on the GetString(19239) string then overrides
            // the choice with alternateText.
            string shownText = Device.RuntimePlatform == StringTable.GetString(19235) ? platformText : fallbackText;
            if (Device.RuntimePlatform == StringTable.GetString(19239))
            {
                shownText = alternateText;
            }

            stack.Children.Add(LabelFactory.CreateNamedLabel(shownText, NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center));

            this.messageLabel.HorizontalTextAlignment = TextAlignment.Center;
            this.messageLabel.Margin = new Thickness(0, 30, 0, 0);
            stack.Children.Add(this.messageLabel);

            // Only on the platform named by GetString(19259), this adds a line with
            // App2.LayoutScale and App2.ReferenceWidth rounded to two decimals. For example,
            // 1.23456 shows as 1.23.
            if (Device.RuntimePlatform == StringTable.GetString(19259))
            {
                stack.Children.Add(new ThemedLabel
                {
                    Text = StringTable.GetString(19279) + Math.Round(App2.LayoutScale, 2).ToString() + StringTable.GetString(19282) + Math.Round(App2.ReferenceWidth, 2).ToString(),
                    HorizontalTextAlignment = TextAlignment.Center
                });
            }

            stack.Padding = new Thickness(0, 100);
            layout.Children.Add(stack);
        }
    }
}
