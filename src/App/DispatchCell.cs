/*
 * Renders one messaging list row for a bound Dispatch: a grid framed by 1-unit Primary1 lines
 * holds an avatar or a selection checkbox, a header, a date and a truncated body. The constructor
 * builds the layout once and shows a placeholder label if building throws. OnBindingContextChanged
 * then copies text, colors and the avatar source from each new Dispatch. IndicatorWidth is shared
 * by all instances and, when positive, fixes the width of each grid built after it is set.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
	internal class DispatchCell : ViewCell
	{
		private MessagingViewModel commCenter;

		private static double indicatorWidth;

		private Grid layoutGrid;

		private Label dateLabel;

		private Label headerLabel;

		private Label bodyLabel;

		private CachedImageView avatarImage;

		private CheckBox selectionCheckBox;

		/// <summary>
		/// The grid reads this only while it builds its layout, so changing it later does not
		/// resize existing cells; zero or less leaves the width unconstrained.
		/// </summary>
		public static double IndicatorWidth { get { return DispatchCell.indicatorWidth; } set { DispatchCell.indicatorWidth = value; } }

		public DispatchCell()
		{
			AppContext.Services.Logger.Track(this);
			this.commCenter = AppContext.GameState.CommCenter;
			try
			{
				this.BuildLayout();
			}
			catch (Exception ex)
			{
				// On failure the row shows a plain placeholder label instead of letting the
				// exception leave the constructor.
				TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, "Error constructing CommCenterViewCell: " + (ex.Message ?? ""));
				base.View = new ContentView
				{
					Content = new Label
					{
						Text = "Construction Error"
					}
				};
			}
		}

		~DispatchCell()
		{
			AppContext.Services.Logger.Track(this);
		}

		/// <summary>
		/// Five columns (1, 25, star, auto, 1) and five rows (1, auto, 1, auto, 1); the 1-unit
		/// tracks hold the frame lines and the divider between the header row and the body row.
		/// </summary>
		private void BuildLayout()
		{
			this.layoutGrid = new Grid();
			this.layoutGrid.Padding = new Thickness(0.0, 3.0);
			this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = 1.0
			});
			this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = 25.0
			});
			this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			});
			this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = GridLength.Auto
			});
			this.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = 1.0
			});
			this.layoutGrid.RowDefinitions.Add(new RowDefinition
			{
				Height = 1.0
			});
			this.layoutGrid.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});
			this.layoutGrid.RowDefinitions.Add(new RowDefinition
			{
				Height = 1.0
			});
			this.layoutGrid.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});
			this.layoutGrid.RowDefinitions.Add(new RowDefinition
			{
				Height = 1.0
			});
			if (DispatchCell.IndicatorWidth > 0.0)
			{
				this.layoutGrid.WidthRequest = DispatchCell.IndicatorWidth;
			}
			// Children.Add(view, left, right, top, bottom) takes exclusive end indices, so 0,5,0,1
			// spans all five columns of row 0 (the top edge) and 0,5,4,5 the bottom edge.
			this.layoutGrid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 5, 0, 1);
			this.layoutGrid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 5, 4, 5);
			// These two lines fill columns 0 and 4 across all rows for the side edges. The next
			// one spans columns 1 to 3 in row 2, separating the header from the body.
			this.layoutGrid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 1, 0, 5);
			this.layoutGrid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 4, 5, 0, 5);
			this.layoutGrid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 1, 4, 2, 3);
			this.avatarImage = new CachedImageView(false)
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start,
				HeightRequest = 25.0
			};
			// The avatar and the checkbox share column 1, row 1. Both bind IsVisible to
			// InSelectionMode, the avatar through BindingConverter and the checkbox directly.
			this.avatarImage.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<Dispatch>(entry => entry.InSelectionMode), BindingMode.OneWay, new BindingConverter(), null);
			this.layoutGrid.Children.Add(this.avatarImage, 1, 1);
			this.selectionCheckBox = new CheckBox
			{
				HeightRequest = 25.0,
				WidthRequest = 25.0
			};
			this.selectionCheckBox.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<Dispatch>(entry => entry.InSelectionMode), BindingMode.OneWay, null, null);
			// TwoWay, so ticking the box writes IsChecked back to the bound Dispatch.
			this.selectionCheckBox.SetBinding(CheckBox.IsCheckedProperty, PropertyNames.NameOf<Dispatch>(entry => entry.IsChecked), BindingMode.TwoWay, null, null);
			this.layoutGrid.Children.Add(this.selectionCheckBox, 1, 1);
			this.headerLabel = LabelFactory.CreateNamedLabel("", NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.layoutGrid.Children.Add(this.headerLabel, 2, 1);
			this.dateLabel = LabelFactory.CreateNamedLabel("", NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.layoutGrid.Children.Add(this.dateLabel, 3, 1);
			this.bodyLabel = LabelFactory.CreateNamedLabel("", NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			this.bodyLabel.LineBreakMode = LineBreakMode.TailTruncation;
			// The body spans columns 1 to 3 of row 3, and tail truncation keeps it to a single
			// line.
			this.layoutGrid.Children.Add(this.bodyLabel, 1, 4, 3, 4);
			base.View = this.layoutGrid;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			this.bodyLabel.IsVisible = true;
			// A context that is not a Dispatch, including null, leaves every label as it was.
			Dispatch dispatch = base.BindingContext as Dispatch;
			if (dispatch != null)
			{
				this.headerLabel.Text = dispatch.MessageHeader;
				this.bodyLabel.Text = dispatch.MessageBody;
				// A malformed hex string makes FromHex throw. Any color not yet assigned then
				// keeps its value from the previously bound item, and the debugger breaks only
				// when one is attached.
				try
				{
					// Null or empty color strings fall back to the skin defaults, so a reused cell
					// does not keep another item's colors.
					if (!string.IsNullOrEmpty(dispatch.ForegroundColor))
					{
						this.bodyLabel.TextColor = Xamarin.Forms.Color.FromHex(dispatch.ForegroundColor);
					}
					else
					{
						this.bodyLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
					}
					if (!string.IsNullOrEmpty(dispatch.BackgroundColor))
					{
						this.bodyLabel.BackgroundColor = Xamarin.Forms.Color.FromHex(dispatch.BackgroundColor);
					}
					else
					{
						this.bodyLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
					}
				}
				catch (Exception)
				{
					if (System.Diagnostics.Debugger.IsAttached)
					{
						System.Diagnostics.Debugger.Break();
					}
				}
				this.dateLabel.Text = dispatch.SentDateListDisplay;
				// With no avatar URL, the logo image is shown instead.
				if (!string.IsNullOrEmpty(dispatch.FromPlayerAvatarUrl))
				{
					this.avatarImage.ImageUri = dispatch.FromPlayerAvatarUrl;
				}
				else
				{
					this.avatarImage.ImageKind = ImageEnum.ICN_LOGO1;
				}
			}
		}
	}
}
