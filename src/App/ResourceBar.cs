/*
 * Builds a three-column strip that shows cube, qredit and coin amounts under a header. Row 0
 * stacks two thin divider lines and a header text in one cell that spans all columns. Row 1 holds
 * an icon and a caption for each currency, and row 2 holds large labels whose text is data-bound.
 * The grid's BindingContext is AppContext.GameState.Hud, and the bound labels inherit it, so their
 * text tracks that object's CubesText, QreditsText and CoinsText properties.
 */
namespace App {
  using Zennorio.Client.Enums;
  using Xamarin.Forms;
  public class ResourceBar : Grid {
    public ResourceBar() {
      StackLayout cubes, qredits, coins;
      ThemedLabel cubesLabel, qreditsLabel, coinsLabel;
      ColumnDefinitionCollection columns = new ColumnDefinitionCollection();
      // Star widths are relative, so three equal weights split the width into thirds whatever
      // their sum; at 300 units wide, each column gets 100.
      columns.Add(new ColumnDefinition { Width = new GridLength(0.33d, GridUnitType.Star) });
      columns.Add(new ColumnDefinition { Width = new GridLength(0.33d, GridUnitType.Star) });
      columns.Add(new ColumnDefinition { Width = new GridLength(0.33d, GridUnitType.Star) });
      ColumnDefinitions = columns;
      // All three rows size to their content, so the strip's height is the header row plus the two
      // currency rows.
      RowDefinitionCollection rows = new RowDefinitionCollection() {
        new RowDefinition {
          Height = GridLength.Auto
        }
      };
      rows.Add(new RowDefinition {
        Height = GridLength.Auto
      });
      rows.Add(new RowDefinition {
        Height = GridLength.Auto
      });
      RowDefinitions = rows;
      // Xamarin.Forms passes BindingContext down to child views, and the value labels in row 2
      // bind against it.
      BindingContext = AppContext.GameState.Hud;
      BoxView topLine = new BoxView {
        Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
        HeightRequest = 1,
        VerticalOptions = LayoutOptions.Start,
        Margin = new Thickness(0, 10, 0, 0)
      };
      // This Add overload takes left, right, top and bottom: columns 0 up to 3 and row 0 up to 1,
      // so the line spans the full width of the header row. Its top margin of 10 moves it down
      // from the row's top edge.
      Children.Add(topLine, 0, 3, 0, 1);
      BoxView bottomLine = new BoxView {
        Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
        HeightRequest = 1,
        VerticalOptions = LayoutOptions.End
      };
      // This line shares the top line's cell, and End alignment pins it to the bottom of the row,
      // so the two lines frame the header.
      Children.Add(bottomLine, 0, 3, 0, 1);
      ThemedLabel header = new ThemedLabel {
        Text = SettingsStore.Instance.Setting05Text2.ToUpper(),
        NamedFontSize = NamedSize.Medium,
        HorizontalTextAlignment = TextAlignment.Center,
        VerticalTextAlignment = TextAlignment.Center,
        Margin = new Thickness(0, 15, 0, 5)
      };
      // Row 0 is Auto, so its height comes from its tallest child; the header's margins of 15
      // above and 5 below leave room for the lines at the top and bottom of that row.
      Children.Add(header, 0, 3, 0, 1);
      cubes = new StackLayout {
        Orientation = StackOrientation.Horizontal,
        HorizontalOptions = LayoutOptions.Center
      };
      // Each icon is 15 wide and centred vertically beside its caption. The caption strings are
      // read from SettingsStore and upper-cased once, when the control is built.
      cubes.Children.Add(new CachedImageView(false) {
        ImageKind = ImageEnum.ICN_CUBE_SM,
        VerticalOptions = LayoutOptions.Center,
        WidthRequest = 15,
        MinimumHeightRequest = 15
      });
      cubes.Children.Add(new ThemedLabel {
        Text = SettingsStore.Instance.Text123.ToUpper(),
        ForegroundTheme = SkinColors.Primary1,
        VerticalTextAlignment = TextAlignment.Center
      });
      // The two-argument Add places a view by column, then row: cubes go to column 0 of row 1, and
      // qredits and coins follow in columns 1 and 2.
      Children.Add(cubes, 0, 1);
      qredits = new StackLayout {
        Orientation = StackOrientation.Horizontal,
        HorizontalOptions = LayoutOptions.Center
      };
      qredits.Children.Add(new CachedImageView(false) {
        ImageKind = ImageEnum.ICN_QREDIT_SM,
        VerticalOptions = LayoutOptions.Center,
        WidthRequest = 15,
        MinimumHeightRequest = 15
      });
      qredits.Children.Add(new ThemedLabel {
        Text = SettingsStore.Instance.Value22.ToUpper(),
        ForegroundTheme = SkinColors.Primary1,
        VerticalTextAlignment = TextAlignment.Center
      });
      Children.Add(qredits, 1, 1);
      coins = new StackLayout {
        Orientation = StackOrientation.Horizontal,
        HorizontalOptions = LayoutOptions.Center
      };
      coins.Children.Add(new CachedImageView(false) {
        ImageKind = ImageEnum.ICN_COIN_SM,
        VerticalOptions = LayoutOptions.Center,
        WidthRequest = 15,
        MinimumHeightRequest = 15
      });
      coins.Children.Add(new ThemedLabel {
        Text = SettingsStore.Instance.SettingText672.ToUpper(),
        ForegroundTheme = SkinColors.Primary1,
        VerticalTextAlignment = TextAlignment.Center
      });
      Children.Add(coins, 2, 1);
      cubesLabel = new ThemedLabel {
        HorizontalTextAlignment = TextAlignment.Center,
        NamedFontSize = NamedSize.Large
      };
      // Only the value labels are bound. The path names a property on the inherited BindingContext
      // and is resolved by that name at runtime.
      cubesLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(state => state.CubesText));
      Children.Add(cubesLabel, 0, 2);
      qreditsLabel = new ThemedLabel {
        HorizontalTextAlignment = TextAlignment.Center,
        NamedFontSize = NamedSize.Large
      };
      qreditsLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(state => state.QreditsText));
      Children.Add(qreditsLabel, 1, 2);
      coinsLabel = new ThemedLabel {
        HorizontalTextAlignment = TextAlignment.Center,
        NamedFontSize = NamedSize.Large
      };
      coinsLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(state => state.CoinsText));
      Children.Add(coinsLabel, 2, 2);
    }
  }
}
