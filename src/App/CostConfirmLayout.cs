/*
 * Builds a cost confirmation panel: the caller's content goes in a bordered grid with a title, a
 * note, one cost line and a row of buttons, and the panel is centred in the layout. The
 * constructor keeps the confirm and cancel callbacks and builds the whole visual tree once. Only
 * one currency is shown, with cubes checked first, then coins, then qredits. The currency is
 * checked against the HUD balance to choose a confirm button or a store button. Dispose clears the
 * callbacks, so later clicks take the navigation fallback. EnsureContentLayout and
 * RemoveContentLayout add and remove a spinner overlay over the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Zennorio.Client.Models;
using Zennorio.Client.Enums;
using Zennorio.Client;

namespace App
{
	internal class CostConfirmLayout : AbsoluteLayout, IDisposable
	{
		/// <summary>
		/// Pairs with the Logger.Track call in the constructor, so every instance is reported on
		/// creation and again on finalization.
		/// </summary>
		~CostConfirmLayout()
		{
			AppContext.Services.Logger.Release(this);
		}

		/// <summary>
		/// Called by OnConfirm. When it is null, because none was passed or after Dispose,
		/// OnConfirm schedules a launch check instead.
		/// </summary>
		private Action confirmAction;

		/// <summary>
		/// Used by OnCancel in the same way as confirmAction, with the same fallback when null.
		/// </summary>
		private Action cancelAction;

		internal CostConfirmLayout(View content, Action onConfirm, Action onCancel, int cubeCost, int coinCost, int qreditCost)
		{
			AppContext.Services.Logger.Track(this);

			// A null callback leaves the field null, which selects the navigation fallback in
			// OnConfirm and OnCancel.
			if (null != onConfirm)
			{
				confirmAction = onConfirm;
			}
			if (null != onCancel)
			{
				cancelAction = onCancel;
			}
			// Only one cost is displayed, with priority cube, then coin, then qredit. The unused
			// amounts are ignored.
			this.BuildLayout(content, cubeCost, coinCost, qreditCost);
		}
		/// <summary>
		/// The spinner overlay made by EnsureContentLayout, or null when none is shown.
		/// </summary>
		private AbsoluteLayout contentLayout = null;
		public void Dispose()
		{
			// Controls already built still hold their commands, so clicks after this go through
			// the fallback branches.
			confirmAction = null;
			cancelAction = null;
		}
		private void BuildLayout(View content, int cubeCost, int coinCost, int qreditCost)
		{
			base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
			// The grid has 4 columns and 9 rows. The outer 1-unit column and row on each side hold
			// the border strips. Column 1 (star) and column 2 (auto) carry the content. Rows 1 to
			// 8 are divider, 35-unit title, divider, content, note, cost line, 70-unit buttons and
			// bottom border.
			Grid width = new Grid
			{
				ColumnSpacing = 10,
				RowSpacing = 10,
				BackgroundColor = (SkinColorPalette.GetSkinColor(SkinColors.Background3))
			};
			width.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = (new GridLength(1.0, GridUnitType.Absolute))
			});
			width.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = (new GridLength(1.0, GridUnitType.Star))
			});
			width.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = (GridLength.Auto)
			});
			width.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = (new GridLength(1.0, GridUnitType.Absolute))
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = (new GridLength(1.0, GridUnitType.Absolute))
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = (GridLength.Auto)
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = (new GridLength(35.0, GridUnitType.Absolute))
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = (GridLength.Auto)
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = (GridLength.Auto)
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute)
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute)
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(70.0, GridUnitType.Absolute)
			});
			width.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Absolute)
			});
			// Border strips span from the first to the last index by using the definition counts.
			// With 4 columns and 9 rows, the bottom strip covers row 8 and the right strip covers
			// column 3.
			Grid grid = width;
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, (0), (grid.ColumnDefinitions.Count), (0), (1));
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, grid.ColumnDefinitions.Count, grid.RowDefinitions.Count - 1, grid.RowDefinitions.Count);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 1, 0, grid.RowDefinitions.Count);
			grid.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, grid.ColumnDefinitions.Count - 1, grid.ColumnDefinitions.Count, 0, grid.RowDefinitions.Count);
			grid.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.DIVIDER1,
				Aspect = Aspect.Fill
			}, 1, 3, 1, 2);
			grid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Strings.cd.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center), 1, 3, 2, 3);
			grid.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.DIVIDER1,
				Aspect = Aspect.Fill
			}, 1, 3, 3, 4);
			grid.Children.Add(content, 1, 3, 4, 5);
			Label noteLabel = LabelFactory.CreateNamedLabel(SettingsStore.Strings.arn.ToUpper(), NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			noteLabel.HorizontalTextAlignment = TextAlignment.End;
			grid.Children.Add(noteLabel, 1, 3, 5, 6);
			bool needsPurchase = false;
			bool qreditsShort = false;
			ImageEnum purchaseImage = ImageEnum.ICN_CUBE_SM;


			// The (left, top) overload puts the icon and label in column 2, row 6. The 25-unit
			// left margin on the label clears the 20-unit icon drawn at the start of the same
			// cell.
			if (cubeCost > 0)
			{
				grid.Children.Add(new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_CUBE_SM,
					HeightRequest = 20,
					WidthRequest = 20,
					HorizontalOptions = LayoutOptions.Start
				}, 2, 6);
				// The singular text is chosen only for exactly 1. For example, 1 gives the first
				// string, while 0 or 3 gives the second.
				Label cubeLabel = LabelFactory.CreateNamedLabel(cubeCost.ToString() + StringTable.GetString(5961) + ((1 == cubeCost) ? SettingsStore.Strings.wz : SettingsStore.Strings.cp), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
				cubeLabel.Margin = (new Thickness(25.0, 0.0, 0.0, 0.0));
				grid.Children.Add(cubeLabel, 2, 6);

				// A cube balance below the cost switches the action to purchase. For example, a
				// cost of 5 with 3 cubes sets needsPurchase and the larger cube image.
				if (AppContext.GameState.Hud.Cubes < cubeCost)
				{
					needsPurchase = true;
					purchaseImage = ImageEnum.ICN_CUBE;
				}
			}
			else if (coinCost > 0)
			{
				Label coinLabel = LabelFactory.CreateNamedLabel(coinCost.ToString() + StringTable.GetString(5961) + ((1 == coinCost) ? SettingsStore.Strings.bwz : SettingsStore.Strings.bxb), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
				coinLabel.Margin = (new Thickness(25.0, 0.0, 0.0, 0.0));
				grid.Children.Add(new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_COIN_SM,
					HeightRequest = 20,
					WidthRequest = 20,
					HorizontalOptions = LayoutOptions.Start
				}, 2, 6);
				grid.Children.Add(coinLabel, 2, 6);
				if (AppContext.GameState.Hud.Coins < coinCost)
				{
					needsPurchase = true;
					purchaseImage = ImageEnum.ICN_COIN;
				}
			}
			else
			{
				// This branch runs whenever both cube and coin costs are 0 or less. It runs even
				// when qreditCost is also 0, in which case any balance of zero or more leaves
				// needsPurchase false.
				Label qreditLabel = LabelFactory.CreateNamedLabel(qreditCost.ToString() + StringTable.GetString(5961) + SettingsStore.Strings.rj, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
				qreditLabel.Margin = (new Thickness(25.0, 0.0, 0.0, 0.0));
				grid.Children.Add(new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_QREDIT_SM,
					HeightRequest = 20,
					WidthRequest = 20,
					HorizontalOptions = LayoutOptions.Start
				}, 2, 6);
				grid.Children.Add(qreditLabel, 2, 6);
				if (AppContext.GameState.Hud.Qredits < qreditCost)
				{
					needsPurchase = true;
					// Only a qredit shortfall sets this flag. It is later passed to OpenStore.
					qreditsShort = true;
					purchaseImage = ImageEnum.ICN_QREDIT;
				}
			}
			Label cancelLabel = LabelFactory.CreateNamedLabel(SettingsStore.Strings.bl.ToUpper(), NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
			// The 50-unit top margin pushes the caption below the button, which sits at the top of
			// its 70-unit cell with a 20-unit bottom margin.
			cancelLabel.Margin = (new Thickness(0.0, 50.0, 0.0, 0.0));
			cancelLabel.VerticalTextAlignment = TextAlignment.Start;
			Grid cancelCell = new Grid();
			cancelCell.HeightRequest = 70;
			cancelCell.WidthRequest = 50;
			cancelCell.HorizontalOptions = LayoutOptions.Start;
			cancelCell.Children.Add(new ActionButton
			{
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.BTN_CANCEL
				},
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(0.0, 0.0, 0.0, 20.0),
				BordersVisible = false,
				ClickCommand = new RelayCommand(StringTable.GetString(5963), this.OnCancel, null, null)
			});
			cancelCell.Children.Add(cancelLabel);
			// The cancel cell is aligned to the start of row 7, and the confirm or purchase cell
			// is aligned to its end, so the two appear at opposite sides.
			grid.Children.Add(cancelCell, 1, 2, 7, 8);
			if (needsPurchase)
			{
				Label purchaseLabel = LabelFactory.CreateNamedLabel(SettingsStore.Strings.ax.ToUpper(), NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
				purchaseLabel.Margin = (new Thickness(0.0, 50.0, 0.0, 0.0));
				Grid purchaseCell = new Grid();
				purchaseCell.HeightRequest = (70);
				purchaseCell.WidthRequest = (50);
				purchaseCell.HorizontalOptions = (LayoutOptions.End);
				purchaseCell.Children.Add(new ActionButton(){OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),Content = new CachedImageView(false){ImageKind = purchaseImage},VerticalOptions = LayoutOptions.Start,Margin = new Thickness(0.0, 0.0, 0.0, 20.0),BordersVisible = false,ClickCommand = new RelayCommand(StringTable.GetString(5953), delegate()
				{
					// qreditsShort is captured when the layout is built, so the value reflects the
					// balance at that moment and not at click time.
					this.OpenStore(qreditsShort);
				}, null, null)});
				purchaseCell.Children.Add(purchaseLabel);
				// The purchase cell replaces the confirm cell. When the balance is short, the
				// confirm callback cannot be reached from this panel.
				grid.Children.Add(purchaseCell, (1), 3, 7, 8);
			}
			else
			{
				Label confirmLabel = LabelFactory.CreateNamedLabel(SettingsStore.Strings.cb.ToUpper(), NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
				confirmLabel.Margin = (new Thickness(0.0, 50.0, 0.0, 0.0));
				Grid confirmCell = new Grid();
				confirmCell.HeightRequest = (70);
				confirmCell.WidthRequest = (50);
				confirmCell.HorizontalOptions = (LayoutOptions.End);
				confirmCell.Children.Add(new ActionButton
				{
					OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
					Content = new CachedImageView(false)
					{
						ImageKind = ImageEnum.BTN_CONFIRM
					},
					VerticalOptions = LayoutOptions.Start,
					Margin = new Thickness(0.0, 0.0, 0.0, 20.0),
					BordersVisible = false,
					ClickCommand = new RelayCommand(StringTable.GetString(5953), this.OnConfirm, null, null)
				});
				confirmCell.Children.Add(confirmLabel);
				grid.Children.Add(confirmCell, 1, 3, 7, 8);
			}
			// The grid is centred by proportional position, is 90% of this layout's width and uses
			// its own measured height.
			base.Children.Add(grid, new Rectangle(0.5, 0.5, 0.9, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
		}
		private void OnConfirm()
		{
			if (null != confirmAction)
			{
				confirmAction();
			}
			else
			{
				// The fallback when no confirm callback is set or Dispose has cleared it.
				AppContext.Services.Navigation.ScheduleLaunchCheck();
			}
		}
		private void OnCancel()
		{
			if (null != cancelAction)
			{
				cancelAction();
			}
			else
			{
				AppContext.Services.Navigation.ScheduleLaunchCheck();
			}
		}
		private void OpenStore(bool qreditsShort)
		{
			// Passes the flag through unchanged. It is true only when the qredit branch found a
			// shortfall.
			AppContext.Services.Navigation.ReloadScreen(qreditsShort);
		}
		public void EnsureContentLayout()
		{
			// The null check makes repeated calls add the overlay only once.
			if (null == contentLayout)
			{
				contentLayout = new AbsoluteLayout
				{
					BackgroundColor = (SkinColorPalette.GetSkinColor(SkinColors.Background1))
				};
				contentLayout.Children.Add(new SpinnerView(), new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
				// The overlay is added after the grid, so it covers the whole panel and hides it
				// with the spinner until RemoveContentLayout runs.
				base.Children.Add(contentLayout, new Rectangle(0d, 0d, 1d, 1d), AbsoluteLayoutFlags.All);
			}
		}
		public void RemoveContentLayout()
		{
			if (null != contentLayout)
			{
				base.Children.Remove(contentLayout);

			}
			// The field is reset even when no overlay existed, so a later EnsureContentLayout
			// always builds a fresh one.
			contentLayout = null;
		}
	}
}
