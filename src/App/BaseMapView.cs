/*
 * Shows a centered overlay panel that lets the user create a base, create one at the current zone,
 * upgrade, or refresh the zone. It works against the map overlay view model taken from the shared
 * game state. Labels and visibility are bound to that model, so it drives which texts and buttons
 * appear. Click handlers forward to view-model actions. The create actions receive RefreshData as
 * a callback, which schedules a launch check on the navigation service. Closing the panel only
 * triggers that same check and does not remove the view itself.
 */
using Zennorio.Client.Enums;
using System;
using Xamarin.Forms;
namespace App
{
  public class BaseMapView : AbsoluteLayout
  {
    /// <summary>
    /// Shared view model that serves as the binding context for every bound label and visibility in
    /// the panel.
    /// </summary>
    private MapViewModel viewModel;
    private PropertyBinder propertyBinder;
    private Grid panelGrid;

    /// <summary>
    /// The binding context is set before the controls are built, and UpdateCreateBaseState runs
    /// only after the layout and its bindings exist. The state it computes therefore reaches the
    /// bound labels and buttons.
    /// </summary>
    public BaseMapView()
    {
      this.viewModel = AppContext.GameState.MapOverlay;
      this.propertyBinder = new PropertyBinder(this.viewModel);
      this.BindingContext = this.viewModel;
      this.BuildLayout();
      this.viewModel.UpdateCreateBaseState();
    }

    private void BuildLayout()
    {
      // One star column and one auto row; both the content stack and the close button go into cell
      // 0,0.
      this.panelGrid = new Grid();
      this.panelGrid.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
      this.panelGrid.ColumnDefinitions.Add(new ColumnDefinition()
      {
        Width = GridLength.Star
      });
      this.panelGrid.RowDefinitions.Add(new RowDefinition()
      {
        Height = GridLength.Auto
      });
      DividerDecorator.AddDividers(SkinColors.Primary1, this.panelGrid);

      StackLayout stackLayout = new StackLayout();
      stackLayout.Spacing = 10.0;

      stackLayout.Children.Add(new ThemedLabel()
      {
        Text = SettingsStore.Instance.Setting69Text.ToUpper(),
        NamedFontSize = NamedSize.Large,
        TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
        Margin = new Thickness(5.0),
        HorizontalTextAlignment = TextAlignment.Center
      });
      stackLayout.Children.Add(new CachedImageView(false)
      {
        ImageKind = ImageEnum.DIVIDER1,
        Aspect = Aspect.AspectFill
      });

      ThemedLabel basesAvailableLabel = new ThemedLabel();
      basesAvailableLabel.NamedFontSize = NamedSize.Medium;
      basesAvailableLabel.HorizontalTextAlignment = TextAlignment.Center;
      basesAvailableLabel.LineBreakMode = LineBreakMode.WordWrap;
      // Text comes from the view model's BasesAvailableText and updates when that property
      // changes.
      basesAvailableLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.BasesAvailableText));
      stackLayout.Children.Add(basesAvailableLabel);

      stackLayout.Children.Add(new ThemedLabel()
      {
        Text = SettingsStore.Instance.Setting20Value3,
        NamedFontSize = NamedSize.Medium,
        HorizontalTextAlignment = TextAlignment.Center,
        LineBreakMode = LineBreakMode.WordWrap
      });

