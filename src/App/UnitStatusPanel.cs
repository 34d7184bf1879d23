/*
 * Builds a framed, fixed-size panel that shows a unit's name, picture and three progress bars for
 * health, weapon and stars, and refreshes those bars from ShooterStats. The constructor derives
 * the image height and bar width from the requested size. It then lays out a 5-column by 10-row
 * grid whose title, image and bar order flips with labelOnTop, and keeps the label, images and
 * bars in fields. UpdateFromState later writes stats into those bars and shows the knockout
 * overlay when health is zero or below, while the SizeChanged handler fits that overlay to the
 * picture.
 */
using System;
using System.Linq;

using Newtonsoft.Json;

using Zennorio.Client;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public class UnitStatusPanel : Xamarin.Forms.Grid
    {
        /// <summary>
        /// Unit picture in the image row; its SizeChanged event drives the knockout overlay's size.
        /// </summary>
        CachedImageView imageEbon;

        /// <summary>
        /// Overlay added to the same cell as imageEbon, hidden until UpdateFromState sees health at
        /// or below zero.
        /// </summary>
        CachedImageView knockoutImage;

        ThemedLabel nameLabel;

        SplitProgressBar healthBar, weaponBar, starBar;

        /// <summary>
        /// Constructor flag: true puts the title above the image with the bars below, false
        /// reverses that order.
        /// </summary>
        bool labelOnTop;

        /// <summary>
        /// Width left for each bar after the icon, the constant 12 and four column spacings; e.g.
        /// width 200 and rowHeight 20 give 200 - (20 + 12 + 8) = 160.
        /// </summary>
        double barWidth;

        public UnitStatusPanel(string title, string imageUri, int barHeight, double height, double width, double rowHeight, bool labelOnTop)
        {
            this.HeightRequest = height;
            this.WidthRequest = width;
            this.ColumnSpacing = 2;
            this.RowSpacing = 1;
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4);

            var titleHeight = 15.0;

            // Image row gets what remains after the title, three bar rows, nine row gaps between
            // ten rows and the constant 12; e.g. height 300 and rowHeight 20 give 300 - (12 + 15 +
            // 9 + 60) = 204.
            var imageHeight = height - (12 + titleHeight + this.RowSpacing * 9 + (rowHeight * 3));
            var iconSize = rowHeight;

            this.barWidth = width - (iconSize + 12 + (this.ColumnSpacing * 4));
            this.labelOnTop = labelOnTop;

            // Columns are a 1-unit border, 5 padding, an Auto content column, 5 padding and a
            // 1-unit border; every visible item goes in column 2.
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1) },
                new ColumnDefinition { Width = new GridLength(5) },
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = new GridLength(5) },
                new ColumnDefinition { Width = new GridLength(1) }
            };

            // Row indices chosen per layout so the placement code below can address the title,
            // image and bars without knowing the order.
            int titleRow;
            int imageRow;
            int firstBarRow;

            if (labelOnTop)
            {
                // Top layout: title row 2, image row 3, bars in rows 5 to 7 with health at the
                // top.
                titleRow = 2;
                imageRow = 3;
                firstBarRow = 5;

                this.RowDefinitions = new RowDefinitionCollection
                {
                        new RowDefinition { Height = new GridLength(1) },
                        new RowDefinition { Height = new GridLength(5) },
                        new RowDefinition { Height = new GridLength(titleHeight) },
                        new RowDefinition { Height = new GridLength(imageHeight) },
                        new RowDefinition { Height = new GridLength(5) },
                        new RowDefinition { Height = new GridLength(rowHeight) },
                        new RowDefinition { Height = new GridLength(rowHeight) },
                        new RowDefinition { Height = new GridLength(rowHeight) },
                        new RowDefinition { Height = new GridLength(5) },
                        new RowDefinition { Height = new GridLength(1) }
                };
            }
            else
            {
                // Bottom layout: bars in rows 2 to 4, image row 6, title row 7. firstBarRow is the
                // lowest bar row, so the other bars count upward from it.
                titleRow = 7;
                imageRow = 6;
                firstBarRow = 4;

                this.RowDefinitions = new RowDefinitionCollection
                {
                        new RowDefinition { Height = new GridLength(1) },
                        new RowDefinition { Height = new GridLength(5) },
                        new RowDefinition { Height = new GridLength(rowHeight) },
                        new RowDefinition { Height = new GridLength(rowHeight) },
                        new RowDefinition { Height = new GridLength(rowHeight) },
                        new RowDefinition { Height = new GridLength(5) },
                        new RowDefinition { Height = new GridLength(imageHeight) },
                        new RowDefinition { Height = new GridLength(titleHeight) },
                        new RowDefinition { Height = new GridLength(5) },
                        new RowDefinition { Height = new GridLength(1) }
                };
            }

            // Four BoxViews paint the 1-unit border rows and columns as top, bottom, left and
            // right. Each spans the whole grid, and the right and bottom arguments are exclusive.
            this.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, 0, this.ColumnDefinitions.Count, 0, 1);
            this.Children.Add(new Xamarin.Forms.BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, 0, this.ColumnDefinitions.Count, this.RowDefinitions.Count - 1, this.RowDefinitions.Count);
            this.Children.Add(new Xamarin.Forms.BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, 0, 1, 0, this.RowDefinitions.Count);
            this.Children.Add(new Xamarin.Forms.BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, this.ColumnDefinitions.Count - 1, this.ColumnDefinitions.Count, 0, this.RowDefinitions.Count);

            this.nameLabel = new ThemedLabel
            {
                Text = title,
                NamedFontSize = NamedSize.Default,
                HorizontalTextAlignment = TextAlignment.Start
            };

            // Height is fixed to the image row and the picture is left-aligned; the size handler
            // reacts once layout has measured it.
            this.imageEbon = new CachedImageView(false) { ImageUri = imageUri, HeightRequest = imageHeight, HorizontalOptions = LayoutOptions.Start };
            this.imageEbon.SizeChanged += ImageEbon_SizeChanged;

            this.knockoutImage = new CachedImageView(false) { ImageKind = ImageEnum.ICN_KNOCKOUT, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, IsVisible = false };

            this.healthBar = new SplitProgressBar(SplitProgressBar.Placement.None);
            this.weaponBar = new SplitProgressBar(SplitProgressBar.Placement.None);
            this.starBar = new SplitProgressBar(SplitProgressBar.Placement.None);

            this.healthBar.HeightRequest = rowHeight;
            this.healthBar.WidthRequest = this.barWidth;

            this.weaponBar.HeightRequest = rowHeight;
            this.weaponBar.WidthRequest = this.barWidth;

            this.starBar.HeightRequest = rowHeight;
            this.starBar.WidthRequest = this.barWidth;

            // A left margin of iconSize + 2 shifts each bar past the icon that shares its cell, so
            // icon and bar sit side by side in column 2.
            this.healthBar.Margin = new Thickness(iconSize + 2, 1, 0, 1);
            this.weaponBar.Margin = new Thickness(iconSize + 2, 1, 0, 1);
            this.starBar.Margin = new Thickness(iconSize + 2, 1, 0, 1);

            this.healthBar.SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
            this.weaponBar.SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1);
            this.starBar.SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Gold);

            this.healthBar.FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
            this.weaponBar.FillColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1);
            this.starBar.FillColor = SkinColorPalette.GetSkinColor(SkinColors.Gold);

            // The overlay is added after the picture in the same cell, so it is drawn over it.
            this.Children.Add(this.nameLabel, 2, titleRow);
            this.Children.Add(this.imageEbon, 2, imageRow);
            this.Children.Add(this.knockoutImage, 2, imageRow);

            if (labelOnTop)
            {
                // Icons and bars are added to the same cells in the same row order, health at
                // firstBarRow, then weapon, then star.
                this.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_HEALTH, HeightRequest = iconSize, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2) }, 2, firstBarRow);
                this.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_WEAPON, HeightRequest = iconSize, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2) }, 2, firstBarRow + 1);
                this.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_GOLDSTAR, HeightRequest = iconSize, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2) }, 2, firstBarRow + 2);

                this.Children.Add(this.healthBar, 2, firstBarRow);
                this.Children.Add(this.weaponBar, 2, firstBarRow + 1);
                this.Children.Add(this.starBar, 2, firstBarRow + 2);
            }
            else
            {
                this.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_HEALTH, HeightRequest = iconSize, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2) }, 2, firstBarRow);
                // Counting down from firstBarRow puts health next to the image, with star at the
                // top (row 2).
                this.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_WEAPON, HeightRequest = iconSize, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2) }, 2, firstBarRow - 1);
                this.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_GOLDSTAR, HeightRequest = iconSize, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2) }, 2, firstBarRow - 2);

                this.Children.Add(this.healthBar, 2, firstBarRow);
                this.Children.Add(this.weaponBar, 2, firstBarRow - 1);
                this.Children.Add(this.starBar, 2, firstBarRow - 2);
            }
        }

        /// <summary>
        /// Sizes the overlay by the picture's smaller side: for a 160x100 picture, Height &lt;
        /// Width, so the overlay's HeightRequest becomes 100. A taller picture sets WidthRequest
        /// instead.
        /// </summary>
        private void ImageEbon_SizeChanged(object sender, EventArgs e)
        {
            if (imageEbon.Height < imageEbon.Width)
                knockoutImage.HeightRequest = imageEbon.Height;
            else
                knockoutImage.WidthRequest = imageEbon.Width;
        }

        /// <summary>
        /// Null stats are ignored, leaving the bars and overlay as they were.
        /// </summary>
        internal void UpdateFromState(ShooterStats stats)
        {
            if (stats != null)
            {
                // Health at or below zero marks the unit knocked out; this branch only ever sets
                // the overlay visible.
                if (stats.Health <= 0)
                {
                    knockoutImage.IsVisible = true;
                }

                // The Pct fields go straight into Progress, while the raw counts below are shown
                // as the bars' secondary text.
                this.healthBar.Progress = stats.HealthPct;
                this.weaponBar.Progress = stats.WeaponHealthPct;
                this.starBar.Progress = stats.StarCountPct;

                this.healthBar.SecondaryText = stats.Health.ToString();
                this.weaponBar.SecondaryText = stats.WeaponHealth.ToString();
                this.starBar.SecondaryText = stats.StarCount.ToString();
            }
        }
    }
}
