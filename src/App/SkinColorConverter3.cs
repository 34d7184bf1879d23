using System;
using System.Globalization;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    /// <summary>
    /// Turns a skin colour name (SkinColors) into the colour of the current skin through
    /// SkinColorPalette, for colour properties bound to a view model's SkinColors value.
    /// </summary>
    public class SkinColorConverter3 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is SkinColors skinColor ? SkinColorPalette.GetSkinColor(skinColor) : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
