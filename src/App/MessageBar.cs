/*
 * Shows the overlay's queued messages as coloured labels in a full-size panel with a centred bar,
 * a logo header and a close button. The constructor builds the layout, and RebuildMessages then
 * refills it from the message queue. Medal and rank-up messages are taken out of the queue and
 * sent to the navigation banner or toast instead of being shown here. Closing clears the queue and
 * schedules a launch check.
 */
using System;
using System.Linq;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    class MessageBar : AbsoluteLayout, IDisposable
    {
        /// <summary>
        /// Holds the dividers, the header and the message list. Only its child content is cleared
        /// on rebuild, so the header survives.
        /// </summary>
        StackLayout mcontent;
        StackLayout content;
        /// <summary>
        /// Guards against re-entry: a nested RebuildMessages call during a rebuild returns the
        /// current label state instead of clearing and refilling.
        /// </summary>
        bool updateLoop;

        internal MessageBar()
        {
            Init();
        }

        private void Init()
        {
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

            // The two half-star rows share the leftover height equally, which centres the
            // auto-height row 2 between the 1-unit rows 1 and 3, drawn as lines.
            var bar = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 0.00,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
            };

            bar.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1);

            bar.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3);


            mcontent = new StackLayout();
            mcontent.Padding = new Thickness(20, 5);

            mcontent.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });

            var header = new StackLayout { Orientation = StackOrientation.Horizontal };

            ContentView logo = new ContentView
            {
                Content = ImageFactory.CreateImage(ImageEnum.ICN_LOGO2, false),
                HeightRequest = 40,
                
            };

            header.Children.Add(logo);

            // The expanding spacer takes the remaining width, so the logo stays at the left edge.
            header.Children.Add(new ContentView { HorizontalOptions = LayoutOptions.FillAndExpand });

            mcontent.Children.Add(header);

            mcontent.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });

            content = new StackLayout { Orientation = StackOrientation.Vertical };

            this.mcontent.Children.Add(content);

            bar.Children.Add(mcontent, 0, 2);

            var close = new CloseButtonView { ClickCommand = new RelayCommand(StringTable.GetString(27780), Close, null, null) };

            // Sharing cell (0, 2) with mcontent places the close button over the message area
            // rather than in its own row.
            bar.Children.Add(close, 0, 2);

            // With AbsoluteLayoutFlags.All, the rectangle 0,0,1,1 is proportional, so the bar
            // fills the whole layout.
            this.Children.Add(bar, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }

        private void Close()
        {
            AppContext.GameState.Overlay.ClearMessages();

            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        public bool RebuildMessages()
        {
            if (updateLoop)
            {
                return content.Children.Count > 0;
            }

            updateLoop = true;

            try
            {
                content.Children.Clear();

                int index = 0;

                // The queue is re-read with Skip(index) on each pass, so removing an item mid-loop
                // stays correct. For example, with [info A, medal B, warning C]: A is kept and
                // index becomes 1. Skip(1) gives B, which is removed, and index returns to 1.
                // Skip(1) now gives C and index becomes 2. Skip(2) gives null and the loop ends.
                for (var gameOver = AppContext.GameState.Overlay.Messages.FirstOrDefault(); gameOver != null; gameOver = AppContext.GameState.Overlay.Messages.Skip(index).FirstOrDefault())
                {
                    index += 1;

                    if (gameOver.IsMedalAward)
                    {
                        // Undoes the increment because the removed item no longer takes a slot, so
                        // the next item moves into this position.
                        index--;
                        AppContext.GameState.Overlay.Messages.Remove(gameOver);

                        AppContext.Services.Navigation.ShowBanner(gameOver.Title, gameOver.Message, gameOver.ImageUrl, gameOver.MessageItemId);

                        continue;
                    }

                    if (gameOver.IsRankUp)
                    {
                        index--;
                        AppContext.GameState.Overlay.Messages.Remove(gameOver);

                        AppContext.Services.Navigation.ShowToast(gameOver.Title, gameOver.Message, gameOver.ImageUrl, gameOver.MessageItemId);

                        continue;
                    }

                    // A message that is none of info, warning or error stays in the queue and
                    // counts toward index, but gets no label.
                    if (gameOver.IsInfo)
                    {
                        content.Children.Add(LabelFactory.CreateNamedLabel(gameOver.Message, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
                    }
                    else
                    if (gameOver.IsWarning)
                    {
                        content.Children.Add(LabelFactory.CreateNamedLabel(gameOver.Message, NamedSize.Medium, SkinColors.Alert2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
                    }
                    else
                    if (gameOver.IsError)
                    {
                        content.Children.Add(LabelFactory.CreateNamedLabel(gameOver.Message, NamedSize.Medium, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
                    }
                }
            }
            catch (Exception ex)
            {
                // Labels added before the failure stay, and the flag below is still reset, so
                // later rebuilds are not blocked.
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(27805) + ex.Message);

                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }

            updateLoop = false;

            // Returns true only when at least one info, warning or error label is on display.
            bool result = content.Children.Count > 0;

            return result;
        }

        public void Dispose()
        {
        }
    }
}
