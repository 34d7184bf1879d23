/*
 * Draws a square picture tile with a two-unit border, optional corner icons and an optional
 * caption laid over the picture. The constructor builds every child once in an AbsoluteLayout and
 * keeps references to the border views, the image, the two icons and the caption. Each public
 * property setter first changes the matching child and then stores the value in its bindable
 * property. Border colour switches between gold and disabled, and the image is reassigned only
 * when a different non-null source string arrives.
 */
namespace App {
  using System;
  using System.Collections.Generic;
  using FFImageLoading.Forms;
  using Zennorio.Client.Enums;
  using Xamarin.Forms;
  class StatusBadge : AbsoluteLayout {
    /// <summary>
    /// Holds the four border views so IsGold can recolour them together.
    /// </summary>
    List<BoxView> borders;
    CachedImage image;
    CachedImageView goldStar;
    CachedImageView atlantisIcon;
    ThemedLabel caption;
    public static readonly BindableProperty GoldProperty = BindableProperty.Create(StringTable.GetString(23806), typeof(bool), typeof(StatusBadge), false);
    public static readonly BindableProperty GoldStarVisibleProperty = BindableProperty.Create(StringTable.GetString(23850), typeof(bool), typeof(StatusBadge), false);
    public static readonly BindableProperty AtlantisVisibleProperty = BindableProperty.Create(StringTable.GetString(23835), typeof(bool), typeof(StatusBadge), false);
    public static readonly BindableProperty CaptionVisibleProperty = BindableProperty.Create(StringTable.GetString(23813), typeof(bool), typeof(StatusBadge), false);
    /// <summary>
    /// Holds the last non-null source given to the image; the ImageSource setter compares against
    /// it to skip reassigning an unchanged string.
    /// </summary>
    string currentSource;
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(StringTable.GetString(23857), typeof(string), typeof(StatusBadge), null);
    /// <summary>
    /// size is the outer edge length; the default of 80 gives an 80 by 80 tile.
    /// </summary>
    internal StatusBadge(int size = 80) {
      HeightRequest = size;
      WidthRequest = size;
      HorizontalOptions = LayoutOptions.Center;
      VerticalOptions = LayoutOptions.Center;
      Padding = new Thickness(0);
      // Subtracts 2 units for each side's border, so the default gives an inner size of 76, which
      // the image uses directly and the icons use divided by 5.
      size -= 4;
      BoxView top = new BoxView() {
        Color = SkinColorPalette.GetSkinColor(SkinColors.Disabled)
      },
      bottom = new BoxView() {
        Color = SkinColorPalette.GetSkinColor(SkinColors.Disabled)
      };
      BoxView left = new BoxView() {
        Color = SkinColorPalette.GetSkinColor(SkinColors.Disabled)
      },
      right = new BoxView() {
        Color = SkinColorPalette.GetSkinColor(SkinColors.Disabled)
      };
      borders = new List<BoxView>();
      borders.Add(top);
      borders.Add(bottom);
      borders.Add(left);
      borders.Add(right);
      // With position and width proportional, top spans the full width at y 0 with an absolute
      // height of 2, and bottom uses y 1, which AbsoluteLayout maps to the bottom edge. Left and
      // right mirror this with an absolute width of 2 and the full proportional height.
      Children.Add(top, new Rectangle(0, 0, 1, 2), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
      Children.Add(bottom, new Rectangle(0, 1, 1, 2), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
      Children.Add(left, new Rectangle(0, 0, 2, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
      Children.Add(right, new Rectangle(1, 0, 2, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
      // FFImageLoading caches the picture for one day and scales it down to the view size. It
      // retries a failed load up to 3 times, 250 ms apart, and shows the placeholder in the
      // meantime.
      image = new CachedImage {
        WidthRequest = size,
        HeightRequest = size,
        CacheDuration = TimeSpan.FromDays(1.0),
        DownsampleToViewSize = true,
        RetryCount = 3,
        RetryDelay = 250,
        LoadingPlaceholder = ImageFactory.ToImageSource(ImageEnum.PLACEHOLDER)
      };
      // The image is centred by the proportional position 0.5, 0.5 and sized in absolute units, so
      // it fits inside the 2-unit border.
      Children.Add(image, new Rectangle(0.5, 0.5, size, size), AbsoluteLayoutFlags.PositionProportional);
      atlantisIcon = new CachedImageView(false) {
        IsVisible = false,
        Source = ImageFactory.ToImageSource(ImageEnum.ICN_ATLANTISSCOPE),
        HorizontalOptions = LayoutOptions.Start,
        VerticalOptions = LayoutOptions.End
      };
      // size / 5 is integer division: 76 / 5 gives 15, so each icon is 15 by 15. This one sits in
      // the bottom-left corner and the gold star in the bottom-right.
      Children.Add(atlantisIcon, new Rectangle(0, 1, size / 5, size / 5), AbsoluteLayoutFlags.PositionProportional);
      goldStar = new CachedImageView(false) {
        IsVisible = false,
        Source = ImageFactory.ToImageSource(ImageEnum.ICN_GOLDSTAR),
        HorizontalOptions = LayoutOptions.End,
        VerticalOptions = LayoutOptions.End
      };
      Children.Add(goldStar, new Rectangle(1, 1, size / 5, size / 5), AbsoluteLayoutFlags.PositionProportional);
      caption = new ThemedLabel() {
        IsVisible = false,
        Text = StringTable.GetString(23804),
        FontAttributes = FontAttributes.Bold,
        ForegroundTheme = SkinColors.Primary1,
        Margin = new Thickness(3, 0),
        NamedFontSize = NamedSize.Large
      };
      // AbsoluteLayoutFlags.All makes the bounds fully proportional, so the caption covers the
      // whole badge. It is added last, so when shown it draws above the image.
      Children.Add(caption, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
    }
    public bool IsGold {
      get => (bool)GetValue(GoldProperty);
      set {
        // Recolours all four borders before storing the flag; false restores the disabled colour
        // the constructor used.
        if (value)
          foreach (BoxView v in borders)
            v.Color = SkinColorPalette.GetSkinColor(SkinColors.Gold);
        else
          foreach (BoxView v in borders)
            v.Color = SkinColorPalette.GetSkinColor(SkinColors.Disabled);
        SetValue(GoldProperty, value);
      }
    }
    public bool IsGoldStarVisible {
      get => (bool)GetValue(GoldStarVisibleProperty);
      set {
        // Each visibility property sets its child view first and then stores the value, so
        // GetValue reports what the view shows.
        goldStar.IsVisible = value;
        SetValue(GoldStarVisibleProperty, value);
      }
    }
    public bool IsAtlantisVisible {
      get => (bool)GetValue(AtlantisVisibleProperty);
      set {
        atlantisIcon.IsVisible = value;
        SetValue(AtlantisVisibleProperty, value);
      }
    }
    public bool IsCaptionVisible {
      get => (bool)GetValue(CaptionVisibleProperty);
      set {
        caption.IsVisible = value;
        SetValue(CaptionVisibleProperty, value);
      }
    }
    public string ImageSource {
      get => (string)GetValue(ImageSourceProperty);
      set {
        // A null value leaves the image on its previous picture while the stored property becomes
        // null. Setting the same string again leaves image.Source untouched. The string converts
        // implicitly to an ImageSource when assigned.
        if (value != null)
          if (currentSource != value) {
            currentSource = value;
            image.Source = value;
          }
        SetValue(ImageSourceProperty, value);
      }
    }
  }
}
