/*
 * Builds image paths by prefixing ImageFileNames names with a folder that is set on only one
 * runtime platform; resource image names pass through without it.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal static class ImagePaths
    {
        #region Public Properties

        internal static string PlatformFolder
        {
            get
            {
                if (Device.RuntimePlatform == StringTable.GetString(18853))
                {
                    return StringTable.GetString(18873);
                }

                return string.Empty;
            }
        }

        #endregion

        #region Public Methods

        internal static string GetImagePath(ImageEnum imageKey)
        {
            var imageName = ImageFileNames.GetFileName(imageKey);

            if (!string.IsNullOrEmpty(imageName))
            {
                // Folder and file name are joined with no separator, so any separator must come
                // from the folder string.
                return PlatformFolder + imageName;
            }

            return string.Empty;
        }

        internal static string GetResourcePath(ResourceImageEnum imageKey)
        {
            return ImageFileNames.GetResourceFileName(imageKey);
        }

        #endregion
    }
}
