/*
 * Resolves a skin color slot to a Xamarin.Forms Color. GetSkinColor first asks the app's skin
 * service for a hex string. When that string is empty or fails to parse, it falls back to a
 * built-in hex per slot from StringTable, or to a fixed color. Either way, the result passes
 * through ApplySkinAlpha, which lowers the alpha for a few slots.
 */
using ZennorioSkinColors = Zennorio.Client.Enums.SkinColors;

using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace App
{
	internal static class SkinColorPalette
	{
		/// <summary>
		/// Only alpha changes, while R, G and B pass through unchanged. Slots whose integer value
		/// is 19 or less can only get alpha of about 0.86 (Secondary4 and value 19). Mask (about
		/// 0.29) and Highlight (about 0.0024) are checked only for values above 19. Every other
		/// slot keeps the color's own alpha.
		/// </summary>
		private static Color ApplySkinAlpha(ZennorioSkinColors skinColor, Color color)
		{
			if ((int)skinColor <= 19)
			{
				if (skinColor == ZennorioSkinColors.Secondary4 || (int)skinColor == 19)
				{
					return Color.FromRgba(color.R, color.G, color.B, 0.8627450980392157);
				}
				return color;
			}
			if (skinColor == ZennorioSkinColors.Mask)
			{
				return Color.FromRgba(color.R, color.G, color.B, 0.29411764705882354);
			}
			if (skinColor == ZennorioSkinColors.Highlight)
			{
				// The alpha stays just above zero, so the color is nearly invisible without being
				// Color.Transparent.
				return Color.FromRgba(color.R, color.G, color.B, 0.002352941176470588);
			}
			return color;
		}

		internal static Color GetSkinColor(ZennorioSkinColors skinColor)
		{
			string hex = AppContext.Services.Skins.GetSkinColor(skinColor);
			// A null or empty hex skips parsing and goes straight to the built-in defaults.
			if (!string.IsNullOrEmpty(hex))
			{
				try
				{
					return ApplySkinAlpha(skinColor, Color.FromHex(hex));
				}
				catch (Exception)
				{
					// A hex that Color.FromHex rejects is swallowed here, after breaking into an
					// attached debugger, and control falls through to the defaults below.
					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}
				}
			}
			// In the default table, several slots share a StringTable entry. Background2 shares
			// with Foreground3, Background3 and Mask share with Background1, BotBar with Primary1,
			// and EnergyBar with Secondary1, so editing one entry changes all of them.
			Color val;
			switch (skinColor)
			{
				case ZennorioSkinColors.Primary1:
					val = Color.FromHex(StringTable.GetString(17757));
					break;
				case ZennorioSkinColors.Primary2:
					val = Color.FromHex(StringTable.GetString(17749));
					break;
				case ZennorioSkinColors.Primary3:
					val = Color.FromHex(StringTable.GetString(17773));
					break;
				case ZennorioSkinColors.Primary4:
					val = Color.FromHex(StringTable.GetString(17765));
					break;
				case ZennorioSkinColors.Secondary1:
					val = Color.FromHex(StringTable.GetString(17789));
					break;
				case ZennorioSkinColors.Secondary2:
					val = Color.FromHex(StringTable.GetString(17781));
					break;
				case ZennorioSkinColors.Secondary3:
					val = Color.FromHex(StringTable.GetString(17805));
					break;
				case ZennorioSkinColors.Secondary4:
					val = Color.FromHex(StringTable.GetString(17797));
					break;
				case ZennorioSkinColors.Foreground1:
					val = Color.FromHex(StringTable.GetString(17733));
					break;
				case ZennorioSkinColors.Foreground2:
					val = Color.FromHex(StringTable.GetString(17821));
					break;
				case ZennorioSkinColors.Foreground3:
					val = Color.FromHex(StringTable.GetString(17813));
					break;
				case ZennorioSkinColors.Background1:
					val = Color.FromHex(StringTable.GetString(17837));
					break;
				case ZennorioSkinColors.Background2:
					val = Color.FromHex(StringTable.GetString(17813));
					break;
				case ZennorioSkinColors.Background3:
					val = Color.FromHex(StringTable.GetString(17837));
					break;
				case ZennorioSkinColors.Alert1:
					val = Color.FromHex(StringTable.GetString(17829));
					break;
				case ZennorioSkinColors.Alert2:
					val = Color.FromHex(StringTable.GetString(17853));
					break;
				case ZennorioSkinColors.Success:
					val = Color.FromHex(StringTable.GetString(17845));
					break;
				case ZennorioSkinColors.Unknown:
				case ZennorioSkinColors.Transparent:
					val = Color.Transparent;
					break;
				case ZennorioSkinColors.Swarm1:
					val = Color.FromHex(StringTable.GetString(17869));
					break;
				case ZennorioSkinColors.Legion1:
					val = Color.FromHex(StringTable.GetString(17861));
					break;
				case ZennorioSkinColors.Faceless1:
					val = Color.FromHex(StringTable.GetString(17885));
					break;
				case ZennorioSkinColors.Swarm2:
					val = Color.FromHex(StringTable.GetString(17877));
					break;
				case ZennorioSkinColors.Legion2:
					val = Color.FromHex(StringTable.GetString(17901));
					break;
				case ZennorioSkinColors.Faceless2:
					val = Color.FromHex(StringTable.GetString(17893));
					break;
				case ZennorioSkinColors.Mask:
					val = Color.FromHex(StringTable.GetString(17837));
					break;
				// Tapper is a fixed black at alpha 0.01 rather than a StringTable entry.
				case ZennorioSkinColors.Tapper:
					val = Color.FromRgba(0.0, 0.0, 0.0, 0.01);
					break;
				case ZennorioSkinColors.BotBar:
					val = Color.FromHex(StringTable.GetString(17757));
					break;
				case ZennorioSkinColors.EnergyBar:
					val = Color.FromHex(StringTable.GetString(17789));
					break;
				case ZennorioSkinColors.Gold:
					val = Color.FromHex(StringTable.GetString(17917));
					break;
				case ZennorioSkinColors.Disabled:
					val = Color.FromHex(StringTable.GetString(17909));
					break;
				case ZennorioSkinColors.DisabledBackground:
					val = Color.FromHex(StringTable.GetString(23053));
					break;
				case ZennorioSkinColors.Highlight:
					val = Color.FromHex(StringTable.GetString(17733));
					break;
				// Unlisted slots fall back to the same entry as Foreground1 and Highlight.
				default:
					val = Color.FromHex(StringTable.GetString(17733));
					break;
			}
			// The defaults also pass through ApplySkinAlpha, so Mask and Highlight get their
			// reduced alpha on either path.
			return ApplySkinAlpha(skinColor, val);
		}
	}
}
