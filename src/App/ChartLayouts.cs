/*
 * Builds skinned Xamarin.Forms progress visuals: bordered horizontal meters and bars, a bordered
 * vertical gauge with an optional title, a row of on/off segments, and a three-row comparison
 * chart. Every method builds a fresh view tree and returns it. The meter and gauge builders also
 * hand back their inner fill layout through out parameters, so the caller can resize it later.
 * Borders come from 1-unit BoxViews placed on the outer rows and columns. Fill amounts are
 * proportional AbsoluteLayout bounds, so a ratio of 0 to 1 maps to an empty-to-full span.
 */
using Zennorio.Client.Enums;
using System;
using Xamarin.Forms;

namespace App
{
	internal static class ChartLayouts
	{
		/// <summary>
		/// Returns a 3x3 grid whose 1-unit outer rows and columns hold border strips around a meter
		/// cell of the given height. The fill starts at zero width and the label starts empty, so
		/// the caller must update fillLayout's layout bounds and label.Text through the out
		/// parameters to show a value.
		/// </summary>
		internal static Grid CreateMeterGrid(SkinColors accentColor, SkinColors fillColor, SkinColors borderColor, int height, out Label label, out AbsoluteLayout fillLayout)
		{
			Grid grid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = 0.0,
				ColumnSpacing = 1.0,
				RowSpacing = 1.0
			};
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength((double)height, GridUnitType.Absolute)
			});
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			// Children.Add(view, left, right, top, bottom) takes exclusive end indices, so 0,3,0,1
			// spans all three columns of the top row. The next three calls draw the bottom, left
			// and right strips the same way.
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(borderColor)
			}, 0, 3, 0, 1);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(borderColor)
			}, 0, 3, 2, 3);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(borderColor)
			}, 0, 1, 0, 3);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(borderColor)
			}, 2, 3, 0, 3);
			// The meter cell's own background uses the border color, so any part the fill does not
			// cover shows in that color.
			AbsoluteLayout meterLayout = new AbsoluteLayout
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(borderColor)
			};
			fillLayout = new AbsoluteLayout
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(fillColor)
			};
			// With AbsoluteLayoutFlags.All the rectangle is proportional, so a width of 0.0 makes
			// the fill invisible until the caller widens it, for example to 0.6 for 60%.
			meterLayout.Children.Add(fillLayout, new Rectangle(0.0, 0.0, 0.0, 1.0), AbsoluteLayoutFlags.All);
			label = LabelFactory.CreateNamedLabel("", NamedSize.Micro, SkinColors.Background1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			label.HorizontalOptions = LayoutOptions.CenterAndExpand;
			ContentView labelView = new ContentView
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Content = label
			};
			// Proportional x of 0.5 with width 0.5 centers the label host over the middle half of
			// the meter, drawn above the fill because it is added after it.
			meterLayout.Children.Add(labelView, new Rectangle(0.5, 0.5, 0.5, 1.0), AbsoluteLayoutFlags.All);
			grid.Children.Add(meterLayout, 1, 1);
			return grid;
		}

		/// <summary>
		/// Uses the same bordered 3x3 layout as CreateMeterGrid, but the fill ratio is fixed when
		/// the grid is built and no handles are returned. With RowSpacing 1 the total height is
		/// height + 4, so the default 7 gives 11 units.
		/// </summary>
		internal static Grid CreateBarGrid(double fillRatio, int height = 7, SkinColors borderColor = SkinColors.Foreground1, SkinColors barColor = SkinColors.Foreground1, SkinColors backgroundColor = SkinColors.Transparent)
		{
			Grid grid = new Grid
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = 0.0,
				ColumnSpacing = 1.0,
				RowSpacing = 1.0
			};
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength((double)height, GridUnitType.Absolute)
			});
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(borderColor)
			}, 0, 3, 0, 1);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(borderColor)
			}, 0, 3, 2, 3);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(borderColor)
			}, 0, 1, 0, 3);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(borderColor)
			}, 2, 3, 0, 3);
			AbsoluteLayout backgroundLayout = new AbsoluteLayout
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(backgroundColor)
			};
			AbsoluteLayout barLayout = new AbsoluteLayout
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(barColor)
			};
			// fillRatio becomes the proportional width of the bar from the left edge. For example
			// 0.25 covers the left quarter of the background cell.
			backgroundLayout.Children.Add(barLayout, new Rectangle(0.0, 0.0, fillRatio, 1.0), AbsoluteLayoutFlags.All);
			grid.Children.Add(backgroundLayout, 1, 1);
			return grid;
		}

		/// <summary>
		/// Builds a 5x5 grid: 1-unit border, 3-unit gap, then a 25-wide column holding a
		/// star-height gauge cell above a 20-unit title row, then a gap and a border again. The
		/// border is always Primary1 whatever colors are passed.
		/// </summary>
		internal static Grid CreateTitledGrid(SkinColors backgroundColor, SkinColors fillColor, double fillRatio, out AbsoluteLayout fillLayout, string title = null)
		{
			Label label = null;
			Grid grid = new Grid
			{
				RowSpacing = 0.0,
				ColumnSpacing = 0.0
			};
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(3.0, GridUnitType.Absolute)
			});
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Star)
			});
			// A GridLength built from a bare number is absolute, so the title row is a fixed 20
			// units.
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(20.0)
			});
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(3.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(25.0)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(3.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			});
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 5, 0, 1);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 5, 4, 5);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 1, 0, 5);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 4, 5, 0, 5);
			AbsoluteLayout backgroundLayout = new AbsoluteLayout
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(backgroundColor)
			};
			fillLayout = new AbsoluteLayout
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(fillColor)
			};
			// Proportional y of 1.0 anchors the fill to the bottom, so it grows upward. For
			// example a fillRatio of 0.4 colors the lower 40% of the gauge. The caller can change
			// it later through fillLayout.
			backgroundLayout.Children.Add(fillLayout, new Rectangle(0.0, 1.0, 1.0, fillRatio), AbsoluteLayoutFlags.All);
			grid.Children.Add(backgroundLayout, 2, 2);
			// When there is no title, row 3 stays empty but keeps its 20-unit height.
			if (title != null)
			{
				label = LabelFactory.CreateNamedLabel(title.ToUpper(), NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
				label.VerticalOptions = LayoutOptions.CenterAndExpand;
				label.HorizontalOptions = LayoutOptions.CenterAndExpand;
				grid.Children.Add(label, 2, 3);
			}
			return grid;
		}

		/// <summary>
		/// Draws a single 5-unit-high row of columnCount equal segments. The first activeCount
		/// segments are filled with Primary3 and the rest with Foreground2. An activeCount at or
		/// above columnCount fills every segment, and a columnCount of 0 yields a grid with no
		/// columns or children.
		/// </summary>
		internal static Grid CreateColumnGrid(SkinColors activeColor, SkinColors inactiveColor, int activeCount, int columnCount)
		{
			Grid grid = new Grid
			{
				Padding = new Thickness(0.0, 0.0, 10.0, 0.0),
				ColumnSpacing = 1.0,
				RowSpacing = 1.0
			};
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(5.0, GridUnitType.Absolute)
			});
			ColumnDefinitionCollection columnDefinitionCollection = new ColumnDefinitionCollection();
			for (int i = 0; i < columnCount; i++)
			{
				// Each column gets a star weight of 1/columnCount. Equal weights give equal
				// shares, so with 4 columns each is a quarter of the width.
				columnDefinitionCollection.Add(new ColumnDefinition
				{
					Width = new GridLength(1.0 / (double)columnCount, GridUnitType.Star)
				});
				if (i < activeCount)
				{
					grid.Children.Add(new ContentView
					{
						Padding = new Thickness(2.0, 0.0),
						BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3)
					}, i, 0);
				}
				else
				{
					grid.Children.Add(new ContentView
					{
						Padding = new Thickness(2.0, 0.0),
						BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2)
					}, i, 0);
				}
			}
			// The definitions are collected separately and assigned in one step after the loop.
			// The children already carry their column indices, so they land in the right cells
			// once the collection is set.
			grid.ColumnDefinitions = columnDefinitionCollection;
			return grid;
		}

		/// <summary>
		/// Renders three horizontal bars scaled against the largest of the three values, each
		/// paired with an icon in a 10-wide column on the left. The whole chart is requested at 80
		/// units wide.
		/// </summary>
		internal static View CreateStatBar(double swarmValue, double legionValue, double facelessValue)
		{
			double max = Math.Max(swarmValue, Math.Max(legionValue, facelessValue));
			// Without this bump, three zero values would divide 0 by 0 and give NaN widths. With
			// max set to 1 every ratio is 0. With values 10, 5 and 0 the max stays 10 and the
			// ratios are 1, 0.5 and 0.
			if (max == 0.0)
			{
				max += 1.0;
			}
			StackLayout stackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal
			};
			// Icons are stacked in the same swarm, legion, faceless order as the bar rows below,
			// so each icon lines up with its bar.
			StackLayout iconLayout = new StackLayout
			{
				WidthRequest = 10.0
			};
			ContentView swarmIcon = new ContentView
			{
				WidthRequest = 10.0,
				HeightRequest = 10.0,
				Content = ImageFactory.CreateImage(ImageEnum.ICN_S_SM, false)
			};
			iconLayout.Children.Add(swarmIcon);
			ContentView legionIcon = new ContentView
			{
				WidthRequest = 10.0,
				HeightRequest = 10.0,
				Content = ImageFactory.CreateImage(ImageEnum.ICN_L_SM, false)
			};
			iconLayout.Children.Add(legionIcon);
			ContentView facelessIcon = new ContentView
			{
				WidthRequest = 10.0,
				HeightRequest = 10.0,
				Content = ImageFactory.CreateImage(ImageEnum.ICN_F_SM, false)
			};
			iconLayout.Children.Add(facelessIcon);
			stackLayout.Children.Add(iconLayout);
			StackLayout barLayout = new StackLayout();
			AbsoluteLayout swarmLayout = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.Fill,
				HeightRequest = 10.0
			};
			// The ratio is the bar's proportional width, so the largest value spans the full row.
			double ratio = swarmValue / max;
			swarmLayout.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Swarm1)
			}, new Rectangle(0.0, 0.5, ratio, 1.0), AbsoluteLayoutFlags.All);
			// The same string-table entry is placed on both sides of the value. The label sits at
			// absolute point (0,0) over its bar at its natural size.
			Label swarmLabel = LabelFactory.CreateSizedLabel(StringTable.GetString(23163) + swarmValue.ToString() + StringTable.GetString(23163), 8.0, SkinColors.Foreground1, SkinColors.Swarm1, TextAlignment.Start, TextAlignment.Start);
			swarmLayout.Children.Add(swarmLabel, new Point(0.0, 0.0));
			barLayout.Children.Add(swarmLayout);
			AbsoluteLayout legionLayout = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.Fill,
				HeightRequest = 10.0
			};
			// This ratio is shared with the other bars, so legionValue / max is computed just
			// before its own bar is drawn.
			ratio = legionValue / max;
			legionLayout.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Legion1)
			}, new Rectangle(0.0, 0.5, ratio, 1.0), AbsoluteLayoutFlags.All);
			Label legionLabel = LabelFactory.CreateSizedLabel(StringTable.GetString(23163) + legionValue.ToString() + StringTable.GetString(23163), 8.0, SkinColors.Foreground1, SkinColors.Legion1, TextAlignment.Start, TextAlignment.Start);
			legionLayout.Children.Add(legionLabel, new Point(0.0, 0.0));
			barLayout.Children.Add(legionLayout);
			AbsoluteLayout facelessLayout = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.Fill,
				HeightRequest = 10.0
			};
			// Same pattern for the third row: the ratio sets the bar width and the label is drawn
			// on top of it.
			ratio = facelessValue / max;
			facelessLayout.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Faceless1)
			}, new Rectangle(0.0, 0.5, ratio, 1.0), AbsoluteLayoutFlags.All);
			Label facelessLabel = LabelFactory.CreateSizedLabel(StringTable.GetString(23163) + facelessValue.ToString() + StringTable.GetString(23163), 8.0, SkinColors.Foreground1, SkinColors.Faceless1, TextAlignment.Start, TextAlignment.Start);
			facelessLayout.Children.Add(facelessLabel, new Point(0.0, 0.0));
			barLayout.Children.Add(facelessLayout);
			stackLayout.Children.Add(barLayout);
			ContentView contentView = new ContentView
			{
				Content = stackLayout,
				WidthRequest = 80.0
			};
			return contentView;
		}
	}
}
