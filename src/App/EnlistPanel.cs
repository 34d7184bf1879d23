/*
 * Builds a two-column enlistment panel for one faction, chosen by the integer given to the
 * constructor. The left column shows faction artwork with a bordered header badge laid over it,
 * and the right column stacks a faction name row between two thin rules above a scrollable title
 * and description. The constructor builds the whole tree once. ApplyState later swaps the icon,
 * texts and artwork in place for another faction. ShowContent only reveals the header badge.
 */
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    /// <summary>
    /// The root grid has one star row and two star columns in a 0.4 to 0.6 ratio, so the art side
    /// always gets two fifths of the width.
    /// </summary>
    internal class EnlistPanel : Grid
    {
        /// <summary>
        /// Created hidden and only shown through ShowContent.
        /// </summary>
        Grid headerFrame;
        /// <summary>
        /// Kept as fields so ApplyState can change their image kinds without rebuilding the layout.
        /// </summary>
        CachedImageView factionIcon, artImage;
        Label factionLabel, titleLabel, descriptionLabel;
        /// <summary>
        /// Factions 1, 2 and 3 each get a matching icon, title, description and artwork. For any
        /// other value the icon and both texts stay unset and no art image is added.
        /// </summary>
        internal EnlistPanel(int faction)
        {
            Padding = new Thickness(10);

            RowDefinitions = new RowDefinitionCollection()
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
            };

            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) }
            };

            // Its ImageKind is set in the faction branches below. It then goes into the 50-unit
            // faction row built further down.
            factionIcon = new CachedImageView(false)
            {
                HeightRequest = 50
            };

            // Both labels start empty and get their text from SettingsStore in the faction branch,
            // so one creation path serves all factions.
            titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.FontAttributes = FontAttributes.Bold;
            descriptionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

            // ApplyState repeats this same faction-to-resource mapping, so a change here must be
            // mirrored there.
            if (faction == 2)
            {
                factionIcon.ImageKind = ImageEnum.ICN_S_SM;
                titleLabel.Text = SettingsStore.Instance.ConfigValue542;
                descriptionLabel.Text = SettingsStore.Instance.CacheEntry48Text;

                artImage = new CachedImageView(true)
                {
                    ImageKind = ImageEnum.IMG_ART_ENLIST_KIMYO,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = App2.LayoutScale * 0.4
                };
                // Placed in cell (0,0). The header frame added later to the same cell is drawn on
                // top of it.
                Children.Add(artImage, 0, 0);
            }
            else if (faction == 1)
            {
                factionIcon.ImageKind = ImageEnum.ICN_L_SM;
                titleLabel.Text = SettingsStore.Instance.ConfigValue532;
                descriptionLabel.Text = SettingsStore.Instance.SettingValue60;

                artImage = new CachedImageView(true)
                {
                    ImageKind = ImageEnum.IMG_ART_ENLIST_SUNDAY,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = App2.LayoutScale * 0.4
                };
                Children.Add(artImage, 0, 0);
            }
            else if (faction == 3)
            {
                factionIcon.ImageKind = ImageEnum.ICN_F_SM;
                titleLabel.Text = SettingsStore.Instance.ConfigValue522;
                descriptionLabel.Text = SettingsStore.Instance.SettingValue27;

                artImage = new CachedImageView(true)
                {
                    ImageKind = ImageEnum.IMG_ART_ENLIST_PROMETHEUS,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = App2.LayoutScale * 0.4
                };
                Children.Add(artImage, 0, 0);
            }

            // Forms a 1-unit border: the outer rows and columns are 1 unit wide and the middle
            // column is Auto, so the frame hugs the header label's width.
            headerFrame = new Grid
            {
                IsVisible = false,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = GridLength.Auto},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
                }
            };

            // The span form is (view, left, right, top, bottom), so this fills row 0 across all
            // three columns as the top border. The next line does the same for the bottom row.
            headerFrame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 0, 1);
            headerFrame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 2, 3);
            // This fills column 0 down all three rows as the left border, and the next line fills
            // column 2 for the right border.
            headerFrame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 3);
            headerFrame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 2, 3, 0, 3);

            // The header text is upper-cased and placed in the middle cell (1,1), inside the four
            // border lines.
            Label headerLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue552.ToUpper(), NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            headerLabel.VerticalOptions = LayoutOptions.Center;
            headerFrame.Children.Add(headerLabel, 1, 1);
            base.Children.Add(headerFrame, 0, 0);

            // Rows run as a 1-unit rule, the 50-unit faction row, another 1-unit rule, then a star
            // row that takes the remaining height for the text.
            Grid detailGrid = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                }
            };
            detailGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                HeightRequest = 1
            }, 0, 0);

            // Centered horizontally. The 20-unit column holds the icon and the Auto column sizes
            // to the faction name.
            Grid factionRow = new Grid()
            {
                HorizontalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = GridLength.Auto},
                }
            };
            factionRow.Children.Add(factionIcon, 0, 0);
            // Its text comes from ResourceLabels for whatever faction value is passed, including
            // values outside 1 to 3.
            factionLabel = new ThemedLabel()
            {
                Text = ResourceLabels.GetLabel(faction),
                NamedFontSize = NamedSize.Large,
                VerticalTextAlignment = TextAlignment.Center
            };
            factionRow.Children.Add(factionLabel, 1, 0);
            detailGrid.Children.Add(factionRow, 0, 1);

            detailGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                HeightRequest = 1
            }, 0, 2);

            Grid textGrid = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Wrapping the auto-sized text rows in a ScrollView lets a long description scroll
            // inside the star row instead of stretching the panel.
            ScrollView textScroll = new ScrollView { Content = textGrid };

            textGrid.Children.Add(titleLabel, 0, 0);
            textGrid.Children.Add(descriptionLabel, 0, 1);

            detailGrid.Children.Add(textScroll, 0, 3);
            // Column 1 takes the 0.6 share of the root grid's width.
            base.Children.Add(detailGrid, 1, 0);
        }
        /// <summary>
        /// This only makes the header badge visible. Nothing in this class hides it again.
        /// </summary>
        internal void ShowContent()
        {
            headerFrame.IsVisible = true;
        }
        /// <summary>
        /// Re-targets the built panel to another faction without recreating controls.
        /// </summary>
        public void ApplyState(int faction)
        {
            factionLabel.Text = ResourceLabels.GetLabel(faction);

            // Values other than 1, 2 or 3 match no branch, so only the faction label changes and
            // the previous icon, texts and art stay as they were.
            if (faction == 2)
            {
                factionIcon.ImageKind = ImageEnum.ICN_S_SM;
                this.titleLabel.Text = SettingsStore.Instance.ConfigValue542;
                this.descriptionLabel.Text = SettingsStore.Instance.CacheEntry48Text;
                artImage.ImageKind = ImageEnum.IMG_ART_ENLIST_KIMYO;
            }
            else if (faction == 1)
            {
                factionIcon.ImageKind = ImageEnum.ICN_L_SM;
                this.descriptionLabel.Text = SettingsStore.Instance.SettingValue60;
                this.artImage.ImageKind = ImageEnum.IMG_ART_ENLIST_SUNDAY;
                this.titleLabel.Text = SettingsStore.Instance.ConfigValue532;
            }
            else if (faction == 3)
            {
                factionIcon.ImageKind = ImageEnum.ICN_F_SM;
                titleLabel.Text = SettingsStore.Instance.ConfigValue522;
                descriptionLabel.Text = SettingsStore.Instance.SettingValue27;
                artImage.ImageKind = ImageEnum.IMG_ART_ENLIST_PROMETHEUS;
            }
        }
    }
}
