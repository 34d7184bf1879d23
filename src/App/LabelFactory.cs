/*
 * Builds labels whose colors are resolved from SkinColors through SkinColorPalette and whose font
 * family comes from StringTable. The named-size variants turn a NamedSize into a number with
 * ThemedLabel and then defer to CreateSizedLabel, so every ThemedLabel made here shares its
 * settings. CreateTappableLabel instead builds an AnimatedTapView that runs a given action.
 */
using System;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal static class LabelFactory
	{
		internal static ThemedLabel CreateSizedLabel(
			string text,
			double fontSize,
			SkinColors foregroundColor = SkinColors.Foreground1,
			SkinColors backgroundColor = SkinColors.Transparent,
			TextAlignment hztextalign = TextAlignment.Start,
			TextAlignment vertextalign = TextAlignment.Start)
		{
			// The defaults give Foreground1 text on a Transparent background, aligned to the start
			// both horizontally and vertically.
			return new ThemedLabel()
			{
				Text = text,
				FontSize = fontSize,
				TextColor = SkinColorPalette.GetSkinColor(foregroundColor),
				BackgroundColor = SkinColorPalette.GetSkinColor(backgroundColor),
				HorizontalTextAlignment = hztextalign,
				VerticalTextAlignment = vertextalign,
				FontFamily = StringTable.GetString(23107)
			};
		}

		internal static ThemedLabel CreateNamedLabel(
			string text,
			NamedSize size,
			SkinColors foregroundColor = SkinColors.Foreground1,
			SkinColors backgroundColor = SkinColors.Transparent,
			TextAlignment hzTextAlign = TextAlignment.Start,
			TextAlignment vertextalign = TextAlignment.Start)
		{
			return LabelFactory.CreateSizedLabel(text, ThemedLabel.ResolveFontSize(size), foregroundColor, backgroundColor, hzTextAlign, vertextalign);
		}

		internal static ThemedLabel CreateNamedLabelScaled(
			string text,
			NamedSize size,
			SkinColors foregroundColor = SkinColors.Foreground1,
			SkinColors backgroundColor = SkinColors.Transparent,
			TextAlignment hztextalign = TextAlignment.Start,
			TextAlignment vertextalign = TextAlignment.Start)
		{
			// Differs from CreateNamedLabel only in using ResolveBaseFontSize rather than
			// ResolveFontSize; GetNamedSize and GetNamedSizeScaled expose the same two lookups.
			return LabelFactory.CreateSizedLabel(text, ThemedLabel.ResolveBaseFontSize(size), foregroundColor, backgroundColor, hztextalign, vertextalign);
		}

		internal static double GetNamedSize(NamedSize size)
		{
			return ThemedLabel.ResolveFontSize(size);
		}

		internal static double GetNamedSizeScaled(NamedSize size)
		{
			return ThemedLabel.ResolveBaseFontSize(size);
		}

		internal static AnimatedTapView CreateTappableLabel(
			string text,
			NamedSize size,
			SkinColors foregroundColor,
			Action onTapped,
			bool isClickEnabled = true,
			bool wordWrap = false)
		{
			// Unlike CreateSizedLabel, no font family or background color is set here; wordWrap
			// false keeps the text on one line through NoWrap.
			return new AnimatedTapView()
			{
				Text = text,
				FontSize = ThemedLabel.ResolveFontSize(size),
				TextColor = SkinColorPalette.GetSkinColor(foregroundColor),
				ClickAction = onTapped,
				IsClickEnabled = isClickEnabled,
				LineBreakMode = wordWrap ? LineBreakMode.WordWrap : LineBreakMode.NoWrap
			};
		}
	}
}
