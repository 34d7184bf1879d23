/*
 * Shows the result of a zone check taken from the registration view model: an error message on
 * failure, or on success a pin, a faction claim line and a framed box naming the zone and region.
 * Activate builds the layout once, then bind subscribes OnZoneCheckChanged to the model's
 * ZoneCheckSuccess property so the result can redraw the centre row. That row stacks the status
 * label, glory image, pin image and zone box in one grid cell, and the handler chooses which of
 * them are visible. The caller passes in the cancel and next callbacks, which drive the back link,
 * the navigation back result and the bottom button.
 */
namespace App
{
    using System;
    using Zennorio.Client.Enums;
    using Zennorio.Client.Events;
    using Xamarin.Forms;
    
    internal class ZoneStatusPanel : Grid, IDisposable
    {
        /// <summary>
        /// Taken from AppContext.GameState.Registration2 on first activation; every value that
        /// OnZoneCheckChanged reads comes from it.
        /// </summary>
        private RegistrationViewModel viewModel;
        private PropertyBinder binder;
        private Action cancelAction;
        private Action nextAction;
        private Label claimLabel;
        private Label zoneLabel;
        private Label statusLabel;
        private CachedImageView gloryImage;
        private CachedImageView pinImage;
        private Grid zoneGrid;
        private bool initialized;

        internal ZoneStatusPanel(Action cancel, Action next)
        {
            this.cancelAction = cancel;
            this.nextAction = next;
            this.IsVisible = false;
        }

        internal void Activate()
        {
            // Order matters here: the view model must be set before the binder is created around
            // it, and init must create the labels and images before bind hooks up the handler that
            // writes to them.
            if (!this.initialized)
            {
                this.initialized = true;
                this.viewModel = AppContext.GameState.Registration2;
                this.binder = new PropertyBinder(this.viewModel);
                this.init();
                this.bind();
            }

            this.IsVisible = true;
            // OnBackRequested ignores the integer result and runs the cancel action, the same one
            // the back link uses.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.WelcomeThree, this, this.OnBackRequested);
        }

        private void OnBackRequested(int args)
        {
            this.cancelAction();
        }

