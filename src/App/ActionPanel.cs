/*
 * Builds a centered strip that shows a text from the settings store and a button whose click
 * resumes app navigation. The grid has one full-width column and six rows: equal half-star spacers
 * at the top and bottom keep the content vertically centered. Two 1-unit rows hold thin Primary1
 * lines that frame an auto-height label row and an auto-height button row.
 */
using Zennorio.Client.Enums;
using System;
using Xamarin.Forms;
namespace App
{
  internal class ActionPanel : Grid
  {
    internal ActionPanel()
    {
      this.VerticalOptions = LayoutOptions.Center;
      // A single star column makes every child span the full width of the panel.
      this.ColumnDefinitions = new ColumnDefinitionCollection()
      {
        new ColumnDefinition()
        {
          Width = new GridLength(1.0, GridUnitType.Star)
        }
      };
      this.RowDefinitions = new RowDefinitionCollection()
      {
        new RowDefinition()
        {
          Height = new GridLength(0.5, GridUnitType.Star)
        },
        new RowDefinition()
        {
          Height = new GridLength(1.0, GridUnitType.Absolute)
        },
        new RowDefinition()
        {
          Height = GridLength.Auto
        },
        new RowDefinition()
        {
          Height = GridLength.Auto
        },
        new RowDefinition()
        {
          Height = new GridLength(1.0, GridUnitType.Absolute)
        },
        new RowDefinition()
        {
          Height = new GridLength(0.5, GridUnitType.Star)
        }
      };
      // Rows 1 and 4 are the 1-unit rows, so these BoxViews draw lines above the label and below
      // the button.
      this.Children.Add(new BoxView()
      {
        Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
      }, 0, 1);
      this.Children.Add(new BoxView()
      {
        Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
      }, 0, 4);

      // The factory's start alignment is replaced on the next line so the text is centered
      // horizontally.
      Label label = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting15Text, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      label.HorizontalTextAlignment = TextAlignment.Center;
      this.Children.Add(label, 0, 2);

      ActionButton button = new ActionButton();
      button.HeightRequest = 30.0;
      button.HorizontalOptions = LayoutOptions.Center;
      button.Content = SettingsStore.Instance.Setting14Text.ToUpper();
      // The command gets no can-execute predicate and no error handler, so it is never disabled by
      // a condition here.
      button.ClickCommand = new RelayCommand(StringTable.GetString(6067), new Action(this.OnActionClicked), (Func<object, bool>) null, (Action<Exception>) null);
      this.Children.Add(button, 0, 3);
    }

    /// <summary>
    /// Runs when the action button is clicked, and hands control back to the shared navigation
    /// service.
    /// </summary>
    private void OnActionClicked()
    {
      AppContext.Services.Navigation.ResumeNavigation();
    }
  }
}
