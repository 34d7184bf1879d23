/*
 * A faction quote panel: a grid shows a faction background, a portrait and a title, then reveals
 * the message one character at a time before fading in a confirm button. Setting Message hands
 * StartTypewriter to the property notifier. That runs TypeMessageAsync with FinishTypewriter as
 * its callback, and both write the same message, visibleLength and button state. Tapping anywhere
 * on the panel jumps to the full text. Confirming calls OnDismissed, and first schedules a launch
 * check when IsDismissable is set.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace App
{
    internal class FactionHud: Grid, IDisposable
    {
        /// <summary>
        /// Read once in the constructor; the faction flags on it choose the artwork and title
        /// colour.
        /// </summary>
        private PlayerState hud;
        private PropertyBinder binder;
        private CachedImageView background;
        private CachedImageView portrait;
        private Label titleLabel;
        private CachedImageView emblemImage;
        private ImageLabelRow confirmButton;
        private Label messageLabel;
        /// <summary>
        /// Full text of the quote; the label only holds a prefix of it while typing runs.
        /// </summary>
        private string message;
        /// <summary>
        /// Number of characters the typewriter has written so far, counted from 1.
        /// </summary>
        private int visibleLength;
        private bool isDismissable;
        private Action onDismissed;
        internal FactionHud()
        {
            // The hud must be assigned before InitializeLayout runs, because the layout reads its
            // faction flags.
            this.hud = AppContext.GameState.Hud;
            this.binder = new PropertyBinder(this.hud);
            this.InitializeLayout();
        }
        private void InitializeLayout()
        {
            // Five columns: a 1-unit edge, a 40-unit portrait column, a star column that takes the
            // free width, a 100-unit column for the emblem and button, and another 1-unit edge,
            // since new GridLength(1.0) is absolute.
            base.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(40.0, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(100.0, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1.0)
                }
            };
            // The 0.5-star rows at the top and bottom split the spare height equally, so the fixed
            // rows sit in the vertical middle. Those rows are a 1-unit edge, a 40-unit title row,
            // an auto-sized message row, a 30-unit button row and a 1-unit edge.
            base.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(0.5, GridUnitType.Star)
                },
                new RowDefinition
                {
                    Height = new GridLength(1.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(40.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(30.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(1.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(0.5, GridUnitType.Star)
                }
            };
            this.background = new CachedImageView(true)
            {
                Aspect = Aspect.Fill,
                InputTransparent = true
            };
            // Columns 0 to 4 and rows 1 to 5 (the end indices are exclusive), so the background
            // covers everything except the two star rows.
            base.Children.Add(this.background, 0, 5, 1, 6);
            this.portrait = new CachedImageView(false);
            base.Children.Add(this.portrait, 1, 2);
            this.titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Large, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.titleLabel.InputTransparent = true;
            this.titleLabel.VerticalOptions = LayoutOptions.Center;
            // The title spans columns 2 and 3 in row 2, next to the portrait in column 1.
            base.Children.Add(this.titleLabel, 2, 4, 2, 3);
            this.messageLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.messageLabel.HorizontalTextAlignment = TextAlignment.Center;
            this.messageLabel.VerticalTextAlignment = TextAlignment.Center;
            this.messageLabel.InputTransparent = true;
            // The message spans the portrait and star columns in the auto row, so its height
            // follows the text.
            base.Children.Add(this.messageLabel, 1, 3, 3, 4);
            this.emblemImage = new CachedImageView(false)
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
            base.Children.Add(this.emblemImage, 3, 3);
            // The button starts hidden and fully transparent. TypeMessageAsync shows it and fades
            // it in once the whole message is written.
            this.confirmButton = new ImageLabelRow
            {
                HeightRequest = 30.0,
                Text = SettingsStore.Instance.CacheEntry03Text.ToUpper(),
                Image = Zennorio.Client.Enums.ImageEnum.BTN_CONFIRM,
                Opacity = 0.0,
                IsVisible = false,
                ClickCommand = new RelayCommand("HudQuotePanelSwarm-ClickCommand", new Action(this.OnConfirm))
            };
            // Column 3 and row 4, whose 30-unit height matches HeightRequest.
            base.Children.Add(this.confirmButton, 3, 4);
            // The first flag that is true wins. If no flag is set, the images keep their defaults
            // and the title stays empty.
            if (this.hud.IsSwarm)
            {
                this.background.ImageKind = Zennorio.Client.Enums.ImageEnum.BG_SWARM_LG;
                this.portrait.ImageKind = Zennorio.Client.Enums.ImageEnum.IMG_ART_KIMYO_PROFILE;
                this.titleLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Swarm1);
                this.titleLabel.Text = SettingsStore.Instance.Setting28Text.ToUpper() + "'S QUOTE";
            }
            else if (this.hud.IsLegion)
            {
                this.background.ImageKind = Zennorio.Client.Enums.ImageEnum.BG_LEGION_LG;
                this.portrait.ImageKind = Zennorio.Client.Enums.ImageEnum.IMG_ART_SUNDAY_PROFILE;
                this.titleLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Legion1);
                this.titleLabel.Text = SettingsStore.Instance.Setting29Text.ToUpper() + "'S QUOTE";
            }
            else if (this.hud.IsFaceless)
            {
                this.background.ImageKind = Zennorio.Client.Enums.ImageEnum.BG_FACELESS_LG;
                this.portrait.ImageKind = Zennorio.Client.Enums.ImageEnum.IMG_ART_PROMETHEUS_PROFILE;
                this.titleLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Faceless1);
                this.titleLabel.Text = SettingsStore.Instance.CacheEntry16Text.ToUpper() + "'S QUOTE";
            }
            // The tap is registered on the grid itself. The background, labels and emblem are
            // input-transparent, so taps on them reach it too.
            base.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand("HudQuotePanelSwarm-GotoBlue", new Action(this.ShowFullMessage))
            });
        }
        private void OnConfirm()
        {
            // The launch check is scheduled only for dismissable panels, but OnDismissed runs
            // either way.
            if (this.IsDismissable)
            {
                AppContext.Services.Navigation.ScheduleLaunchCheck();
            }
            if (this.OnDismissed != null)
            {
                this.OnDismissed();
            }
        }

        public Zennorio.Client.Enums.ImageEnum EmblemImage {
            get { return this.emblemImage.ImageKind; }
            set {
                // None hides the emblem image, and any other value shows it. The kind is stored
                // either way, so the getter returns None after it is set.
                switch (value)
                {
                    case Zennorio.Client.Enums.ImageEnum.None:
                        this.emblemImage.IsVisible = false;
                        break;
                    default:
                        this.emblemImage.IsVisible = true;
                        break; 
                }
                this.emblemImage.ImageKind = value; 
            }
        }
        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
                // Typing does not start here directly; StartTypewriter is handed to the notifier
                // under this key.
                AppContext.Services.PropertyNotifier.Notify(new Action(this.StartTypewriter), "QuotePanel.SetQuote");
            }
        }
        private void ShowFullMessage()
        {
            // If typing is in progress, its loop wakes from the delay, increments past Length and
            // exits. For example, with 40 characters, visibleLength goes from 40 to 41 and 41 <=
            // 40 fails, so the rest of the typing is skipped.
            this.visibleLength = this.message.Length;
            this.messageLabel.Text = this.message;
        }
        public bool IsDismissable
        {
            get
            {
                return this.isDismissable;
            }
            set
            {
                this.isDismissable = value;
            }
        }
        public Action OnDismissed
        {
            get
            {
                return this.onDismissed;
            }
            set
            {
                this.onDismissed = value;
            }
        }
        public void Dispose()
        {
            // Called so the panel leaves no Rise() unpaired when it is disposed during typing.
            AppContext.Services.Animations.Glow();
        }

        private void StartTypewriter()
        {
            // TypeMessageAsync does the work, and FinishTypewriter is passed as the callback that
            // settles the final state.
            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.TypeMessageAsync), new Action(this.FinishTypewriter));
        }

        private async Task TypeMessageAsync()
        {
            // The button is hidden again at the start, so a second message does not leave the
            // previous one's button showing.
            this.confirmButton.Opacity = 0.0;
            this.confirmButton.IsVisible = false;
            // Rise() is paired with Glow() when typing ends. Dispose calls Glow() too, so it is also
            // called when the panel goes away mid-message.
            AppContext.Services.Animations.Rise();
            // The loop writes prefixes of 1, 2, … Length characters with 15 ms between them. A
            // 100-character message takes about 1.5 s before the 250 ms fade. For an empty message
            // the loop body never runs.
            this.visibleLength = 1;
            while (this.visibleLength <= this.message.Length)
            {
                // The length is re-read on each pass, and ShowFullMessage may change visibleLength
                // during the await.
                this.messageLabel.Text = this.message.Substring(0, this.visibleLength);
                await Task.Delay(15);
                this.visibleLength++;
            }
            AppContext.Services.Animations.Glow();
            this.confirmButton.IsVisible = true;
            // The fade goes from the opacity of 0 set at the start to 1 over 250 ms.
            await this.confirmButton.FadeTo(1.0, 250u, null);
        }
        private void FinishTypewriter()
        {
            // This repeats the calls at the end of TypeMessageAsync, so the button, the full text
            // and the Glow() call are in place however the typing task ends.
            AppContext.Services.Animations.Glow();
            this.confirmButton.IsVisible = true;
            this.messageLabel.Text = this.message;
            this.confirmButton.Opacity = 1.0;
        }
    }
}
