/*
 * Builds a bordered single-line entry bar: a 3 by 3 grid whose 1-unit outer rows and columns hold
 * Primary1 border boxes, with a 30-high LimitedEntry in the centre cell. The entry is exposed
 * through Header.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public class ToolbarGrid : Grid
    {
        private LimitedEntry _header;
        public LimitedEntry Header { get => _header; }

        public ToolbarGrid()
        {
            ColumnSpacing = 4d;

            RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }};

            ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }}
            ;

            // Each border box spans the whole row or column, so the border stays unbroken across
            // the spacing gaps.
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 0, 1);
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 2, 3);
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 3);
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 2, 3, 0, 3);

            _header = new LimitedEntry { HeightRequest = 30 };

            Children.Add(_header, 1, 1);

            // With 4-unit gaps between the three rows, the bar is 1 + 30 + 1 + 8 = 40 units high.
            // ColumnSpacing likewise leaves a 4-unit gap on each side of the entry.
            RowSpacing = 4d;
        }
    }
}