        private void init()
        {
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            this.Padding = new Thickness(20);
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };
            // Rows: back link, title, a 1-unit divider, the star-sized centre row shared by the
            // status views, a hint, and a 50-unit button row.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) }
            };
            // Added first, and spanning column 0 and rows 0 through 5, so the full background sits
            // beneath every later child.
            this.Children.Add(new CachedImageView(true) { ImageKind = ImageEnum.BG_FULL1, Aspect = Aspect.Fill }, 0, 1, 0, 6);
            var back = new ImageLabelRow
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                Image = ImageEnum.ICN_DOUBLE_ARROW,
                Text = SettingsStore.Instance.ConfigValue192.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(28700), this.cancelAction, null, null)
            };
            this.Children.Add(back, 0, 0);
            var title = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting19Text.ToUpper(), NamedSize.Large,
                                    SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.Children.Add(title, 0, 1);
            this.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 2);
            // Starts with Setting21Text; the zone check handler later replaces this text with the
            // error message or hides the label.
            this.statusLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting21Text, NamedSize.Medium, SkinColors.Foreground1,
                                    SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.statusLabel.HorizontalTextAlignment = TextAlignment.Center;
            this.statusLabel.VerticalTextAlignment = TextAlignment.Center;
            this.Children.Add(this.statusLabel, 0, 3);
            // The glory image, the pin image and the zone grid all share row 3 with the status
            // label; within one cell, views added later draw over earlier ones.
            this.gloryImage = new CachedImageView(true)
            {
                IsVisible = false,
                ImageKind = ImageEnum.BG_GLORY
            };
            this.Children.Add(this.gloryImage, 0, 3);
            this.pinImage = new CachedImageView(true);
            this.Children.Add(this.pinImage, 0, 3);
            // Inner grid: a 5-unit top row that holds the top frame line, then the claim text,
            // then the zone name. The four frame lines are added by OnZoneCheckChanged once the
            // faction colour is known.
            this.zoneGrid = new Grid
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 5, 0, 0),
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(5, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            // The claim and zone labels start empty; only OnZoneCheckChanged fills them.
            this.claimLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small,
                                      SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.claimLabel.HorizontalTextAlignment = TextAlignment.Center;
            this.claimLabel.VerticalTextAlignment = TextAlignment.Center;
            this.claimLabel.Margin = new Thickness(5, 10, 5, 0);
            this.zoneGrid.Children.Add(this.claimLabel, 0, 1);
            this.zoneLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium,
                                    SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.zoneLabel.HorizontalTextAlignment = TextAlignment.Center;
            this.zoneLabel.VerticalTextAlignment = TextAlignment.Center;
            this.zoneLabel.Margin = new Thickness(5, 20);
            this.zoneGrid.Children.Add(this.zoneLabel, 0, 2);
            this.Children.Add(this.zoneGrid, 0, 3);
            var hint = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting18Text, NamedSize.Small,
                                    SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            hint.HorizontalTextAlignment = TextAlignment.Center;
            this.Children.Add(hint, 0, 4);

            var next = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.Setting23Text.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
                ClickCommand = new RelayCommand(StringTable.GetString(28688), this.nextAction, null, null)
            };

            Children.Add(next, 0, 5);
        }

        /// <summary>
        /// The property name is taken from a lambda over RegistrationViewModel rather than written
        /// as a literal string.
        /// </summary>
        private void bind() =>
            this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(x => x.ZoneCheckSuccess), this.OnZoneCheckChanged, true);

        public void Dispose()
        {
            // Disposable children are released first, and the collection is cleared after the loop
            // so that enumeration is not disturbed.
            foreach (View item in this.Children)
            {
                if (item is IDisposable view)
                {
                    view.Dispose();
                }
            }

            this.Children.Clear();
        }

        /// <summary>
        /// On failure the status text is shown in the alert colour, and the zone box, pin and glory
        /// image are hidden.
        /// </summary>
        private void OnZoneCheckChanged()
        {
            // The failure path returns early, so none of the faction, frame or zone-name code
            // below runs for a failed check.
            if (!this.viewModel.ZoneCheckSuccess)
            {
                this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
                this.statusLabel.Text = this.viewModel.ZoneCheckErrorMessage;
                this.statusLabel.IsVisible = true;
                this.gloryImage.IsVisible = false;
                this.pinImage.IsVisible = false;
                this.zoneGrid.IsVisible = false;
                return;
            }

            // The status label is hidden on success and shown again on a later failure.
            this.statusLabel.IsVisible = false;
            this.pinImage.IsVisible = true;
            this.zoneGrid.IsVisible = true;

            SkinColors skin;

            // Faction 2 selects the swarm pin, CacheEntry47Text for the claim and Swarm1 for the
            // frame. Faction 1 selects legion with SettingValue59 and Legion1, and faction 3
            // selects faceless with SettingValue26 and Faceless1. Any other value, including 0,
            // goes to the unclaimed branch.
            if (this.viewModel.CurrentZoneFaction == 2)
            {
                this.pinImage.Source = ImageFactory.ToImageSource(ImageEnum.IMG_ART_SWARM_PIN);
                // The upper-cased faction text is passed as the single format argument to the
                // upper-cased Setting20Text template.
                this.claimLabel.Text = string.Format(SettingsStore.Instance.Setting20Text.ToUpper(), SettingsStore.Instance.CacheEntry47Text.ToUpper());
                skin = SkinColors.Swarm1;
            }
            else if (this.viewModel.CurrentZoneFaction == 1)
            {
                this.pinImage.Source = ImageFactory.ToImageSource(ImageEnum.IMG_ART_LEGION_PIN);
                this.claimLabel.Text = string.Format(SettingsStore.Instance.Setting20Text.ToUpper(), SettingsStore.Instance.SettingValue59.ToUpper());
                skin = SkinColors.Legion1;
            }
            else if (this.viewModel.CurrentZoneFaction == 3)
            {
                this.pinImage.Source = ImageFactory.ToImageSource(ImageEnum.IMG_ART_FACELESS_PIN);
                this.claimLabel.Text = string.Format(SettingsStore.Instance.Setting20Text.ToUpper(), SettingsStore.Instance.SettingValue26.ToUpper());
                skin = SkinColors.Faceless1;
            }
            else
            {
                this.pinImage.Source = ImageFactory.ToImageSource(ImageEnum.IMG_ART_UNCLAIMED_PIN);

                // With no zone name the claim label is not written, so it keeps its earlier text,
                // which is empty on the first success.
                if (!string.IsNullOrEmpty(this.viewModel.CurrentZoneName))
                {
                    this.claimLabel.Text = string.Format(SettingsStore.Instance.Setting20Text.ToUpper(), SettingsStore.Instance.CacheEntry57Text.ToUpper());
                }
                
                skin = SkinColors.Unclaimed1;
            }

            // Four 1-unit BoxViews in the chosen colour form the frame: a top line at the start of
            // row 0, a bottom line at the end of row 2, and left and right lines that each span
            // rows 0 to 2.
            this.zoneGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(skin),
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 1
            }, 0, 0);

            this.zoneGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(skin),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 1
            }, 0, 2);

            this.zoneGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(skin),
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 1
            }, 0, 1, 0, 3);

            this.zoneGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(skin),
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 1
            }, 0, 1, 0, 3);
            
            // Without a zone name the fallback CacheEntry77Text is shown. Otherwise the text is
            // the zone name, then a separator from the string table, then the region name.
            if (string.IsNullOrEmpty(this.viewModel.CurrentZoneName))
            {
                this.zoneLabel.Text = SettingsStore.Instance.CacheEntry77Text;
            }
            else
            {
                this.zoneLabel.Text = string.Concat(this.viewModel.CurrentZoneName, StringTable.GetString(28712), this.viewModel.CurrentRegionName);
            }

            // The glory image is shown only on success, after the pin and zone box are set; the
            // failure path hides it again.
            this.gloryImage.IsVisible = true;
        }
    }
}
