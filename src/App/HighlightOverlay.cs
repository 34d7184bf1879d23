/*
 * Draws a framed box made of child views in an AbsoluteLayout: four edge strips one unit thick, an
 * inset inner box, two five-unit highlight strips along the top and right, and a centred icon.
 * Each bindable property has a wrapper whose setter stores the value and applies it to the child
 * views directly. Each also has a static changed callback that applies the same value when it
 * arrives through binding or SetValue. Setting the outline colour also picks the highlight strip
 * colour from the skin palette, so it replaces whatever HighlightColor set before.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	public class HighlightOverlay : AbsoluteLayout
	{
		/// <summary>
		/// The changed callback repaints the four edge strips whenever the stored colour changes.
		/// </summary>
		public static readonly BindableProperty FillColorProperty = BindableProperty.Create(StringTable.GetString(23725), typeof(Color), typeof(HighlightOverlay), Color.Transparent, BindingMode.OneWay, null, LinkFillColorChanged);

		public static readonly BindableProperty OutlineColorProperty = BindableProperty.Create(StringTable.GetString(23732), typeof(Color), typeof(HighlightOverlay), Color.Transparent, BindingMode.OneWay, null, LinkOutlineColorChanged);

		public static readonly BindableProperty HighlightColorProperty = BindableProperty.Create(StringTable.GetString(23732), typeof(Color), typeof(HighlightOverlay), Color.Transparent, BindingMode.OneWay, null, LinkHighlightColorChanged);

		public static readonly BindableProperty ShadeOpacityProperty = BindableProperty.Create(StringTable.GetString(23737), typeof(double), typeof(HighlightOverlay), 1.0, BindingMode.OneWay, null, LinkShadeOpacityChanged);

		public static readonly BindableProperty HighlightVisibleProperty = BindableProperty.Create(StringTable.GetString(23760), typeof(bool), typeof(HighlightOverlay), false, BindingMode.OneWay, null, LinkHighlightVisibleChanged);

		public static readonly BindableProperty IconProperty = BindableProperty.Create(StringTable.GetString(23745), typeof(ImageEnum), typeof(HighlightOverlay), ImageEnum.None, BindingMode.OneWay, null, LinkIconChanged);

		/// <summary>
		/// The four edge boxes form the frame; their sizes come only from the rectangles given in
		/// the constructor.
		/// </summary>
		private readonly BoxView boxViewTop = new BoxView();

		private readonly BoxView boxViewLeft = new BoxView();

		private readonly BoxView boxViewBottom = new BoxView();

		private readonly BoxView boxViewRight = new BoxView();

		/// <summary>
		/// Fills the whole layout inset by 2 on every side, leaving a one-unit gap inside the
		/// one-unit frame.
		/// </summary>
		private readonly BoxView boxViewInner = new BoxView
		{
			Margin = new Thickness(2)
		};

		/// <summary>
		/// Starts hidden; the constructor's HighlightVisible = true is what shows it.
		/// </summary>
		private readonly BoxView boxViewHighlightTop = new BoxView
		{
			Margin = new Thickness(2, 2, 2, 0),
			Color = SkinColorPalette.GetSkinColor(SkinColors.Highlight),
			IsVisible = false
		};

		/// <summary>
		/// Keeps this fixed half-transparent white until SetHighlightColor or SetOutlineColor
		/// replaces it.
		/// </summary>
		private readonly BoxView boxViewHighlightRight = new BoxView
		{
			Margin = new Thickness(0, 2, 2, 2),
			Color = Color.FromRgba(255, 255, 255, 0.6),
			IsVisible = false
		};

		private readonly CachedImageView iconView = new CachedImageView(false)
		{
			Margin = 4,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};

		public HighlightOverlay()
		{
			// Proportional position (0,0) with proportional width 1 and absolute height 1 gives a
			// full-width strip one unit high along the top.
			Children.Add(boxViewTop, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			Children.Add(boxViewLeft, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
			// Proportional position (1,1) aligns the strip's bottom-right corner with the
			// layout's, so it runs along the bottom edge.
			Children.Add(boxViewBottom, new Rectangle(1.0, 1.0, 1.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			Children.Add(boxViewRight, new Rectangle(1.0, 1.0, 1.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
			Children.Add(boxViewInner, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
			// Absolute height 5 gives a five-unit band whose margins keep it off the frame at the
			// top and sides.
			Children.Add(boxViewHighlightTop, new Rectangle(0.0, 0.0, 1.0, 5.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			// Proportional x of 1 puts this five-unit-wide band against the right edge.
			Children.Add(boxViewHighlightRight, new Rectangle(1.0, 0.0, 5.0, 1.0), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
			// Centred at its natural size, since both size values are AutoSize.
			Children.Add(iconView, new Rectangle(0.5, 0.5, AutoSize, AutoSize), AbsoluteLayoutFlags.PositionProportional);
			// The property default is false, so this is a real change and both highlight strips
			// become visible.
			HighlightVisible = true;
		}

		public Color FillColor
		{
			get
			{
				return (Color)GetValue(FillColorProperty);
			}
			set
			{
				SetValue(FillColorProperty, value);
				// Applied here as well so the strips update even when SetValue sees an unchanged
				// value and skips the callback.
				ApplyFillColor(value);
			}
		}

		/// <summary>
		/// Only the four edge strips take this colour; the inner box is coloured by the outline
		/// colour.
		/// </summary>
		private void ApplyFillColor(Color color)
		{
			boxViewTop.Color = color;
			boxViewLeft.Color = color;
			boxViewBottom.Color = color;
			boxViewRight.Color = color;
		}

		/// <summary>
		/// A new value that is not a Color is ignored and the strips keep their colour.
		/// </summary>
		private static void LinkFillColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			HighlightOverlay overlay = (HighlightOverlay)bindable;
			if (newValue is Color)
			{
				overlay.ApplyFillColor((Color)newValue);
			}
		}

		public Color OutlineColor
		{
			get
			{
				return (Color)GetValue(OutlineColorProperty);
			}
			set
			{
				SetValue(OutlineColorProperty, value);
				SetOutlineColor(value);
			}
		}

		/// <summary>
		/// Paints the inner box, then picks the highlight colour: Primary1 gives Highlight,
		/// Secondary2 gives Secondary1, and anything else gives Transparent. The HighlightColor
		/// property value stays as it was.
		/// </summary>
		public void SetOutlineColor(Color color)
		{
			boxViewInner.Color = color;
			if (color == SkinColorPalette.GetSkinColor(SkinColors.Primary1))
			{
				SetHighlightColor(SkinColorPalette.GetSkinColor(SkinColors.Highlight));
			}
			else if (color == SkinColorPalette.GetSkinColor(SkinColors.Secondary2))
			{
				SetHighlightColor(SkinColorPalette.GetSkinColor(SkinColors.Secondary1));
			}
			else
			{
				SetHighlightColor(SkinColorPalette.GetSkinColor(SkinColors.Transparent));
			}
		}

		private static void LinkOutlineColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			HighlightOverlay overlay = (HighlightOverlay)bindable;
			if (newValue is Color)
			{
				overlay.SetOutlineColor((Color)newValue);
			}
		}

		public Color HighlightColor
		{
			get
			{
				return (Color)GetValue(HighlightColorProperty);
			}
			set
			{
				SetValue(HighlightColorProperty, value);
				SetHighlightColor(value);
			}
		}

		/// <summary>
		/// Colours only the two highlight strips; the inner box and frame are untouched.
		/// </summary>
		public void SetHighlightColor(Color color)
		{
			boxViewHighlightTop.Color = color;
			boxViewHighlightRight.Color = color;
		}

		private static void LinkHighlightColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			HighlightOverlay overlay = (HighlightOverlay)bindable;
			if (newValue is Color)
			{
				overlay.SetHighlightColor((Color)newValue);
			}
		}

		public double ShadeOpacity
		{
			get
			{
				return (double)GetValue(ShadeOpacityProperty);
			}
			set
			{
				SetValue(ShadeOpacityProperty, value);
				SetShadeOpacity(value);
			}
		}

		/// <summary>
		/// For example, 0.5 makes the inner box and both highlight strips half transparent, while
		/// the frame strips and icon keep their own opacity.
		/// </summary>
		public void SetShadeOpacity(double value)
		{
			boxViewInner.Opacity = value;
			boxViewHighlightTop.Opacity = value;
			boxViewHighlightRight.Opacity = value;
		}

		private static void LinkShadeOpacityChanged(BindableObject bindable, object oldValue, object newValue)
		{
			HighlightOverlay overlay = (HighlightOverlay)bindable;
			if (newValue is double)
			{
				overlay.SetShadeOpacity((double)newValue);
			}
		}

		public bool HighlightVisible
		{
			get
			{
				return (bool)GetValue(HighlightVisibleProperty);
			}
			set
			{
				SetValue(HighlightVisibleProperty, value);
				SetHighlightVisible(value);
			}
		}

		/// <summary>
		/// Only toggles the two strips; their colour and opacity are kept for when they are shown
		/// again.
		/// </summary>
		public void SetHighlightVisible(bool isVisible)
		{
			boxViewHighlightTop.IsVisible = isVisible;
			boxViewHighlightRight.IsVisible = isVisible;
		}

		private static void LinkHighlightVisibleChanged(BindableObject bindable, object oldValue, object newValue)
		{
			HighlightOverlay overlay = (HighlightOverlay)bindable;
			if (newValue is bool)
			{
				overlay.SetHighlightVisible((bool)newValue);
			}
		}

		public ImageEnum Icon
		{
			get
			{
				return (ImageEnum)GetValue(IconProperty);
			}
			set
			{
				SetValue(IconProperty, value);
				SetIcon(value);
			}
		}

		/// <summary>
		/// ImageEnum.None hides the icon view; any other value sets the image and shows it.
		/// </summary>
		public void SetIcon(ImageEnum image)
		{
			iconView.ImageKind = image;
			iconView.IsVisible = image != ImageEnum.None;
		}

		private static void LinkIconChanged(BindableObject bindable, object oldValue, object newValue)
		{
			HighlightOverlay overlay = (HighlightOverlay)bindable;
			// A value that is not an ImageEnum leaves the icon as it was.
			if (newValue is ImageEnum)
			{
				overlay.SetIcon((ImageEnum)newValue);
			}
		}
	}
}
