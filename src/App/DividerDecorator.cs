/*
 * Draws thin borders in skin colors around views and builds bordered grid shells. AddDividers
 * chooses a strategy by the view's type. A Grid gets four 1-unit BoxView lines added as extra
 * children, and an AbsoluteLayout gets four lines pinned to its edges. Any other view is placed in
 * the center cell of a new 3x3 grid whose outer 1-unit cells hold the lines. BuildCardGrid and
 * BuildSeparatedGrid return empty grids with Primary2 lines already in their outer cells and a
 * star-sized center cell left for the caller's content. Every line color is looked up through
 * SkinColorPalette when the line is built.
 */
using System;
using Zennorio.Client.Enums;
using Xamarin.Forms;
using Grid = Xamarin.Forms.Grid;

namespace App
{
	internal class DividerDecorator
	{
		/// <summary>
		/// The Grid and AbsoluteLayout branches change the passed layout itself and return that
		/// same instance, but the last branch returns a new grid around the view, so callers must
		/// use the returned value in place of the original view.
		/// </summary>
		internal static View AddDividers(SkinColors color, View view)
		{
			Grid grid1 = view as Grid;
			if (grid1 != null)
			{
				Grid grid2 = (Grid) view;
				// Spans come from the row and column definitions present at this moment; e.g. with
				// 3 columns and 2 rows the bottom line is added with left 0, right 3, top 1,
				// bottom 2, and rows or columns added later are not covered. HeightRequest 1 with
				// Start keeps this line at the top of row 0 instead of filling the cell.
				grid2.Children.Add((View) new BoxView()
				{
					Color = SkinColorPalette.GetSkinColor(color),
					HeightRequest = 1.0,
					VerticalOptions = LayoutOptions.Start
				}, 0, grid2.ColumnDefinitions.Count, 0, 1);
				grid2.Children.Add((View) new BoxView()
				{
					Color = SkinColorPalette.GetSkinColor(color),
					HeightRequest = 1.0,
					VerticalOptions = LayoutOptions.End
				}, 0, grid2.ColumnDefinitions.Count, grid2.RowDefinitions.Count - 1, grid2.RowDefinitions.Count);
				// Vertical lines use WidthRequest 1 with Start or End horizontal options, so they
				// hug the left edge of the first column and the right edge of the last column.
				grid2.Children.Add((View) new BoxView()
				{
					Color = SkinColorPalette.GetSkinColor(color),
					WidthRequest = 1.0,
					HorizontalOptions = LayoutOptions.Start
				}, 0, 1, 0, grid2.RowDefinitions.Count);
				grid2.Children.Add((View) new BoxView()
				{
					Color = SkinColorPalette.GetSkinColor(color),
					WidthRequest = 1.0,
					HorizontalOptions = LayoutOptions.End
				}, grid2.ColumnDefinitions.Count - 1, grid2.ColumnDefinitions.Count, 0, grid2.RowDefinitions.Count);
				return (View) grid2;
			}
			if (view is AbsoluteLayout)
			{
				AbsoluteLayout absoluteLayout = view as AbsoluteLayout;
				// With PositionProportional the point (0,0) pins the line to the top-left corner,
				// and WidthProportional makes width 1 mean the full layout width while the height
				// stays 1 unit, which gives the top line.
				absoluteLayout.Children.Add((View) new BoxView()
				{
					Color = SkinColorPalette.GetSkinColor(color)
				}, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
				// Same origin, but HeightProportional makes it full height and 1 unit wide: the
				// left line.
				absoluteLayout.Children.Add((View) new BoxView()
				{
					Color = SkinColorPalette.GetSkinColor(color)
				}, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
				// Proportional position (1,1) aligns the line's far corner with the layout's
				// bottom-right, so this full-width line sits along the bottom edge.
				absoluteLayout.Children.Add((View) new BoxView()
				{
					Color = SkinColorPalette.GetSkinColor(color)
				}, new Rectangle(1.0, 1.0, 1.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
				// Full height and 1 unit wide at the right edge: the right line.
				absoluteLayout.Children.Add((View) new BoxView()
				{
					Color = SkinColorPalette.GetSkinColor(color)
				}, new Rectangle(1.0, 1.0, 1.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
				return (View) absoluteLayout;
			}
			
			// Zero padding and spacing let the 1-unit outer rows and columns touch the wrapped
			// view with no gap.
			Grid grid3 = new Grid() {
				Padding = new Thickness(0.0),
				ColumnSpacing = 0.0,
				RowSpacing = 0.0
			};
			grid3.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid3.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1.0, GridUnitType.Star)
			});
			grid3.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid3.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid3.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			});
			grid3.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			Grid grid4 = grid3;
			// Top and bottom lines span all three columns and the side lines span all three rows,
			// so each corner cell is covered twice.
			grid4.Children.Add((View) new BoxView()
			{
				Color = SkinColorPalette.GetSkinColor(color)
			}, 0, 3, 0, 1);
			grid4.Children.Add((View) new BoxView()
			{
				Color = SkinColorPalette.GetSkinColor(color)
			}, 0, 3, 2, 3);
			grid4.Children.Add((View) new BoxView()
			{
				Color = SkinColorPalette.GetSkinColor(color)
			}, 0, 1, 0, 3);
			grid4.Children.Add((View) new BoxView()
			{
				Color = SkinColorPalette.GetSkinColor(color)
			}, 2, 3, 0, 3);
			// Column 1, row 1 is the star-sized center cell.
			grid4.Children.Add(view, 1, 1);
			return (View) grid4;
		}

		/// <summary>
		/// There is no left line; the right line in column 2 spans all rows. The 15-unit column 1
		/// holds a Primary4 strip with the chevron, and chevronHolder is handed out so the caller
		/// can reach the chevron wrapper after the grid is built. Caller content belongs in column
		/// 0, row 1.
		/// </summary>
		internal static Grid BuildCardGrid(out ContentView chevronHolder)
		{
			Grid grid1 = new Grid();
			grid1.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
			grid1.Padding = new Thickness(0.0);
			grid1.RowSpacing = 0.0;
			grid1.ColumnSpacing = 0.0;
			grid1.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid1.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1.0, GridUnitType.Star)
			});
			grid1.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid1.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			});
			grid1.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(15.0, GridUnitType.Absolute)
			});
			grid1.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			Grid grid2 = grid1;
			// The top line spans columns 0 and 1 only; the right line added below covers column 2
			// in every row.
			grid2.Children.Add((View) new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, 0, 2, 0, 1);
			Grid.IGridList<View> children = grid2.Children;
			BoxView boxView1 = new BoxView();
			boxView1.Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2);
			int left1 = 0;
			int right1 = 2;
			int top1 = 2;
			int bottom1 = 3;
			children.Add((View) boxView1, left1, right1, top1, bottom1);
			grid2.Children.Add((View) new BoxView()
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2)
			}, 2, 3, 0, 3);
			CachedImageView chevron = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
			// Centered anchors make any scale or rotation applied to the chevron pivot about its
			// middle.
			chevron.AnchorX = 0.5;
			chevron.AnchorY = 0.5;
			chevron.WidthRequest = 5.0;
			chevronHolder = new ContentView()
			{
				Padding = new Thickness(5.0),
				Content = (View) chevron
			};
			ContentView content = new ContentView()
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Content = (View) chevronHolder
			};
			// The strip spans all three rows of column 1, so it shares the 1-unit top and bottom
			// cells with the lines there.
			grid2.Children.Add((View) content, 1, 2, 0, 3);
			return grid2;
		}

		/// <summary>
		/// With only two rows the grid has top, left and right lines but no bottom line; content
		/// belongs in column 1, row 1.
		/// </summary>
		internal static Grid BuildSeparatedGrid()
		{
			Grid grid1 = new Grid();
			grid1.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
			grid1.Padding = new Thickness(0.0);
			grid1.RowSpacing = 0.0;
			grid1.ColumnSpacing = 0.0;
			grid1.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid1.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(1.0,  GridUnitType.Star)
			});
			grid1.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid1.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			});
			grid1.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			Grid grid2 = grid1;
			grid2.Children.Add((View) new BoxView()
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2)
			}, 0, 3, 0, 1);
			Grid.IGridList<View> children = grid2.Children;
			BoxView boxView1 = new BoxView();
			boxView1.Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2);
			int left1 = 0;
			int right1 = 1;
			int top1 = 0;
			int bottom1 = 2;
			children.Add((View) boxView1, left1, right1, top1, bottom1);
			grid2.Children.Add((View) new BoxView()
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2)
			}, 2, 3, 0, 2);
			return grid2;
		}
	}
}
