using System;
using System.Globalization;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// Turns a flag into an opacity: true shows the view at full opacity, false dims it to 0.3,
    /// the same two levels the map page uses for its favourite icon.
    /// </summary>
    public class BoolToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? 1.0 : 0.3;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
