/*
 * Builds a list cell that shows one achievement: a medal image on the left, the name and points on
 * the first text row, and the award date and description below them, with a check mark, all framed
 * by 1-unit borders drawn as coloured boxes. The constructor lays out the grid once and keeps each
 * view in a field. OnBindingContextChanged later fills those views from an Achievement and
 * switches between an awarded look and a dimmed, unawarded one. Both steps catch and trace their
 * own exceptions, so a failed layout gives a plain text cell instead of an error.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace App
{
    internal class AchievementCell2 : ViewCell
    {
        private Grid layoutGrid;
        private CachedImageView medalImage;
        private Label nameLabel;
        private Label pointsLabel;
        private Label awardedDateLabel;
        private Label descriptionLabel;
        private CachedImageView checkImage;
        /// <summary>
        /// Holds the five border boxes so the binding step can recolour them all in one loop. Their
        /// order does not matter, since every entry gets the same colour.
        /// </summary>
        private List<BoxView> borders;

        public AchievementCell2()
        {
            // If layout fails partway, the fields set so far keep their views and the rest stay
            // null, and the cell shows only the fallback label. A later binding can then throw on
            // a null field, which OnBindingContextChanged catches and traces.
            try
            {
                this.InitializeLayout();
            }
            catch (System.Exception ex)
            {
                // The ?? supplies a fixed string-table text when the exception has no message, so
                // the trace never ends at the bare prefix.
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(22109) + (ex.Message ?? StringTable.GetString(22113)));
                base.View = new ContentView()
                {
                    Content = new Label()
                    {
                        Text = StringTable.GetString(22118)
                    }
                };
            }
        }

        private void InitializeLayout()
        {
            Color color;
            BoxView boxView;
            BoxView boxView1;
            BoxView boxView2;
            BoxView boxView3;
            BoxView boxView4;
            AchievementCell2 cell = this;
            // Vertical padding of 5 and a spacing of 2 between the five rows fix the cell height
            // at 5 + 1 + 2 + 20 + 2 + 20 + 2 + 40 + 2 + 1 + 5 = 100.
            cell.layoutGrid = new Grid()
            {
                Padding = new Thickness(0, 5),
                RowSpacing = 2
            };
            // Rows 0 and 4 are the 1-unit top and bottom border rows. Rows 1 to 3 hold the
            // content, and the 40-unit row 3 gives the description more room.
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
                Height = new GridLength(40, GridUnitType.Absolute)
            });
            cell.layoutGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Absolute)
            });
            // Columns 0, 2 and 5 are 1-unit border columns. Column 1 holds the medal, the star
            // column 3 takes the remaining width for text, and the Auto column 4 sizes to the
            // points label and the check mark.
            cell.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Absolute)
            });
            cell.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(80, GridUnitType.Absolute)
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
                Width = GridLength.Auto
            });
            cell.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Absolute)
            });

            this.medalImage = new CachedImageView(false)
            {
                HeightRequest = 78,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // The right and bottom arguments are exclusive, so this spans column 1 and rows 1 to
            // 3. That area is 20 + 2 + 20 + 2 + 40 = 84 tall, so the 78-high request fits and the
            // image stays centred.
            this.layoutGrid.Children.Add(this.medalImage, 1, 2, 1, 4);

            this.nameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.nameLabel.VerticalTextAlignment = TextAlignment.Center;
            this.nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            // The two-argument Add takes column then row, so the name sits in column 3, row 1,
            // beside the points in column 4. Tail truncation keeps a long name inside its column.
            this.layoutGrid.Children.Add(this.nameLabel, 3, 1);

            this.pointsLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Foreground2, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.pointsLabel.HorizontalTextAlignment = TextAlignment.End;
            this.pointsLabel.VerticalTextAlignment = TextAlignment.Center;
            this.layoutGrid.Children.Add(this.pointsLabel, 4, 1);

            this.awardedDateLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, Zennorio.Client.Enums.SkinColors.Primary1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.awardedDateLabel.VerticalTextAlignment = TextAlignment.Center;
            this.layoutGrid.Children.Add(this.awardedDateLabel, 3, 2);

            this.descriptionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.descriptionLabel.VerticalTextAlignment = TextAlignment.Center;
            this.layoutGrid.Children.Add(this.descriptionLabel, 3, 3);

            // Starts hidden; only the awarded branch of the binding shows it.
            this.checkImage = new CachedImageView(false)
            {
                IsVisible = false,
                ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_CHECK,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 5)
            };
            this.layoutGrid.Children.Add(this.checkImage, 4, 3);

            color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground2);
            boxView = new BoxView()
            {
                Color = color
            };
            boxView1 = new BoxView()
            {
                Color = color
            };
            boxView2 = new BoxView()
            {
                Color = color
            };
            boxView3 = new BoxView()
            {
                Color = color
            };
            boxView4 = new BoxView()
            {
                Color = color
            };
            // The top and bottom borders span all six columns in rows 0 and 4. The left, divider
            // and right borders span all five rows in columns 0, 2 and 5, and the divider
            // separates the medal from the text.
            this.layoutGrid.Children.Add(boxView, 0, 6, 0, 1);
            this.layoutGrid.Children.Add(boxView1, 0, 6, 4, 5);
            this.layoutGrid.Children.Add(boxView2, 0, 1, 0, 5);
            this.layoutGrid.Children.Add(boxView3, 2, 3, 0, 5);
            this.layoutGrid.Children.Add(boxView4, 5, 6, 0, 5);

            this.borders = new List<BoxView>();
            this.borders.Add(boxView);
            this.borders.Add(boxView1);
            this.borders.Add(boxView2);
            this.borders.Add(boxView3);
            this.borders.Add(boxView4);
            base.View = this.layoutGrid;
        }


        protected override void OnBindingContextChanged()
        {
            Color color;
            base.OnBindingContextChanged();
            try
            {
                // A binding context that is null or not an Achievement leaves every view as it
                // was.
                Zennorio.Client.Models.Svc.Achievement bindingContext = base.BindingContext as Zennorio.Client.Models.Svc.Achievement;
                if (bindingContext != null)
                {
                    this.medalImage.ImageKind = MedalImageMapper.GetMedalImage(bindingContext.MedalId);
                    // A null Name or Description throws here. Views set before that point keep the
                    // new values and the rest keep the old ones, and the catch below traces the
                    // failure.
                    this.nameLabel.Text = bindingContext.Name.ToUpper();
                    this.pointsLabel.Text = bindingContext.RankPointsText;
                    this.descriptionLabel.Text = bindingContext.Description.ToUpper();
                    // Each branch sets the check mark, both opacities, the date visibility, the
                    // points colour and the border colour. Binding the same cell to an awarded
                    // item after an unawarded one, or the reverse, therefore keeps none of the
                    // earlier item's look.
                    if (bindingContext.IsAwarded)
                    {
                        this.checkImage.IsVisible = true;
                        this.layoutGrid.Opacity = 1;
                        this.medalImage.Opacity = 1;
                        this.awardedDateLabel.Text = bindingContext.AwardedOnDateOnly.ToUpper();
                        this.awardedDateLabel.IsVisible = true;
                        color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1);
                        this.pointsLabel.TextColor = color;
                        foreach (BoxView boxView in this.borders)
                        {
                            boxView.Color = color;
                        }
                    }
                    else
                    {
                        this.checkImage.IsVisible = false;
                        // Unawarded items get half opacity on the grid and again on the medal
                        // itself. The date label is hidden but keeps whatever text it last had.
                        this.layoutGrid.Opacity = 0.5;
                        this.medalImage.Opacity = 0.5;
                        this.awardedDateLabel.IsVisible = false;
                        color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground2);
                        this.pointsLabel.TextColor = color;
                        foreach (BoxView boxView1 in this.borders)
                        {
                            boxView1.Color = color;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(22157) + ex.Message);
                // Breaks into an attached debugger so the failure is seen at once. Without a
                // debugger the exception is only traced, and the cell stays as it was.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }
    }
}
