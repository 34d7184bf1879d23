/*
 * Displays one Achievement as a list cell: a medal on the left, name and rank points across the
 * top, then a progress bar or awarded date, a description, and thin coloured BoxView strips
 * framing the grid. The constructor builds every control once. OnBindingContextChanged refills and
 * restyles the same controls whenever the binding context changes. Awarded items get full opacity,
 * Primary1 borders, a check mark and a taller description row; others are drawn at half opacity
 * with Foreground2 borders and a locked description. A failed build leaves only a text label, and
 * binding errors are traced and break into an attached debugger.
 */
using System;
using System.Diagnostics;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App;

public class AchievementCell : ViewCell
{
	/// <summary>
	/// Rows 0 and 5 and columns 0, 2 and 5 are 1-unit strips that hold the borders;
	/// OnBindingContextChanged changes the heights of rows 2 and 4 at run time.
	/// </summary>
	private Grid layoutGrid;

	private CachedImageView medalImage;

	private Label nameLabel;

	private Label rankPointsLabel;

	private Label awardedDateLabel;

	private Label levelLabel;

	private Label descriptionLabel;

	private Label lockedDescriptionLabel;

	private SplitProgressBar progressBar;

	private CachedImageView checkImage;

	private BoxView topBorder;

	private BoxView bottomBorder;

	private BoxView leftBorder;

	private BoxView middleBorder;

	private BoxView rightBorder;

