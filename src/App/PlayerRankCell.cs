/*
 * Builds a list cell for one player rank: a rank icon on the left and, to its right, the rank
 * name, the date it was earned and the points it needs, framed by 1-unit borders drawn as coloured
 * boxes. The constructor lays out the grid and stores each view in a field.
 * OnBindingContextChanged fills those views from a PlayerRank and switches between a full-opacity
 * earned look and a half-opacity one. Errors in either step are traced and swallowed.
 */
using Xamarin.Forms;

namespace App
{
    public class PlayerRankCell : ViewCell
    {
        private Label nameLabel;
        private Label earnedDateLabel;
        private Label pointsLabel;
        /// <summary>
        /// The five borders are separate fields, so both binding branches must recolour each one,
        /// or a border keeps the colour of an earlier state.
        /// </summary>
        private BoxView topBorder;
        private BoxView bottomBorder;
        private BoxView leftBorder;
        private BoxView dividerBorder;
        private BoxView rightBorder;
        private CachedImageView rankImage;
        private Grid layoutGrid;

        public PlayerRankCell()
        {
            // A failure here leaves later fields null and the cell showing only a fallback label.
            // A later binding may then throw on a null field, which the binding handler catches
            // and traces.
            try
            {
                this.InitializeLayout();
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(22041) + (ex.Message ?? StringTable.GetString(22061)));
                base.View = new ContentView()
                {
                    Content = new Label()
                    {
                        Text = StringTable.GetString(22050)
                    }
                };
            }
        }

        private void InitializeLayout()
        {
            Color color;
            PlayerRankCell cell = this;
            // The height is fixed: padding 5 + rows 1, 20, 20, 20, 1 + four gaps of 2 + padding 5
            // = 80.
            cell.layoutGrid = new Grid()
            {
                Padding = new Thickness(0, 5),
                RowSpacing = 2
            };
            cell.layoutGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Absolute)
            });
            cell.layoutGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(20, GridUnitType.Absolute)
            });
            cell.layoutGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(20, GridUnitType.Absolute)
            });
            cell.layoutGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(20, GridUnitType.Absolute)
            });
            cell.layoutGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Absolute)
            });
            // Columns 0, 2 and 4 are 1-unit border columns. Column 1 is the 60-wide icon column,
            // and the star column 3 takes the remaining width for the three text rows.
            cell.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Absolute)
            });
            cell.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(60, GridUnitType.Absolute)
            });
            cell.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Absolute)
            });
            cell.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            cell.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Absolute)
            });

            this.nameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.layoutGrid.Children.Add(this.nameLabel, 3, 1);

            this.earnedDateLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Micro, Zennorio.Client.Enums.SkinColors.Primary1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.layoutGrid.Children.Add(this.earnedDateLabel, 3, 2);

            this.pointsLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.layoutGrid.Children.Add(this.pointsLabel, 3, 3);

            // Shows no image until binding picks one from the rank Id. It spans column 1, rows 1
            // to 3, which is 20 + 2 + 20 + 2 + 20 = 64 tall, so the 58-high request fits centred.
            this.rankImage = new CachedImageView(false)
            {
                ImageKind = Zennorio.Client.Enums.ImageEnum.None,
                HeightRequest = 58,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            this.layoutGrid.Children.Add(this.rankImage, 1, 2, 1, 4);

            color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground2);
            this.topBorder = new BoxView()
            {
                Color = color
            };

            this.bottomBorder = new BoxView()
            {
                Color = color
            };

            this.leftBorder = new BoxView()
            {
                Color = color
            };

            this.dividerBorder = new BoxView()
            {
                Color = color
            };

            this.rightBorder = new BoxView()
            {
                Color = color
            };

            // The top and bottom borders cover all five columns in rows 0 and 4. The left, divider
            // and right borders cover every row in columns 0, 2 and 4.
            this.layoutGrid.Children.Add(this.topBorder, 0, 5, 0, 1);
            this.layoutGrid.Children.Add(this.bottomBorder, 0, 5, 4, 5);
            this.layoutGrid.Children.Add(this.leftBorder, 0, 1, 0, 5);
            this.layoutGrid.Children.Add(this.dividerBorder, 2, 3, 0, 5);
            this.layoutGrid.Children.Add(this.rightBorder, 4, 5, 0, 5);
            base.View = this.layoutGrid;
        }

        protected override void OnBindingContextChanged()
        {
            Color color;
            base.OnBindingContextChanged();

            try
            {
                // A binding context that is null or not a PlayerRank leaves the views unchanged.
                Zennorio.Client.Models.Svc.PlayerRank bindingContext = base.BindingContext as Zennorio.Client.Models.Svc.PlayerRank;
                if (bindingContext != null)
                {
                    // A null Name or RankPointsRequiredText throws here and is traced by the catch
                    // below, leaving the views only partly updated.
                    this.nameLabel.Text = bindingContext.Name.ToUpper();
                    this.pointsLabel.Text = bindingContext.RankPointsRequiredText.ToUpper();
                    this.rankImage.ImageKind = RankIcons.GetRankIcon(bindingContext.Id);
                    if (bindingContext.IsEarned)
                    {
                        this.layoutGrid.Opacity = (double)1;
                        this.rankImage.Opacity = (double)1;
                        // The earned date is shown as given, without the upper-casing applied to
                        // the other texts.
                        this.earnedDateLabel.Text = bindingContext.EarnedOnUtcDateOnly;
                        color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1);
                        this.topBorder.Color = color;
                        this.bottomBorder.Color = color;
                        this.leftBorder.Color = color;
                        this.dividerBorder.Color = color;
                        this.rightBorder.Color = color;
                    }
                    else
                    {
                        this.layoutGrid.Opacity = 0.5;
                        this.rankImage.Opacity = 0.5;
                        // The date is cleared so that an earlier earned date does not linger when
                        // this cell is bound again to an unearned rank.
                        this.earnedDateLabel.Text = string.Empty;

                        color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground2);
                        this.topBorder.Color = color;
                        this.bottomBorder.Color = color;
                        this.leftBorder.Color = color;
                        this.dividerBorder.Color = color;
                        this.rightBorder.Color = color;
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(22089) + ex.Message);
                // Breaks into an attached debugger so the failure is seen at once. Otherwise the
                // exception is only traced, and the cell keeps whatever the binding managed to
                // set.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }
    }
}
