/*
 * Builds map marker icons for ImageEnum values. A bitmap comes from the bytes GetImage returns or,
 * when those are null, from a bundled drawable; it is then scaled, recolored when a skin image
 * exists, and stored in BitmapCache under its enum value. Later calls for the same value reuse
 * that cached bitmap, and each call hands the maps API a fresh mutable ARGB_8888 copy.
 */
using Android.App;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Zennorio.Client.Enums;

namespace App;

internal partial class MarkerIconProvider : IMarkerIconProvider
{
    /// <summary>
    ///     Gets the bitmap descriptor for a marker. To avoid reloading an icon a cache is used to store a previous resized
    ///     bitmap.
    ///     The cache is shared between markers.
    /// </summary>
    /// <param name="imageEnum"></param>
    /// <returns></returns>
    public BitmapDescriptor GetMarkerIcon(ImageEnum imageEnum)
    {
        var bitmap = BitmapCache.GetBitmap(imageEnum);
        // Only a cache miss runs the decode, scale and recolor steps; a hit goes straight to the
        // copy below.
        if (bitmap == null)
        {
            var imageAsByte = GetImage(imageEnum);
            if (imageAsByte != null)
            {
                bitmap = BitmapFactory.DecodeByteArray(imageAsByte, 0, imageAsByte.Length);
            }
            else
            {
                // Any value not listed falls through to the same resource id as BASE_U.
                var resourceId = imageEnum switch
                {
                    ImageEnum.BASE_F => 2131165284,
                    ImageEnum.BASE_L => 2131165294,
                    ImageEnum.BASE_S => 2131165304,
                    ImageEnum.BASE_U => 2131165314,
                    ImageEnum.BASE_F_HIGHLIGHT => 2131165293,
                    ImageEnum.BASE_L_HIGHLIGHT => 2131165303,
                    ImageEnum.BASE_S_HIGHLIGHT => 2131165313,
                    ImageEnum.BASE_U_HIGHLIGHT => 2131165315,
                    ImageEnum.HQ_U => 2131165435,
                    ImageEnum.HQ_F => 2131165429,
                    ImageEnum.HQ_S => 2131165433,
                    ImageEnum.HQ_L => 2131165431,
                    ImageEnum.HQ_F_HIGHLIGHT => 2131165430,
                    ImageEnum.HQ_L_HIGHLIGHT => 2131165432,
                    ImageEnum.HQ_S_HIGHLIGHT => 2131165434,
                    ImageEnum.HQ_U_HIGHLIGHT => 2131165436,
                    _ => 2131165314
                };
                bitmap = BitmapFactory.DecodeResource(Application.Context.Resources, resourceId);
            }

            // Scaling happens before SetBitmap, so cached entries are already sized and cache hits
            // skip this work.
            bitmap = BitmapCache.ScaleBitmap(bitmap);
            var imagePath = AppContext.Services.Skins.GetImage(CachedImageView.GetImageFileName(imageEnum), StringTable.GetString(1169143));
            // Recoloring happens only when the skin manager returns a non-empty path for this
            // image's file name.
            if (!string.IsNullOrEmpty(imagePath))
            {
                bitmap = BitmapCache.ConvertToColorSpace(bitmap, imagePath);
            }

            BitmapCache.SetBitmap(imageEnum, bitmap);
        }

        // The copy is disposed when the method returns, after FromBitmap has used it, so the
        // cached bitmap itself is never passed out.
        using var result = bitmap!.Copy(Bitmap.Config.Argb8888, true);
        return BitmapDescriptorFactory.FromBitmap(result);
    }
}
