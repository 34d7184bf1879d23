/*
 * Renders one player row: a bordered grid holds a status badge, the codename and a small chevron,
 * with the border color chosen by the profile's IsSwarm, IsLegion or IsFaceless flags. The
 * constructor builds the layout, substituting an error label if that throws. It keeps the five
 * border lines in a list so OnBindingContextChanged can recolor them together. Each new
 * PlayerProfile binding pushes its gold, new and image values into the badge and sets the codename
 * text.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace App
{
    internal class PlayerProfileCell : ViewCell
    {
        /// <summary>
        /// Holds the most recently bound context cast to PlayerProfile, so it is null when that
        /// context was something else.
        /// </summary>
        private PlayerProfile profile;
    
        private Grid layoutGrid;
   
        private StatusBadge badge;
    
        private Label codenameLabel;
    
        /// <summary>
        /// Holds the top, bottom, badge divider, right and left lines, in that order; only the
        /// rebinding loop reads it.
        /// </summary>
        private List<BoxView> borders;
        
        public PlayerProfileCell()
    	{
            AppContext.Services.Logger.Track(this);
            try
            {
                this.BuildLayout();
    	    }
            catch (Exception ex)
            {
                // Any failure while building leaves a placeholder label as the row's view.
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, "Error constructing PlayerProfileViewCell: " + (ex.Message ?? ""));
                this.View = new ContentView
                {
                    Content = new Label
                    {
                        Text = "Construction Error",
                    }
                };
            }
        }

        ~PlayerProfileCell()
        {
            AppContext.Services.Logger.Release(this);
        }

        /// <summary>
        /// Three rows (1, 50, 1) and seven columns (1, 50, 1, 20, star, 15, 1) with zero spacing,
        /// so the 1-unit tracks draw as continuous lines and the 50 by 50 cell holds the badge.
        /// </summary>
        private void BuildLayout()
        {
            this.layoutGrid = new Grid();
            this.layoutGrid.Padding = new Thickness(0.0, 5.0);
            this.layoutGrid.HorizontalOptions = LayoutOptions.Fill;
            this.layoutGrid.ColumnSpacing = 0.0;
            this.layoutGrid.RowSpacing = 0.0;
            this.layoutGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = 1.0
            });
            this.layoutGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = 50.0
            });
            this.layoutGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = 1.0
            });
            this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = 1.0
            });
            this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = 50.0
            });
            this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = 1.0
            });
            this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = 20.0
            });
            this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = 15.0
            });
            this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = 1.0
            });
            BoxView boxView = new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            };
            // End indices are exclusive: 0,7,0,1 spans all seven columns of row 0, and boxView5
            // does the same for row 2.
            this.layoutGrid.Children.Add(boxView, 0, 7, 0, 1);
            BoxView boxView5 = new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            };
            this.layoutGrid.Children.Add(boxView5, 0, 7, 2, 3);
            this.badge = new StatusBadge(40)
            {
                Padding = new Thickness(3.0)
            };
            // The badge goes in column 1, row 1, the 50 by 50 cell, with 3 units of padding inside
            // it.
            this.layoutGrid.Children.Add(this.badge, 1, 1);
            BoxView boxView2 = new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            };
            // This line fills column 2 across all three rows, dividing the badge from the text
            // area.
            this.layoutGrid.Children.Add(boxView2, 2, 3, 0, 3);
            this.codenameLabel = LabelFactory.CreateNamedLabel("", NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.codenameLabel.VerticalOptions = LayoutOptions.Center;
            // The codename sits in the star column, and tail truncation keeps a long name from
            // overflowing into the chevron column.
            this.codenameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            this.layoutGrid.Children.Add(this.codenameLabel, 4, 1);
            BoxView boxView3 = new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            };
            // The right edge fills column 6 across all rows; boxView4 below does the same for the
            // left edge in column 0.
            this.layoutGrid.Children.Add(boxView3, 6, 7, 0, 3);
            BoxView boxView4 = new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            };
            this.layoutGrid.Children.Add(boxView4, 0, 1, 0, 3);
            CachedImageView chevron = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            chevron.VerticalOptions = LayoutOptions.Center;
            chevron.HorizontalOptions = LayoutOptions.Start;
            chevron.WidthRequest = 5.0;
            // The chevron goes in the 15-unit column 5, next to the right edge.
            this.layoutGrid.Children.Add(chevron, 5, 1);
            this.borders = new List<BoxView>();
            this.borders.Add(boxView);
            this.borders.Add(boxView5);
            this.borders.Add(boxView2);
            this.borders.Add(boxView3);
            this.borders.Add(boxView4);
            this.View = this.layoutGrid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            this.profile = (this.BindingContext as PlayerProfile);
            // A context that is not a profile leaves the badge, the text and the border colors
            // from the previous binding in place.
            if (this.profile != null)
            {
                this.badge.IsGold = this.profile.LastWeekIsGoldStatus;
                this.badge.IsGoldStarVisible = this.profile.ThisWeekIsGoldStatus;
                this.badge.IsAtlantisVisible = this.profile.AtlantisIsGoldStatus;
                this.badge.IsCaptionVisible = this.profile.IsNew;
                this.badge.ImageSource = this.profile.ImageUrl;
                this.codenameLabel.Text = this.profile.Codename;
                // Flags are checked in the order IsSwarm, IsLegion, IsFaceless, and the first true
                // one wins. For example, IsLegion and IsFaceless both true give Legion1, and no
                // flag set gives Primary1.
                SkinColors skinColors = SkinColors.Primary1;
                if (this.profile.IsSwarm)
                {
                    skinColors = SkinColors.Swarm1;
                }
                else
                {
                    if (this.profile.IsLegion)
                    {
                        skinColors = SkinColors.Legion1;
                    }
                    else
                    {
                        if (this.profile.IsFaceless)
                        {
                            skinColors = SkinColors.Faceless1;
                        }
                    }
                }
                // Every border gets the same color, which also resets a reused cell's borders to
                // Primary1 when no flag is set.
                foreach (BoxView current in this.borders)
                {
                    current.Color = SkinColorPalette.GetSkinColor(skinColors);
                }
            }
        }
    }
}
