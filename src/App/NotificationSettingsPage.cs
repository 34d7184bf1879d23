/*
 * Shows and edits notification preferences for the view model taken from
 * AppContext.GameState.Notification. The first Load call builds the grid once and sets that view
 * model as the binding context, and every Load call then shows the page and asks the view model to
 * reload. Controls bind to the view model by property name, and the NotificationsEnabled and
 * NotificationsDisabled flags decide which labels, buttons and switch block are visible. The save
 * button hands off to SaveNotifications, and the header and settings buttons call the navigation
 * and notification services.
 */
using System;
using System.Linq.Expressions;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal class NotificationSettingsPage : Grid
	{
		/// <summary>
		/// Nothing is built here, so the page is empty and has no view model until Load runs.
		/// </summary>
		internal NotificationSettingsPage()
		{
		}

		/// <summary>
		/// Call this before any click handler can fire, because the handlers use viewModel, which
		/// stays null until the first Load.
		/// </summary>
		internal void Load()
		{
			// Without this guard a second call would run BuildLayout again and add a second copy
			// of every child into the same rows.
			if (!this.isLoaded)
			{
				this.isLoaded = true;
				this.viewModel = AppContext.GameState.Notification;
				// Children added by BuildLayout inherit this binding context, so their path-only
				// bindings resolve against viewModel.
				base.BindingContext = this.viewModel;
				this.BuildLayout();
			}
			base.IsVisible = true;
			// This runs on every call, including the first, so each time the page is shown it asks
			// the view model to refresh its data.
			this.viewModel.LoadNotifications();
		}

		/// <summary>
		/// Rows of this grid hold: 0 the header, 1 the divider, 2 the status, 3 the error or
		/// disabled message, 4 the switch block and 5 the save or settings button.
		/// </summary>
		private void BuildLayout()
		{
			base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
			base.Padding = new Thickness(10.0, 10.0, 10.0, 0.0);
			base.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition
				{
					Width = new GridLength(1.0, GridUnitType.Star)
				}
			};
			base.RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition
				{
					// The fixed 25-unit header row matches the single 25-unit row of the inner
					// header grid below, and the last row is star-sized so it takes the leftover
					// height.
					Height = new GridLength(25.0, GridUnitType.Absolute)
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = new GridLength(1.0, GridUnitType.Star)
				}
			};
			// The inner header grid has a 50-unit column for the 40-wide button and a star column
			// for the title, which fills the rest.
			Grid grid = new Grid();
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(25.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(50.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			});
			// The command wraps OnHeaderTapped and takes its first argument from string table
			// entry 24595.
			ActionButton headerButton = new ActionButton
			{
				HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 40.0,
				HeightRequest = 30.0,
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_DOUBLE_ARROW,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(5.0)
				},
				ClickCommand = new RelayCommand(StringTable.GetString(24595), new Action(this.OnHeaderTapped), null, null)
			};
			grid.Children.Add(headerButton, 0, 0);
			ThemedLabel label = new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingTwentyThreeText.ToUpper(),
				NamedFontSize = NamedSize.Large,
				ForegroundTheme = SkinColors.Primary1,
				VerticalTextAlignment = TextAlignment.Center
			};
			grid.Children.Add(label, 1, 0);
			base.Children.Add(grid, 0, 0);
			CachedImageView divider = new CachedImageView(false)
			{
				ImageKind = ImageEnum.DIVIDER1,
				Aspect = Aspect.AspectFill
			};
			base.Children.Add(divider, 0, 1);
			this.statusLabel = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap
			};
			// The lambda only names the view model property that serves as the binding path; the
			// label text follows Status and is shown only while NotificationsEnabled is true.
			this.statusLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.Status));
			this.statusLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NotificationsEnabled));
			base.Children.Add(this.statusLabel, 0, 2);
			this.errorStatusLabel = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.Center,
				ForegroundTheme = SkinColors.Alert1,
				LineBreakMode = LineBreakMode.WordWrap,
				NamedFontSize = NamedSize.Large
			};
			this.errorStatusLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.ErrorStatus));
			this.errorStatusLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NotificationsEnabled));
			base.Children.Add(this.errorStatusLabel, 0, 3);
			// This label shares row 3 with errorStatusLabel but binds its visibility to
			// NotificationsDisabled, so whenever the two flags are opposite only one of them
			// shows. Its text is fixed and never bound.
			this.disabledLabel = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.Center,
				ForegroundTheme = SkinColors.Alert1,
				LineBreakMode = LineBreakMode.WordWrap,
				NamedFontSize = NamedSize.Large,
				Text = SettingsStore.Instance.SettingTwentySixText
			};
			this.disabledLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NotificationsDisabled));
			base.Children.Add(this.disabledLabel, 0, 3);
			ActionButton saveButton = new ActionButton
			{
				Content = SettingsStore.Instance.Setting38Text2,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(30.0, 0.0, 30.0, 20.0),
				ClickCommand = new RelayCommand(StringTable.GetString(24619), new Action<object>(this.OnSaveClicked), null, null)
			};
			// IsActive follows EnableSave, so the button can be visible while NotificationsEnabled
			// holds but still inactive.
			saveButton.SetBinding(ActionButton.IsActiveProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.EnableSave));
			saveButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NotificationsEnabled));
			base.Children.Add(saveButton, 0, 5);
			ActionButton settingsButton = new ActionButton
			{
				Content = SettingsStore.Instance.SettingTwentyFourText,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(30.0, 0.0, 30.0, 20.0),
				ClickCommand = new RelayCommand(StringTable.GetString(24612), new Action<object>(this.OnSettingsClicked), null, null)
			};
			settingsButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NotificationsDisabled));
			// Shares row 5 with saveButton. The save button shows on NotificationsEnabled and this
			// button on NotificationsDisabled, so only one of the pair is visible at a time.
			base.Children.Add(settingsButton, 0, 5);
			// Column 0 holds the text and column 1, 70 units wide, holds the switches. The twelve
			// auto rows give two rows to each of the six settings.
			Grid grid3 = new Grid();
			grid3.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition
				{
					Width = new GridLength(1.0, GridUnitType.Star)
				},
				new ColumnDefinition
				{
					Width = new GridLength(70.0, GridUnitType.Absolute)
				}
			};
			grid3.RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				}
			};
			// num is the running row index. Each setting puts its title at num, its description at
			// num+1 and its switch across both rows. For example, the first setting puts its title
			// in row 0, its switch in rows 0-1 and its description in row 1, and leaves num at 2.
			int num = 0;
			// The whole switch block is hidden while NotificationsEnabled is false.
			grid3.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NotificationsEnabled));
			Switch switch1 = this.CreateSwitch();
			switch1.SetBinding(Switch.IsToggledProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NoticeForums));
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingElevenText,
				NamedFontSize = NamedSize.Large
			}, 0, num);
			// This overload takes left, right, top and bottom with exclusive ends, so the switch
			// covers column 1 and rows num to num+1.
			grid3.Children.Add(switch1, 1, 2, num, num + 2);
			num++;
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingTenText,
				LineBreakMode = LineBreakMode.WordWrap,
				Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
			}, 0, num);
			num++;
			Switch switch2 = this.CreateSwitch();
			switch2.SetBinding(Switch.IsToggledProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NoticeChat));
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingThirteenText,
				NamedFontSize = NamedSize.Large
			}, 0, num);
			grid3.Children.Add(switch2, 1, 2, num, num + 2);
			num++;
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingTwelveText,
				LineBreakMode = LineBreakMode.WordWrap,
				Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
			}, 0, num);
			num++;
			Switch switch3 = this.CreateSwitch();
			switch3.SetBinding(Switch.IsToggledProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NoticeWire));
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingFifteenText,
				NamedFontSize = NamedSize.Large
			}, 0, num);
			grid3.Children.Add(switch3, 1, 2, num, num + 2);
			num++;
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingFourteenText,
				LineBreakMode = LineBreakMode.WordWrap,
				Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
			}, 0, num);
			num++;
			Switch switch4 = this.CreateSwitch();
			switch4.SetBinding(Switch.IsToggledProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NoticeProtect));
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingNineteenText,
				NamedFontSize = NamedSize.Large
			}, 0, num);
			grid3.Children.Add(switch4, 1, 2, num, num + 2);
			num++;
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingEighteenText,
				LineBreakMode = LineBreakMode.WordWrap,
				Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
			}, 0, num);
			num++;
			Switch switch5 = this.CreateSwitch();
			switch5.SetBinding(Switch.IsToggledProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NoticeScope));
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingSeventeenText,
				NamedFontSize = NamedSize.Large
			}, 0, num);
			grid3.Children.Add(switch5, 1, 2, num, num + 2);
			num++;
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingSixteenText,
				LineBreakMode = LineBreakMode.WordWrap,
				Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
			}, 0, num);
			num++;
			Switch switch6 = this.CreateSwitch();
			switch6.SetBinding(Switch.IsToggledProperty, PropertyNames.NameOf((NotificationSettingsViewModel vm) => vm.NoticeAtlantis));
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingTwentyOneText,
				NamedFontSize = NamedSize.Large
			}, 0, num);
			grid3.Children.Add(switch6, 1, 2, num, num + 2);
			num++;
			grid3.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingTwentyText,
				LineBreakMode = LineBreakMode.WordWrap,
				Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
			}, 0, num);
			// After six settings num is 12, which equals the number of rows defined above; any
			// added setting needs two more RowDefinitions.
			num++;
			// The switch block goes into row 4 of the page grid, between the messages and the
			// button row.
			base.Children.Add(grid3, 0, 4);
		}

		/// <summary>
		/// All six switches share this styling. Each call returns a new instance, because one view
		/// cannot sit in two grid cells.
		/// </summary>
		private Switch CreateSwitch()
		{
			return new Switch
			{
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50.0,
				Margin = new Thickness(0.0, 0.0, 20.0, 0.0)
			};
		}

		/// <summary>
		/// The parameter is ignored. Saving uses whatever values the switch bindings have written
		/// into the view model.
		/// </summary>
		private void OnSaveClicked(object parameter)
		{
			this.viewModel.SaveNotifications();
		}

		/// <summary>
		/// Shown only while notifications are disabled. It schedules the same launch check as the
		/// header button and then calls the notifications service's CheckPermission.
		/// </summary>
		private void OnSettingsClicked(object parameter)
		{
			AppContext.Services.Navigation.ScheduleLaunchCheck();
			AppContext.Services.Notifications.CheckPermission();
		}

		/// <summary>
		/// Unlike the other handlers this one is public and takes no parameter, matching the Action
		/// it is wrapped in.
		/// </summary>
		public void OnHeaderTapped()
		{
			AppContext.Services.Navigation.ScheduleLaunchCheck();
		}

		/// <summary>
		/// Set once by the first Load and never reset, so the layout is built at most once per
		/// instance.
		/// </summary>
		private bool isLoaded;

		/// <summary>
		/// Stays null until the first Load, and every handler and binding depends on it.
		/// </summary>
		private NotificationSettingsViewModel viewModel;

		/// <summary>
		/// Holds the label bound to Status, placed in row 2.
		/// </summary>
		private ThemedLabel statusLabel;

		private ThemedLabel errorStatusLabel;

		private ThemedLabel disabledLabel;
	}
}
