/*
 * Draws a one-unit frame of four BoxViews around whatever area it is given, while touches pass
 * through to the views beneath. BoxColor sets the frame color. Assigning Faction picks that color
 * from the skin palette and clears the background.
 */
using Zennorio.Client.Enums;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;

namespace App
{
  public class ColorOverlayLayout : Xamarin.Forms.AbsoluteLayout
  {
    public static readonly BindableProperty BoxColorProperty = BindableProperty.Create(StringTable.GetString(23296), typeof (Color), typeof (ColorOverlayLayout), new Color(), BindingMode.OneWay, null, null, null, null, null);
    public static readonly BindableProperty FactionProperty = BindableProperty.Create(StringTable.GetString(23324), typeof (FactionEnum), typeof (ColorOverlayLayout), FactionEnum.Undetermined, BindingMode.OneWay, null, null, null, null, null);
    /// <summary>
    /// Edge boxes in left, right, top, bottom order, recolored together by the BoxColor setter.
    /// </summary>
    private List<BoxView> borders;

    public Xamarin.Forms.Color BoxColor
    {
      get
      {
        return (Color) this.GetValue(ColorOverlayLayout.BoxColorProperty);
      }
      set
      {
        // Recolors the frame before storing the value; the null check skips that step if the list
        // has not been created yet.
        if (this.borders != null)
        {
          foreach (BoxView box in this.borders)
            box.Color = value;
        }
        this.SetValue(ColorOverlayLayout.BoxColorProperty, value);
      }
    }

    public Zennorio.Client.Enums.FactionEnum Faction
    {
      get
      {
        return (FactionEnum) this.GetValue(ColorOverlayLayout.FactionProperty);
      }
      set
      {
        // Every branch clears the background. Swarm, Legion and Faceless get their own palette
        // colors, and any other value, including the default Undetermined, gets Primary1.
        if (value == FactionEnum.Swarm)
        {
          this.BackgroundColor = Color.Transparent;
          this.BoxColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
        }
        else if (value == FactionEnum.Legion)
        {
          this.BackgroundColor = Color.Transparent;
          this.BoxColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
        }
        else if (value == FactionEnum.Faceless)
        {
          this.BoxColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
          this.BackgroundColor = Color.Transparent;
        }
        else
        {
          this.BackgroundColor = Color.Transparent;
          this.BoxColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
        }
        this.SetValue(ColorOverlayLayout.FactionProperty, value);
      }
    }

    public ColorOverlayLayout()
    {
      BoxView topBorder = new BoxView();
      // Width 1.0 is proportional (full width) while height 1.0 stays absolute, giving a one-unit
      // strip along the top; the left strip swaps the two.
      this.Children.Add((View) topBorder, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.WidthProportional);
      BoxView leftBorder = new BoxView();
      this.Children.Add((View) leftBorder, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.HeightProportional);
      BoxView rightBorder = new BoxView();
      // Under XProportional an X of 1.0 puts the strip flush with the right edge; the bottom strip
      // does the same with Y.
      this.Children.Add((View) rightBorder, new Rectangle(1.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.HeightProportional);
      BoxView bottomBorder = new BoxView();
      this.Children.Add((View) bottomBorder, new Rectangle(0.0, 1.0, 1.0, 1.0), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
      this.InputTransparent = true;
      this.borders = new List<BoxView>();
      this.borders.Add(leftBorder);
      this.borders.Add(rightBorder);
      this.borders.Add(topBorder);
      this.borders.Add(bottomBorder);
    }
  }
}
