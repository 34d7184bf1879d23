using System;
using System.Collections.Generic;
using Android.Graphics;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Storage;

namespace App;

/// <summary>
/// Marker bitmaps, already scaled and recoloured, kept per image for the whole process and shared
/// by every marker. Nothing is ever removed, so a changed pin width or colour applies only to
/// images not cached yet.
/// </summary>
internal static class BitmapCache
{
    private static readonly Dictionary<ImageEnum, Bitmap> bitmaps = new Dictionary<ImageEnum, Bitmap>();

    /// <summary>
    /// The cached bitmap of the image, or null when none has been stored.
    /// </summary>
    public static Bitmap GetBitmap(ImageEnum imageEnum)
    {
        return bitmaps.TryGetValue(imageEnum, out var bitmap) ? bitmap : null;
    }

    public static void SetBitmap(ImageEnum imageEnum, Bitmap bitmap)
    {
        bitmaps[imageEnum] = bitmap;
    }

    /// <summary>
    /// Scales the bitmap to the pin width the player chose in the settings: the screen's shorter
    /// side divided by MapPinWidth (6 to 12, so a larger value gives a smaller pin), keeping the
    /// aspect ratio. A width outside that range counts as the middle value, as the settings page
    /// treats it.
    /// </summary>
    public static Bitmap ScaleBitmap(Bitmap bitmap)
    {
        int pinWidth = AppContext.Services.Profile.Settings.MapPinWidth;
        if (pinWidth < AppSettings.MAP_PIN_WIDTH_MIN || pinWidth > AppSettings.MAP_PIN_WIDTH_MAX)
        {
            pinWidth = AppSettings.MAP_PIN_WIDTH_AVG;
        }

        var metrics = global::Android.App.Application.Context.Resources.DisplayMetrics;
        int width = Math.Min(metrics.WidthPixels, metrics.HeightPixels) / pinWidth;
        int height = (int)Math.Round((double)width * bitmap.Height / bitmap.Width);

        return Bitmap.CreateScaledBitmap(bitmap, width, height, true);
    }

    /// <summary>
    /// Draws the bitmap through the colour matrix of the given HTML colour, the same matrix
    /// CachedImageView tints its images with.
    /// </summary>
    public static Bitmap ConvertToColorSpace(Bitmap bitmap, string htmlColor)
    {
        // The RGBAW matrix has a row per input channel and the offsets in its last row; Android's
        // ColorMatrix has a row per output channel with the offset in its last column.
        float[][] rgbawMatrix = CachedImageView.HexToColorMatrix(htmlColor);
        var values = new float[20];
        for (int output = 0; output < 4; output++)
        {
            for (int input = 0; input < 5; input++)
            {
                values[output * 5 + input] = rgbawMatrix[input][output];
            }
        }

        var result = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
        using (var canvas = new Canvas(result))
        using (var paint = new Paint())
        {
            paint.SetColorFilter(new ColorMatrixColorFilter(new ColorMatrix(values)));
            canvas.DrawBitmap(bitmap, 0, 0, paint);
        }

        return result;
    }
}
