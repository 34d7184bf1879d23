/*
 * Builds a panel whose background, portrait and faction caption depend on the shared player
 * state's faction flags, and whose message is typed out one character at a time. Assigning Message
 * starts RevealAsync. RevealAsync hides both buttons, lengthens messageLabel's text every 15 ms,
 * then shows the buttons and fades them in. FinishReveal is the callback that leaves the full text
 * and fully opaque buttons. A tap on the view sets revealedLength to the end of the message, so
 * the typing loop finishes on its next pass. Each button runs the action the caller supplied
 * through the navigation service and passes IsReady along.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App
{
    internal class HudView : Grid, System.IDisposable
    {
        private PlayerState hud;

        private PropertyBinder binder;

        private CachedImageView backgroundImage;

        private CachedImageView portraitImage;

        private Label titleLabel;

        private Label factionLabel;

        private ImageLabelRow cancelButton;

        private ImageLabelRow confirmButton;

        private Label messageLabel;

        /// <summary>
        /// The full target text; it stays null until the Message setter runs.
        /// </summary>
        private string message;

        /// <summary>
        /// The number of leading characters of message that are shown. RevealAsync raises it from
        /// 1, and OnTapped sets it straight to message.Length.
        /// </summary>
        private int revealedLength;

        /// <summary>
        /// This value is only stored here and passed to ShowAndWaitAsync by both close paths.
        /// </summary>
        private bool isReady;

        private System.Action cancelAction;

        private System.Action confirmAction;

        internal HudView()
        {
            // The faction checks in BuildLayout read this reference, so hud must be assigned
            // before BuildLayout runs.
            hud = AppContext.GameState.Hud;
            binder = new PropertyBinder(hud);
            BuildLayout();
        }

        private void BuildLayout()
        {
            // Four columns: 1 px edges on each side of a 40 px portrait column and a star column
            // that takes the rest. On a 360 px wide view, the star column gets 360-1-40-1 = 318
            // px.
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
                    Width = new GridLength(1.0, GridUnitType.Absolute)
                }
            };
            // Seven rows. The two 0.5-star rows split the leftover height equally, which centers
            // rows 1 to 5 vertically: a 1 px edge, the 40 px header, the auto-sized message, the
            // 30 px buttons and another 1 px edge.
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
            backgroundImage = new CachedImageView(colorTransform: true)
            {
                Aspect = Aspect.Fill
            };
            // Children.Add(view, left, right, top, bottom) uses exclusive ends, so the background
            // spans columns 0-3 and rows 1-5, covering the whole centered band including its
            // edges.
            base.Children.Add(backgroundImage, 0, 4, 1, 6);
            portraitImage = new CachedImageView(colorTransform: false);
            base.Children.Add(portraitImage, 1, 2);
            factionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            factionLabel.VerticalOptions = LayoutOptions.Center;
            base.Children.Add(factionLabel, 2, 2);
            titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            // The title and message labels pass taps through, so the view's own tap recognizer
            // still receives them.
            titleLabel.InputTransparent = true;
            titleLabel.VerticalOptions = LayoutOptions.Start;
            titleLabel.HorizontalOptions = LayoutOptions.End;
            titleLabel.HorizontalTextAlignment = TextAlignment.End;
            titleLabel.Margin = new Thickness(0.0, 0.0, 10.0, 0.0);
            // The title shares header row 2 with the faction label but spans columns 2-3 and
            // aligns right with a 10 px margin, so the two sit at opposite ends of the header.
            base.Children.Add(titleLabel, 2, 4, 2, 3);
            messageLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            messageLabel.HorizontalTextAlignment = TextAlignment.Center;
            messageLabel.VerticalTextAlignment = TextAlignment.Center;
            ((VisualElement)messageLabel).InputTransparent = true;
            // The message spans the portrait and star columns in the Auto row, so the row grows as
            // the revealed text wraps.
            base.Children.Add(messageLabel, 1, 3, 3, 4);
            // This inner grid splits the button row into two equal halves, with cancel on the left
            // and confirm on the right.
            Grid grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.5, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.5, GridUnitType.Star)
                    }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        Height = new GridLength(30.0, GridUnitType.Absolute)
                    }
                }
            };
            cancelButton = new ImageLabelRow
            {
                HeightRequest = 30.0,
                Text = SettingsStore.Instance.ConfigValue43.ToUpper()
            };
            cancelButton.Image = ImageEnum.BTN_CANCEL;
            // Both buttons start transparent and hidden; RevealAsync shows them only after the
            // whole message has been typed.
            cancelButton.Opacity = 0.0;
            cancelButton.IsVisible = false;
            cancelButton.ClickCommand = new RelayCommand(StringTable.GetString(30893), OnCancelClicked, null, null);
            grid.Children.Add(cancelButton, 0, 0);
            confirmButton = new ImageLabelRow
            {
                HeightRequest = 30.0,
                Text = SettingsStore.Instance.ConfigValue602.ToUpper()
            };
            confirmButton.Image = ImageEnum.BTN_CONFIRM;
            confirmButton.Opacity = 0.0;
            confirmButton.IsVisible = false;
            confirmButton.ClickCommand = new RelayCommand(StringTable.GetString(30893), OnConfirmClicked, null, null);
            grid.Children.Add(confirmButton, 1, 0);
            base.Children.Add(grid, 1, 3, 4, 5);
            // Only the first faction flag that is true is applied. If none is set, the images and
            // faction text keep their defaults.
            if (hud.IsSwarm)
            {
                backgroundImage.ImageKind = ImageEnum.BG_SWARM_LG;
                portraitImage.ImageKind = ImageEnum.IMG_ART_KIMYO_PROFILE;
                factionLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
                factionLabel.Text = SettingsStore.Instance.Setting28Text.ToUpper() + StringTable.GetString(30882);
            }
            else if (hud.IsLegion)
            {
                backgroundImage.ImageKind = ImageEnum.BG_LEGION_LG;
                portraitImage.ImageKind = ImageEnum.IMG_ART_SUNDAY_PROFILE;
                factionLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
                factionLabel.Text = SettingsStore.Instance.Setting29Text.ToUpper() + StringTable.GetString(30882);
            }
            else if (hud.IsFaceless)
            {
                backgroundImage.ImageKind = ImageEnum.BG_FACELESS_LG;
                portraitImage.ImageKind = ImageEnum.IMG_ART_PROMETHEUS_PROFILE;
                factionLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
                factionLabel.Text = SettingsStore.Instance.CacheEntry16Text.ToUpper() + StringTable.GetString(30882);
            }
            // A tap anywhere on the view skips the typing animation through OnTapped.
            base.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(30884), OnTapped, null, null)
            });
        }

        private void OnCancelClicked()
        {
            // Runs fire-and-forget so the click handler returns at once. The runner receives a
            // string-table label and Warning severity for the task.
            SafeTaskRunner.FireAndForget(CloseWithCancelAsync, StringTable.GetString(30904), LogSeverityEnum.Warning);
        }

        private void OnConfirmClicked()
        {
            SafeTaskRunner.FireAndForget(CloseWithConfirmAsync, StringTable.GetString(30910), LogSeverityEnum.Warning);
        }

        public string TitleText
        {
            get
            {
                return titleLabel.Text;
            }
            set
            {
                // Null is turned into an empty string, so the label never receives null.
                titleLabel.Text = value ?? string.Empty;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
                // Each assignment starts a new reveal and passes FinishReveal as the callback.
                SafeTaskRunner.RunSafelyWithCallback(RevealAsync, FinishReveal);
            }
        }

        private void OnTapped()
        {
            // Setting revealedLength to the full length makes RevealAsync's loop show the whole
            // message on its next pass and then stop. For "Hello", it shows Substring(0,5), the
            // counter becomes 6, and the loop exits.
            revealedLength = message.Length;
            messageLabel.Text = message;
        }

        public string CancelText
        {
            get
            {
                return cancelButton.Text;
            }
            set
            {
                cancelButton.Text = value;
            }
        }

        public string ConfirmText
        {
            get
            {
                return confirmButton.Text;
            }
            set
            {
                confirmButton.Text = value;
            }
        }

        public bool IsReady
        {
            get
            {
                return isReady;
            }
            set
            {
                isReady = value;
            }
        }

        public System.Action CancelAction
        {
            get
            {
                return cancelAction;
            }
            set
            {
                cancelAction = value;
            }
        }

        public System.Action ConfirmAction
        {
            get
            {
                return confirmAction;
            }
            set
            {
                confirmAction = value;
            }
        }

        public void Dispose()
        {
            // Its only action is to trigger the Glow animation service.
            AppContext.Services.Animations.Glow();
        }

        private async System.Threading.Tasks.Task CloseWithCancelAsync()
        {
            // Passes the current IsReady value and the assigned CancelAction to the navigation
            // service and awaits the result.
            await AppContext.Services.Navigation.ShowAndWaitAsync(IsReady, CancelAction);
        }

        private async System.Threading.Tasks.Task CloseWithConfirmAsync()
        {
            await AppContext.Services.Navigation.ShowAndWaitAsync(IsReady, ConfirmAction);
        }

        private async System.Threading.Tasks.Task RevealAsync()
        {
            // Resetting the buttons first means a repeated Message assignment hides them again
            // before the text is retyped.
            cancelButton.Opacity = 0.0;
            confirmButton.Opacity = 0.0;
            cancelButton.IsVisible = false;
            confirmButton.IsVisible = false;
            AppContext.Services.Animations.Glow();
            AppContext.Services.Animations.Rise();
            revealedLength = 1;
            // The shown prefix grows by one character every 15 ms. For "Hi", the label shows "H",
            // then "Hi", then revealedLength reaches 3 and the loop ends. An empty message skips
            // the loop entirely.
            while (revealedLength <= message.Length)
            {
                messageLabel.Text = message.Substring(0, revealedLength);
                revealedLength++;
                await System.Threading.Tasks.Task.Delay(15);
            }
            AppContext.Services.Animations.Glow();
            // The buttons are made visible before FadeTo so the fade from opacity 0 can be seen.
            // Task.WhenAll runs both fades together and waits for them.
            cancelButton.IsVisible = true;
            confirmButton.IsVisible = true;
            await System.Threading.Tasks.Task.WhenAll(cancelButton.FadeTo(1.0), confirmButton.FadeTo(1.0));
        }

        private void FinishReveal()
        {
            // Sets the final state however far the typing got: the full text and fully opaque
            // buttons.
            AppContext.Services.Animations.Glow();
            messageLabel.Text = message;
            cancelButton.Opacity = 1.0;
            confirmButton.Opacity = 1.0;
        }
    }
}