      ThemedLabel zoneNameLabel = new ThemedLabel();
      zoneNameLabel.NamedFontSize = NamedSize.Large;
      zoneNameLabel.ForegroundTheme = SkinColors.Primary1;
      zoneNameLabel.HorizontalTextAlignment = TextAlignment.Center;
      zoneNameLabel.LineBreakMode = LineBreakMode.WordWrap;
      zoneNameLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.CurrentZoneName));
      stackLayout.Children.Add(zoneNameLabel);

      ActionButton refreshButton = new ActionButton();
      refreshButton.Content = SettingsStore.Instance.CacheEntry25Text;
      refreshButton.HorizontalOptions = LayoutOptions.Center;
      // The refresh button uses the overload that takes an object parameter. Its handler ignores
      // that parameter.
      refreshButton.ClickCommand = new RelayCommand(StringTable.GetString(6062), new Action<object>(this.OnRefreshClicked), (Func<object, bool>) null, (Action<Exception>) null);
      // Shown only while the view model's CanRefresh is true.
      refreshButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.CanRefresh));
      stackLayout.Children.Add(refreshButton);

      ThemedLabel statusLabel = new ThemedLabel();
      statusLabel.NamedFontSize = NamedSize.Medium;
      statusLabel.HorizontalTextAlignment = TextAlignment.Center;
      statusLabel.LineBreakMode = LineBreakMode.WordWrap;
      statusLabel.Margin = new Thickness(0.0, 0.0, 0.0, 10.0);
      statusLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.CreateBaseStatusText));
      stackLayout.Children.Add(statusLabel);

      // Holds the zone and create buttons side by side in two equal half-star columns with a fixed
      // 40-unit row. The whole pair is hidden when ShowCreateBaseButtonsPanel is false.
      Grid buttonsGrid = new Grid();
      buttonsGrid.Margin = new Thickness(0.0, 0.0, 0.0, 20.0);
      buttonsGrid.RowDefinitions = new RowDefinitionCollection()
      {
        new RowDefinition()
        {
          Height = new GridLength(40.0, GridUnitType.Absolute)
        }
      };
      buttonsGrid.ColumnDefinitions = new ColumnDefinitionCollection()
      {
        new ColumnDefinition()
        {
          Width = new GridLength(0.5, GridUnitType.Star)
        },
        new ColumnDefinition()
        {
          Width = new GridLength(0.5, GridUnitType.Star)
        }
      };
      buttonsGrid.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.ShowCreateBaseButtonsPanel));

      Grid createBaseGrid = new Grid();
      // Minimum width is half the layout scale less 50. For example, a scale of 400 gives (400 -
      // 50) / 2 = 175. The same formula is used for all three button content grids, so they share
      // a minimum width.
      createBaseGrid.MinimumWidthRequest = (App2.LayoutScale - 50.0) / 2.0;
      createBaseGrid.HorizontalOptions = LayoutOptions.Center;
      createBaseGrid.ColumnSpacing = 0.0;
      createBaseGrid.RowDefinitions = new RowDefinitionCollection()
      {
        new RowDefinition()
        {
          Height = new GridLength(40.0, GridUnitType.Absolute)
        }
      };
      // A fixed 30-unit icon column, with the label taking the remaining width.
      createBaseGrid.ColumnDefinitions = new ColumnDefinitionCollection()
      {
        new ColumnDefinition()
        {
          Width = new GridLength(30.0, GridUnitType.Absolute)
        },
        new ColumnDefinition()
        {
          Width = new GridLength(1.0, GridUnitType.Star)
        }
      };
      createBaseGrid.Children.Add(new CachedImageView(false)
      {
        ImageKind = ImageEnum.ICN_BASE,
        HeightRequest = 30.0,
        Margin = new Thickness(5.0),
        HorizontalOptions = LayoutOptions.Center
      }, 0, 0);
      createBaseGrid.Children.Add(new ThemedLabel()
      {
        Text = SettingsStore.Instance.Setting22Value3,
        LineBreakMode = LineBreakMode.WordWrap,
        ForegroundTheme = SkinColors.Primary1,
        VerticalTextAlignment = TextAlignment.Center
      }, 1, 0);

      // Margins mirror the zone button: 5 on the inner side and 10 on the outer side. This leaves
      // a 10-unit gap between the pair. Visibility is not set here, so it follows the parent
      // grid's binding.
      ActionButton createBaseButton = new ActionButton()
      {
        Margin = new Thickness(5.0, 0.0, 10.0, 0.0),
        Content = createBaseGrid,
        HeightRequest = 40.0,
        ClickCommand = new RelayCommand(StringTable.GetString(6062), new Action(this.OnCreateBaseClicked), (Func<object, bool>) null, (Action<Exception>) null)
      };
      // Placed in the right column; the zone button takes the left column.
      buttonsGrid.Children.Add(createBaseButton, 1, 0);

      Grid zoneBaseGrid = new Grid();
      zoneBaseGrid.MinimumWidthRequest = (App2.LayoutScale - 50.0) / 2.0;
      zoneBaseGrid.HorizontalOptions = LayoutOptions.Center;
      zoneBaseGrid.ColumnSpacing = 0.0;
      zoneBaseGrid.RowDefinitions = new RowDefinitionCollection()
      {
        new RowDefinition()
        {
          Height = new GridLength(40.0, GridUnitType.Absolute)
        }
      };
      zoneBaseGrid.ColumnDefinitions = new ColumnDefinitionCollection()
      {
        new ColumnDefinition()
        {
          Width = new GridLength(30.0, GridUnitType.Absolute)
        },
        new ColumnDefinition()
        {
          Width = new GridLength(1.0, GridUnitType.Star)
        }
      };
      zoneBaseGrid.Children.Add(new CachedImageView(false)
      {
        ImageKind = ImageEnum.ICN_HQ,
        HeightRequest = 30.0,
        Margin = new Thickness(5.0),
        HorizontalOptions = LayoutOptions.Center
      }, 0, 0);
      zoneBaseGrid.Children.Add(new ThemedLabel()
      {
        Text = SettingsStore.Instance.Setting21Value3,
        LineBreakMode = LineBreakMode.WordWrap,
        ForegroundTheme = SkinColors.Primary1,
        VerticalTextAlignment = TextAlignment.Center
      }, 1, 0);

      // Unlike the create button, no height is requested, so its height comes from the 40-unit
      // grid row.
      ActionButton zoneBaseButton = new ActionButton()
      {
        IsVisible = true,
        Margin = new Thickness(10.0, 0.0, 5.0, 0.0),
        Content = zoneBaseGrid,
        ClickCommand = new RelayCommand(StringTable.GetString(6074), new Action(this.OnCreateBaseAtZoneClicked), (Func<object, bool>) null, (Action<Exception>) null)
      };
      buttonsGrid.Children.Add(zoneBaseButton, 0, 0);

      Grid upgradeBaseGrid = new Grid();
      upgradeBaseGrid.MinimumWidthRequest = (App2.LayoutScale - 50.0) / 2.0;
      upgradeBaseGrid.Margin = new Thickness(10.0, 0.0);
      upgradeBaseGrid.HorizontalOptions = LayoutOptions.Center;
      upgradeBaseGrid.ColumnSpacing = 0.0;
      upgradeBaseGrid.RowDefinitions = new RowDefinitionCollection()
      {
        new RowDefinition()
        {
          Height = new GridLength(40.0, GridUnitType.Absolute)
        }
      };
      upgradeBaseGrid.ColumnDefinitions = new ColumnDefinitionCollection()
      {
        new ColumnDefinition()
        {
          Width = new GridLength(30.0, GridUnitType.Absolute)
        },
        new ColumnDefinition()
        {
          Width = new GridLength(1.0, GridUnitType.Star)
        }
      };
      upgradeBaseGrid.Children.Add(new CachedImageView(false)
      {
        ImageKind = ImageEnum.ICN_HQ,
        HeightRequest = 30.0,
        Margin = new Thickness(5.0),
        HorizontalOptions = LayoutOptions.Center
      }, 0, 0);
      upgradeBaseGrid.Children.Add(new ThemedLabel()
      {
        Text = SettingsStore.Instance.Setting21Value3,
        LineBreakMode = LineBreakMode.WordWrap,
        ForegroundTheme = SkinColors.Primary1,
        VerticalTextAlignment = TextAlignment.Center
      }, 1, 0);

      // Clicking runs the same OnCreateBaseAtZoneClicked handler as the zone button, but with a
      // different string table entry.
      ActionButton upgradeBaseButton = new ActionButton()
      {
        HeightRequest = 40.0,
        IsVisible = true,
        Margin = new Thickness(0.0, 0.0, 0.0, 20.0),
        HorizontalOptions = LayoutOptions.Center,
        Content = upgradeBaseGrid,
        ClickCommand = new RelayCommand(StringTable.GetString(6054), new Action(this.OnCreateBaseAtZoneClicked), (Func<object, bool>) null, (Action<Exception>) null)
      };
      // This binding replaces the IsVisible = true from the initializer with the view model's
      // ShowUpgradeBaseButtons.
      upgradeBaseButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.ShowUpgradeBaseButtons));

      // The upgrade button is added above the two-button grid in the stack.
      stackLayout.Children.Add(upgradeBaseButton);
      stackLayout.Children.Add(buttonsGrid);

      this.panelGrid.Children.Add(stackLayout, 0, 0);
      // The panel's center sits at the center of the layout, it takes 90% of the layout's width,
      // and its height is sized to its content.
      this.Children.Add(this.panelGrid, new Rectangle(0.5, 0.5, 0.9, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

      CloseButtonView closeButton = new CloseButtonView()
      {
        ClickCommand = new RelayCommand(StringTable.GetString(6056), new Action(this.OnCloseClicked), (Func<object, bool>) null, (Action<Exception>) null)
      };
      // Added after the stack into the same cell, so the close button is drawn on top of the panel
      // content.
      this.panelGrid.Children.Add(closeButton, 0, 0);
    }

    /// <summary>
    /// Asks the view model to refresh the current zone, always passing true.
    /// </summary>
    private void OnRefreshClicked(object parameter)
    {
      this.viewModel.RefreshZone(true);
    }

    private void OnCreateBaseClicked()
    {
      // RefreshData is passed as the completion callback, so the launch check is scheduled after
      // the view model's create step calls it.
      this.viewModel.CreateBase(new Action(this.RefreshData));
    }

    private void OnCreateBaseAtZoneClicked()
    {
      this.viewModel.CreateBaseAtZone(new Action(this.RefreshData));
    }

    private void OnCloseClicked()
    {
      // Closing does not detach this view here. It only schedules the launch check, the same as
      // after a create.
      this.RefreshData();
    }

    /// <summary>
    /// Public so the view model's create actions can invoke it as their callback.
    /// </summary>
    public void RefreshData()
    {
      AppContext.Services.Navigation.ScheduleLaunchCheck();
    }
  }
}
