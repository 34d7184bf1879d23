/*
 * A modal picker. An AbsoluteLayout centres a grid at 90% width: 1-unit bars in the primary skin
 * colour frame a ListView that shows each LinkItem's Display text, and a CloseButtonView spans the
 * whole grid. Setting Items fills the list and re-applies the stored SelectedItem. A selection
 * change in the list passes the LinkItem to SelectedCallback and then schedules a navigation
 * launch check. The close command also schedules that check and sets the navigation page using
 * this view's hash code. A size handler caps the grid height whenever it grows past
 * App2.ReferenceWidth.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	/// <summary>
	/// Full-screen modal dialog to select an item from a list.
	/// </summary>
	internal class SelectionLayout : AbsoluteLayout
	{
		#region UI Elements

		private readonly Grid _grid;
		private readonly ListView _lv;

		#endregion

		internal SelectionLayout()
		{
			this._grid = new Grid
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
				RowSpacing = 5,
				ColumnSpacing = 5,
				RowDefinitions =
				{
					new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)}
				},
				ColumnDefinitions =
				{
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Absolute)},
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Absolute)}
				} 
			};

			// Row boundaries around the list row: the top bar spans rows 0 to 1 and the bottom bar
			// rows 2 to 3, because the end indices passed to Children.Add are exclusive.
			const int listviewPosStart = 1;
			const int listviewPosEnd = 2;

			// Top bar
			this._grid.Children.Add(
				new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
				},
				0, 3, 0, listviewPosStart
				);

			// Bottom bar
			this._grid.Children.Add(
				new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
				},
				0, 3, listviewPosEnd, 3
				);

			// Left bar
			this._grid.Children.Add(
				new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
				},
				0, 1, 0, 3
				);

			// Right bar
			this._grid.Children.Add(
				new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
				},
				2, 3, 0, 3
				);

			// Every row binds its text to the item's Display property and uses a fixed foreground
			// colour.
			var cell = new DataTemplate(typeof(TextCell));
			cell.SetBinding(TextCell.TextProperty, "Display");
			cell.SetValue(TextCell.TextColorProperty, SkinColorPalette.GetSkinColor(SkinColors.Foreground1));

			this._lv = new ListView
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = cell
			};
			this._lv.ItemSelected += LvItemSelected;

			// The list
			this._grid.Children.Add(this._lv, 1, 1);

			// Layer for closing the modal dialog
			var clickableExitLayerAbsoluteLayout = new CloseButtonView
			{
				ClickCommand = new RelayCommand("Close", StopForm, null, null)
			};

			// Added last, so it is layered above the bars and the list across all nine cells.
			this._grid.Children.Add(clickableExitLayerAbsoluteLayout, 0, 3, 0, 3);

			// The grid takes about 90% of the width
			this.Children.Add(this._grid, new Rectangle(0.5, 0.5, 0.9, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			// Transparent so that only the centred grid is visible over the page behind it.
			this.BackgroundColor = Color.Transparent;

			this._grid.SizeChanged += GridSizeChanged;
		}

		/// <summary>
		/// Example: with ReferenceWidth 800 and a grid height of 900, HeightRequest becomes 750 on
		/// Android and 700 elsewhere. The next layout then fits within the cap, so no further
		/// change is made.
		/// </summary>
		private void GridSizeChanged(object arg1, EventArgs arg2)
		{
			const double underbelly = 100;

			if (this._grid.Height > App2.ReferenceWidth)
			{
				int pos;

				switch (Device.RuntimePlatform == Device.Android)
				{
					case true:
						pos = 1;
						break;
					default:
						pos = 0;
						break;
				}

				switch (pos)
				{
					case 0:
						this._grid.HeightRequest = App2.ReferenceWidth - underbelly;
						break;
					case 1:
						this._grid.HeightRequest = App2.ReferenceWidth - (underbelly / 2);
						break;
				}
			}
		}

		/// <summary>
		/// Invoked through the close layer's RelayCommand.
		/// </summary>
		private void StopForm()
		{
			ResetState(0);
			AppContext.Services.Navigation.SetPage(GetHashCode());
		}

		/// <summary>
		/// Only schedules a navigation launch check.
		/// </summary>
		internal void ResetState(int ms)
		{
			AppContext.Services.Navigation.ScheduleLaunchCheck();
		}

		/// <summary>
		/// The setter also copies the value into _isActive, which LvItemSelected reads to decide
		/// whether a callback exception is rethrown.
		/// </summary>
		public bool IsActive
		{
			get { return (bool)GetValue(IsActiveProperty); }

			set
			{
				this._isActive = value;
				SetValue(IsActiveProperty, value);
			}
		}

		/// <summary>
		/// The setter keeps _actionOnSelect in step, and that field is the delegate LvItemSelected
		/// invokes.
		/// </summary>
		public Action<LinkItem> SelectedCallback
		{
			get { return (Action<LinkItem>)GetValue(SelectedCallbackProperty); }
			set
			{
				this._actionOnSelect = value;
				SetValue(SelectedCallbackProperty, value);
			}
		}

		/// <summary>
		/// The ListView source is replaced first and the stored SelectedItem is re-applied
		/// afterwards, so a selection set before the list keeps its row. A failure is traced and
		/// breaks into an attached debugger.
		/// </summary>
		public List<LinkItem> Items
		{
			get { return (List<LinkItem>)GetValue(ItemsSourceProperty); }
			set
			{
				this._lv.ItemsSource = value;
				SetValue(ItemsSourceProperty, value);

				if (this.SelectedItem != null)
				{
					try
					{
						this._lv.SelectedItem = this.SelectedItem;
					}
					catch (Exception _EXCP)
					{
						TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Cannot set screen item to " + _EXCP.Message);

						if (System.Diagnostics.Debugger.IsAttached)
						{
							System.Diagnostics.Debugger.Break();
						}
					}
				}
			}
		}

		/// <summary>
		/// The list selection is set before the bindable value, so if the ListView throws, the
		/// stored value stays unchanged. A successful set raises ItemSelected, which runs the
		/// callback.
		/// </summary>
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set
			{
				try
				{
					this._lv.SelectedItem = value;
					SetValue(SelectedItemProperty, value);
				}
				catch (Exception _EXCP)
				{
					TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Cannot set screen ItemToString from bind [" + _EXCP.Message);

					if (System.Diagnostics.Debugger.IsAttached)
					{
						System.Diagnostics.Debugger.Break();
					}
				}
			}
		}

		// BindableProperty IsActive
		private bool _isActive;
		public static readonly BindableProperty IsActiveProperty = BindableProperty.Create("IsHittable", typeof(bool), typeof(SelectionLayout), false, BindingMode.OneWay, null, null, null, null);

		// BindableProperty SelectedCallback
		private  Action<LinkItem> _actionOnSelect;
		public static readonly BindableProperty SelectedCallbackProperty = BindableProperty.Create("ActionOnSelect", typeof(Action<LinkItem>), typeof(SelectionLayout), null, BindingMode.OneWay, null, null, null, null);

		// BindableProperty Items
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemList", typeof(List<LinkItem>), typeof(SelectionLayout), null, BindingMode.OneWay, null, null, null, null);

		// BindableProperty SelectedItem
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(SelectionLayout), null, BindingMode.OneWay, null, null, null, null);

		/// <summary>
		/// Runs on every selection change, including changes made in code. Only a non-null LinkItem
		/// with a callback assigned reaches the callback. No exception leaves this handler, and the
		/// launch check at its end runs in every case.
		/// </summary>
		private void LvItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			LinkItem sIt = default;

			if (Device.RuntimePlatform != Device.UWP)
			{
				AppContext.Services.Animations.ResetPose();
			}

			try
			{
				if (e != null)
				{
					if (e.SelectedItem != null)
					{
						sIt = e.SelectedItem as LinkItem;
						if (sIt != null)
						{
							if (this._actionOnSelect != null)
							{
								try
								{
									this._actionOnSelect(sIt);
								}
								catch (Exception _EXCP)
								{
									TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Cannot set property " + _EXCP.Message);

									// Rethrowing while inactive hands the exception to the outer
									// catch, which only breaks into an attached debugger.
									if (!this._isActive)
									{
										throw;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				if (System.Diagnostics.Debugger.IsAttached)
				{
					System.Diagnostics.Debugger.Break();
				}
			}

			AppContext.Services.Navigation.ScheduleLaunchCheck();
		}
	}
}
