using System;
using System.Globalization;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// Inverts a flag: bound to IsVisible, a view shows while the source property is false, the
    /// opposite of a plain binding on the same property. A value that is not a flag (JoinGamePage
    /// binds a label's text through it) passes through unchanged.
    /// </summary>
    public class BindingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag ? !flag : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag ? !flag : value;
        }
    }
}
