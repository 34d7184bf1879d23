using System;
using System.Globalization;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    /// <summary>
    /// Turns a flag into an image: true gives the image passed to the constructor (the lock icon on
    /// a locked upgrade panel), false gives ImageEnum.None, so no icon is drawn.
    /// </summary>
    public class BoolToImageConverter : IValueConverter
    {
        private readonly ImageEnum trueImage;

        public BoolToImageConverter(ImageEnum trueImage)
        {
            this.trueImage = trueImage;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? this.trueImage : ImageEnum.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
