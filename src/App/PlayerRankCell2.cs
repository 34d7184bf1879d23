/*
 * Displays one player rank as a bordered card, with a 60-unit icon column on the left and three
 * stacked text rows on the right: title, earned date and required points. The constructor builds
 * the layout once. Each binding change fills it from a PlayerRank and switches the card between an
 * earned style (full opacity, Primary1 lines) and an unearned style (half opacity, Foreground2
 * lines). Both building and binding trace and swallow exceptions, so a failure degrades the cell
 * instead of escaping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    internal class PlayerRankCell2 : ViewCell
    {
        private Label _titleLabel;
        private Label _publishedOnLabel;
        private Label _valueLabel;
        private CachedImageView _iconCachedImage;
        /// <summary>
        /// Holds the five border and divider lines so binding can recolor them together.
        /// </summary>
        private List<BoxView> _separators;
        private Grid _rootGrid;
        public PlayerRankCell2()
        {
            try
            {
                // If the layout cannot be built, the cell shows a placeholder label view rather
                // than throwing from the constructor.
                Init();
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "ExperienceCell.Init(): " + (ex.Message ?? "Unknown error"));
                View = new ContentView(){Content = new Label(){Text ="Ex."}};
            }
        }

        private void Init()
        {
            // Rows 0 and 4 and columns 0, 2 and 4 are 1 unit wide and only hold lines. Content
            // sits in columns 1 and 3, rows 1 to 3.
            _rootGrid = new Grid()
            {
                Padding = new Thickness(0,5),
                RowSpacing = 2,
                RowDefinitions =
                {
                    new RowDefinition(){Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition(){Height = new GridLength(20, GridUnitType.Absolute)},
                    new RowDefinition(){Height = new GridLength(20, GridUnitType.Absolute)},
                    new RowDefinition(){Height = new GridLength(20, GridUnitType.Absolute)},
                    new RowDefinition(){Height = new GridLength(1, GridUnitType.Absolute)},
                },
                ColumnDefinitions = {
                    new ColumnDefinition(){Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition(){Width = new GridLength(60, GridUnitType.Absolute)},
                    new ColumnDefinition(){Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition(){Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition(){Width = new GridLength(1, GridUnitType.Absolute)}
                }
            };


            var leftLine = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2) };
            var rightLine = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2) };
            var topLine = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2) };
            var bottomLine = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2) };
            var titleLine = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2) };
            _separators = new List<BoxView>();
            _separators.Add(leftLine);
            _separators.Add(rightLine);
            _separators.Add(topLine);
            _separators.Add(bottomLine);
            _separators.Add(titleLine);


            // Arguments are left, right, top and bottom, with exclusive end indexes, so (0, 1, 0,
            // 5) fills column 0 across all five rows.
            _rootGrid.Children.Add(leftLine, 0, 1, 0, 5);
            _rootGrid.Children.Add(rightLine, 4, 5, 0, 5);
            _rootGrid.Children.Add(topLine, 0, 5, 0, 1);
            _rootGrid.Children.Add(bottomLine, 0, 5, 4, 5);
            // Fills column 2 across every row, forming the vertical divider between the icon and
            // the text column.
            _rootGrid.Children.Add(titleLine, 2, 3, 0, 5);


            _publishedOnLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Micro, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _rootGrid.Children.Add(_publishedOnLabel, 3, 2);

            _iconCachedImage = new CachedImageView(false){HeightRequest = 58, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center};
            // The icon spans rows 1 to 3, which is 3 × 20 plus two row gaps of 2, or 64 units,
            // leaving room around its 58-unit height request.
            _rootGrid.Children.Add(_iconCachedImage, 1, 2, 1, 4);

            _valueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _rootGrid.Children.Add(_valueLabel, 3, 3);

            _titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _rootGrid.Children.Add(_titleLabel, 3, 1);


            View = _rootGrid;

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            try
            {
                var e = BindingContext as PlayerRank;
                if (e!= null)
                {
                    // A null Name or RankPointsRequiredText throws here and lands in the catch,
                    // leaving any earlier assignments in place.
                    _titleLabel.Text = e.Name.ToUpper();
                    _valueLabel.Text = e.RankPointsRequiredText.ToUpper();
                    _iconCachedImage.ImageKind = RankIcons.GetRankIcon(e.Id);

                    // Both branches set the grid and icon opacity, the date text and every line
                    // color, so a reused cell does not keep the look of a previously bound rank.
                    if (e.IsEarned)
                    {
                        _rootGrid.Opacity = 1;
                        _iconCachedImage.Opacity = 1;
                        _publishedOnLabel.Text = e.EarnedOnUtcDateOnly;
                        var txtColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);

                        foreach (var separator in _separators)
                            separator.Color = txtColor;
                    }

                    else
                    {
                        _rootGrid.Opacity = 0.5;
                        // Opacity multiplies with the parent grid's, so an unearned icon renders
                        // at 0.5 × 0.5 = 0.25, while labels and lines render at 0.5.
                        _iconCachedImage.Opacity = 0.5;
                        _publishedOnLabel.Text = string.Empty;
                        var txtColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2);

                        foreach (var separator in _separators)
                            separator.Color = txtColor;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "ExperienceCell.OnBindingContextChanged: " + ex.Message);
                // Binding errors are traced and skipped at run time, but stop in the debugger when
                // one is attached.
                if (Debugger.IsAttached) Debugger.Break();
            }

        }
    }
}