	public AchievementCell()
	{
		try
		{
			BuildLayout();
		}
		catch (Exception ex)
		{
			// A null exception message is replaced with a fallback string. The grid is then
			// discarded and the cell shows a single label instead.
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(20931) + (ex.Message ?? StringTable.GetString(20951)));
			base.View = new ContentView
			{
				Content = new Label
				{
					Text = StringTable.GetString(20972)
				}
			};
		}
	}

	private void BuildLayout()
	{
		Color color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2);
		// Rows are border, name and rank, progress, date or level, description, border. Columns
		// are border, 80-unit medal, border, a star column for text, an auto column for rank,
		// level and check, then border.
		layoutGrid = new Grid
		{
			Padding = new Thickness(0.0, 5.0),
			RowSpacing = 2.0,
			RowDefinitions = 
			{
				new RowDefinition
				{
					Height = new GridLength(1.0, GridUnitType.Absolute)
				},
				new RowDefinition
				{
					Height = new GridLength(20.0, GridUnitType.Absolute)
				},
				new RowDefinition
				{
					Height = new GridLength(20.0, GridUnitType.Absolute)
				},
				new RowDefinition
				{
					Height = new GridLength(20.0, GridUnitType.Absolute)
				},
				new RowDefinition
				{
					Height = new GridLength(20.0, GridUnitType.Absolute)
				},
				new RowDefinition
				{
					Height = new GridLength(1.0, GridUnitType.Absolute)
				}
			},
			ColumnDefinitions = 
			{
				new ColumnDefinition
				{
					Width = new GridLength(1.0, GridUnitType.Absolute)
				},
				new ColumnDefinition
				{
					Width = new GridLength(80.0, GridUnitType.Absolute)
				},
				new ColumnDefinition
				{
					Width = new GridLength(1.0, GridUnitType.Absolute)
				},
				new ColumnDefinition
				{
					Width = new GridLength(1.0, GridUnitType.Star)
				},
				new ColumnDefinition
				{
					Width = GridLength.Auto
				},
				new ColumnDefinition
				{
					Width = new GridLength(1.0, GridUnitType.Absolute)
				}
			}
		};
		// This is the only border built before it is added; it is placed in the grid at the call
		// that uses rightBorder directly.
		rightBorder = new BoxView
		{
			Color = color
		};
		// This Children.Add overload takes left, right, top and bottom with right and bottom
		// exclusive, so 0, 6, 0, 1 spans all six columns of row 0 only.
		layoutGrid.Children.Add(topBorder = new BoxView
		{
			Color = color
		}, 0, 6, 0, 1);
		layoutGrid.Children.Add(bottomBorder = new BoxView
		{
			Color = color
		}, 0, 6, 5, 6);
		layoutGrid.Children.Add(leftBorder = new BoxView
		{
			Color = color
		}, 0, 1, 0, 6);
		layoutGrid.Children.Add(middleBorder = new BoxView
		{
			Color = color
		}, 2, 3, 0, 6);
		layoutGrid.Children.Add(rightBorder, 5, 6, 0, 6);
		// The two-argument overload is column then row, which puts the name in column 3, row 1.
		layoutGrid.Children.Add(nameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 3, 1);
		nameLabel.VerticalTextAlignment = TextAlignment.Center;
		nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
		layoutGrid.Children.Add(rankPointsLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 4, 1);
		rankPointsLabel.HorizontalOptions = LayoutOptions.End;
		rankPointsLabel.VerticalOptions = LayoutOptions.Center;
		rankPointsLabel.VerticalTextAlignment = TextAlignment.Center;
		layoutGrid.Children.Add(awardedDateLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 3, 3);
		awardedDateLabel.VerticalOptions = LayoutOptions.Center;
		awardedDateLabel.VerticalTextAlignment = TextAlignment.Center;
		// Colours are inverted here, with Background1 text on a Primary1 fill, so the level reads
		// as a badge.
		layoutGrid.Children.Add(levelLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Background1, SkinColors.Primary1, TextAlignment.Start, TextAlignment.Start), 4, 3);
		levelLabel.HorizontalOptions = LayoutOptions.End;
		levelLabel.VerticalOptions = LayoutOptions.Center;
		levelLabel.VerticalTextAlignment = TextAlignment.Center;
		levelLabel.IsVisible = false;
		layoutGrid.Children.Add(descriptionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 3, 4, 4, 5);
		descriptionLabel.VerticalOptions = LayoutOptions.Center;
		descriptionLabel.VerticalTextAlignment = TextAlignment.Center;
		descriptionLabel.IsVisible = false;
		// Spans rows 3 and 4, whereas descriptionLabel covers only row 4, because awarded items
		// use row 3 for the date.
		layoutGrid.Children.Add(lockedDescriptionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 3, 4, 3, 5);
		lockedDescriptionLabel.VerticalTextAlignment = TextAlignment.Center;
		lockedDescriptionLabel.VerticalOptions = LayoutOptions.Center;
		lockedDescriptionLabel.IsVisible = false;
		// Spans the text and auto columns (3 and 4) in row 2.
		layoutGrid.Children.Add(progressBar = new SplitProgressBar(SplitProgressBar.Placement.None)
		{
			HeightRequest = 15.0,
			VerticalOptions = LayoutOptions.Center,
			FillColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2),
			SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2),
			IsAnimationEnabled = false,
			Progress = 0.0
		}, 3, 5, 2, 3);
		// Spans rows 1 to 4 of the medal column.
		layoutGrid.Children.Add(medalImage = new CachedImageView(false)
		{
			HeightRequest = 78.0,
			VerticalOptions = LayoutOptions.Center,
			HorizontalOptions = LayoutOptions.Center
		}, 1, 2, 1, 5);
		// Sits in column 4, row 4, at the bottom right beside the description.
		layoutGrid.Children.Add(checkImage = new CachedImageView(false)
		{
			IsVisible = false,
			ImageKind = ImageEnum.ICN_CHECK,
			WidthRequest = 30.0,
			HeightRequest = 30.0,
			HorizontalOptions = LayoutOptions.End,
			Margin = new Thickness(0.0, 5.0)
		}, 4, 4);
		base.View = layoutGrid;
	}

	protected override void OnBindingContextChanged()
	{
		Color color = default(Color);
		Color color2 = default(Color);
		base.OnBindingContextChanged();
		try
		{
			// A null or non-Achievement context leaves the cell showing whatever it showed before.
			if (base.BindingContext is Achievement achievement)
			{
				medalImage.ImageKind = MedalImageMapper.GetMedalImage(achievement.MedalId);
				// A null Name or Description throws at ToUpper and goes to the catch below,
				// leaving the remaining controls as they were.
				nameLabel.Text = achievement.Name.ToUpper();
				rankPointsLabel.Text = achievement.RankPointsText;
				progressBar.Progress = achievement.PercentComplete;
				// A positive TargetLevel turns on the level badge and progress bar; the awarded
				// branch below can then hide the bar again, so this block must run first.
				if (achievement.TargetLevel > 0)
				{
					levelLabel.Text = StringTable.GetString(20979) + achievement.CurrentLevelText + StringTable.GetString(20979);
					levelLabel.IsVisible = true;
					progressBar.IsVisible = true;
				}
				else
				{
					levelLabel.IsVisible = false;
					progressBar.IsVisible = false;
				}
				// Each branch sets every control and colour the other branch changes, so switching
				// a cell between awarded and not awarded leaves no stale styling.
				if (achievement.IsAwarded)
				{
					checkImage.IsVisible = true;
					awardedDateLabel.IsVisible = true;
					progressBar.IsVisible = false;
					// The inner rows give 0 + 20 + 40 = 60 here and 20 + 20 + 20 = 60 in the other
					// branch, so the cell height stays the same while the progress row's space
					// goes to the description.
					layoutGrid.RowDefinitions[2].Height = 0.0;
					layoutGrid.RowDefinitions[4].Height = 40.0;
					descriptionLabel.Text = achievement.Description.ToUpper();
					descriptionLabel.IsVisible = true;
					color = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
					levelLabel.BackgroundColor = color;
					medalImage.Opacity = 1.0;
					layoutGrid.Opacity = 1.0;
					rankPointsLabel.TextColor = color;
					topBorder.Color = color;
					bottomBorder.Color = color;
					leftBorder.Color = color;
					middleBorder.Color = color;
					rightBorder.Color = color;
					lockedDescriptionLabel.IsVisible = false;
					awardedDateLabel.Text = achievement.AwardedOnDateOnly.ToUpper();
				}
				else
				{
					checkImage.IsVisible = false;
					// The medal's opacity is set as well as the grid's, and both are restored to
					// 1.0 in the awarded branch.
					layoutGrid.Opacity = 0.5;
					medalImage.Opacity = 0.5;
					layoutGrid.RowDefinitions[2].Height = 20.0;
					layoutGrid.RowDefinitions[4].Height = 20.0;
					if (achievement.TargetLevel > 0)
					{
						progressBar.IsVisible = true;
					}
					awardedDateLabel.IsVisible = false;
					color2 = SkinColorPalette.GetSkinColor(SkinColors.Foreground2);
					rankPointsLabel.TextColor = color2;
					lockedDescriptionLabel.IsVisible = true;
					topBorder.Color = color2;
					leftBorder.Color = color2;
					lockedDescriptionLabel.Text = achievement.Description.ToUpper();
					descriptionLabel.IsVisible = false;
					middleBorder.Color = color2;
					bottomBorder.Color = color2;
					levelLabel.BackgroundColor = color2;
					rightBorder.Color = color2;
				}
			}
		}
		catch (Exception ex)
		{
			// Errors are only traced, leaving the cell partly updated; a debugger, if attached, is
			// stopped here.
			TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(20981) + ex.Message);
			if (Debugger.IsAttached)
			{
				Debugger.Break();
			}
		}
	}
}
