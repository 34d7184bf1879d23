using System;
using System.Globalization;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// Turns a flag into a size: true gives the value passed to the constructor (a row height or
    /// font size), false gives 0, so a row bound to a false flag collapses instead of leaving a gap.
    /// </summary>
    public class BoolToDoubleConverter : IValueConverter
    {
        private readonly double trueValue;

        public BoolToDoubleConverter(double trueValue)
        {
            this.trueValue = trueValue;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? this.trueValue : 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
