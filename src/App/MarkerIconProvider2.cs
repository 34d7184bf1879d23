/*
 * Turns an image enum value into a Google Maps BitmapDescriptor for a marker icon, building the
 * bitmap once per value and reusing it from BitmapCache on later calls. On a cache miss, the
 * bitmap comes from the bytes of a file whose path the base class gives, or else from a bundled
 * drawable chosen by the enum. Pin images are then scaled and any skin color is applied before the
 * result is cached. The descriptor is made from a fresh ARGB_8888 copy rather than from the cached
 * bitmap itself.
 */
using Android.Gms.Maps.Model;
using Android.Graphics;
using Zennorio.Client.Enums;
using Zennorio.Droid;

namespace App
{
    internal class MarkerIconProvider2 : PinImages2
    {
        /// <summary>
        /// Declared with new rather than override, so this version runs only when called through a
        /// MarkerIconProvider2-typed reference.
        /// </summary>
        public new BitmapDescriptor GetPinImagePath(ImageEnum imageEnum)
        {
            string htmlColor = null;
            string imagePath = null;

            byte[] imageArray = null;
            // The cache is checked first; a hit skips decoding, scaling and coloring, because the
            // cached bitmap was stored only after those steps.
            var bitmap = BitmapCache.GetBitmap(imageEnum);

            // The do/while(false) body runs once; the break on a cache hit jumps straight to
            // descriptor creation, skipping the build and the SetBitmap store.
            do
            {
                // If value is here, return it back to the native marker image generator.
                if (bitmap != null) break;
                // The base class's path lookup supplies this value, which is used later as the key
                // for the skin color lookup, so it is set on every build before that lookup.
                imagePath = PinImages2.GetPinImagePath(imageEnum);
                if (imageArray == null) imageArray = GetFileBytes(imagePath);
                // File bytes take priority over bundled drawables; only when the file read yields
                // null does the code fall back to the switch.
                if (imageArray != null)
                {
                    bitmap = BitmapFactory.DecodeByteArray(imageArray, 0, imageArray.Length);
                }
                else
                {
                    int resource;

                    // Maps each enum value to the drawable with the matching name; any value not
                    // listed falls to the default and gets the dot_u drawable rather than
                    // throwing.
                    switch (imageEnum)
                    {
                        case ImageEnum.DOT_F: resource = Resource.Drawable.dot_f; break;
                        case ImageEnum.DOT_F_CURRENT: resource = Resource.Drawable.dot_f_current; break;
                        case ImageEnum.DOT_F_HIGHLIGHT: resource = Resource.Drawable.dot_f_highlight; break;
                        case ImageEnum.DOT_L: resource = Resource.Drawable.dot_l; break;
                        case ImageEnum.DOT_L_CURRENT: resource = Resource.Drawable.dot_l_current; break;
                        case ImageEnum.DOT_L_HIGHLIGHT: resource = Resource.Drawable.dot_l_highlight; break;
                        case ImageEnum.DOT_S: resource = Resource.Drawable.dot_s; break;
                        case ImageEnum.DOT_S_CURRENT: resource = Resource.Drawable.dot_s_current; break;
                        case ImageEnum.DOT_S_HIGHLIGHT: resource = Resource.Drawable.dot_s_highlight; break;
                        case ImageEnum.DOT_U_CURRENT: resource = Resource.Drawable.dot_u_current; break;
                        case ImageEnum.DOT_U: resource = Resource.Drawable.dot_u; break;
                        case ImageEnum.DOT_U_HIGHLIGHT: resource = Resource.Drawable.dot_u_highlight; break;

                        case ImageEnum.PIN_F_LG: resource = Resource.Drawable.pin_f_lg; break;
                        case ImageEnum.PIN_F_LG_HIGHLIGHT: resource = Resource.Drawable.pin_f_lg_highlight; break;
                        case ImageEnum.PIN_F_MD: resource = Resource.Drawable.pin_f_md; break;
                        case ImageEnum.PIN_F_MD_HIGHLIGHT: resource = Resource.Drawable.pin_f_md_highlight; break;
                        case ImageEnum.PIN_F_SM: resource = Resource.Drawable.pin_f_sm; break;
                        case ImageEnum.PIN_F_SM_HIGHLIGHT: resource = Resource.Drawable.pin_f_sm_highlight; break;
                        case ImageEnum.PIN_F_TUNNEL: resource = Resource.Drawable.pin_f_tunnel; break;
                        case ImageEnum.PIN_F_TUNNEL_HIGHLIGHT: resource = Resource.Drawable.pin_f_tunnel_highlight; break;

                        case ImageEnum.PIN_L_LG: resource = Resource.Drawable.pin_l_lg; break;
                        case ImageEnum.PIN_L_LG_HIGHLIGHT: resource = Resource.Drawable.pin_l_lg_highlight; break;
                        case ImageEnum.PIN_L_MD: resource = Resource.Drawable.pin_l_md; break;
                        case ImageEnum.PIN_L_MD_HIGHLIGHT: resource = Resource.Drawable.pin_l_md_highlight; break;
                        case ImageEnum.PIN_L_SM: resource = Resource.Drawable.pin_l_sm; break;
                        case ImageEnum.PIN_L_SM_HIGHLIGHT: resource = Resource.Drawable.pin_l_sm_highlight; break;
                        case ImageEnum.PIN_L_TUNNEL: resource = Resource.Drawable.pin_l_tunnel; break;
                        case ImageEnum.PIN_L_TUNNEL_HIGHLIGHT: resource = Resource.Drawable.pin_l_tunnel_highlight; break;

                        case ImageEnum.PIN_S_LG: resource = Resource.Drawable.pin_s_lg; break;
                        case ImageEnum.PIN_S_LG_HIGHLIGHT: resource = Resource.Drawable.pin_s_lg_highlight; break;
                        case ImageEnum.PIN_S_MD: resource = Resource.Drawable.pin_s_md; break;
                        case ImageEnum.PIN_S_MD_HIGHLIGHT: resource = Resource.Drawable.pin_s_md_highlight; break;
                        case ImageEnum.PIN_S_SM: resource = Resource.Drawable.pin_s_sm; break;
                        case ImageEnum.PIN_S_SM_HIGHLIGHT: resource = Resource.Drawable.pin_s_sm_highlight; break;
                        case ImageEnum.PIN_S_TUNNEL: resource = Resource.Drawable.pin_s_tunnel; break;
                        case ImageEnum.PIN_S_TUNNEL_HIGHLIGHT: resource = Resource.Drawable.pin_s_tunnel_highlight; break;

                        case ImageEnum.PIN_U: resource = Resource.Drawable.pin_u; break;
                        case ImageEnum.PIN_U_HIGHLIGHT: resource = Resource.Drawable.pin_u_highlight; break;
                        default: resource = Resource.Drawable.dot_u; break;
                    }

                    // Decodes from the application context's resources, so this path needs no
                    // Activity.
                    bitmap = BitmapFactory.DecodeResource(global::Android.App.Application.Context.Resources, resource);
                }

                // Only values that IsPinImage accepts are scaled; other values keep their decoded
                // size.
                if (IsPinImage(imageEnum))
                {
                    bitmap = BitmapCache.ScaleBitmap(bitmap);
                }

                // The color comes from the skin service, keyed by image path plus a string-table
                // entry; a null or empty result leaves the decoded colors unchanged.
                htmlColor = AppContext.Services.Skins.GetImage(imagePath, StringTable.GetString(1169285));
                if (!string.IsNullOrEmpty(htmlColor))
                {
                    // If color provided, replace default with designated.
                    bitmap = BitmapCache.ConvertToColorSpace(bitmap, htmlColor);
                }

                // Stores the finished, scaled and colored bitmap, so the next call for the same
                // value hits the cache at the top.
                BitmapCache.SetBitmap(imageEnum, bitmap);
            } while (false);

            // The copy is a mutable ARGB_8888 bitmap made from the cached one; the descriptor is
            // built from it, and the finally block disposes only this copy once the descriptor is
            // returned, leaving the cached bitmap alive for reuse.
            var copyImage = bitmap.Copy(Android.Graphics.Bitmap.Config.Argb8888, true);
            try
            {
                return BitmapDescriptorFactory.FromBitmap(copyImage);
            }
            finally
            {
                copyImage?.Dispose();
            }
        }
    }
}
