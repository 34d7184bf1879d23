/*
 * Pairs a Xamarin.Forms view with one of three image descriptions (a resource name, an ImageEnum
 * value or a CachedImageView); each constructor sets just its own source and the content, and the
 * others keep their defaults.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class ImageView
    {
        internal ImageView(string pToken, View pControl)
        {
            this.ResourceName = pToken;
            this.Content = pControl;
        }

        internal ImageView(ImageEnum pVehicle, View pControl)
        {
            this.ImageKind = pVehicle;
            this.IsBound = true;
            this.Content = pControl;
        }
        internal ImageView(CachedImageView pImage, View pControl)
        {
            this.Source = pImage;
            this.IsBound = true;
            this.Content = pControl;
        }

        public string ResourceName
        {
            get;
            private set;
        }
        public Zennorio.Client.Enums.ImageEnum ImageKind
        {
            get;
            private set;
        }
        public CachedImageView Source
        {
            get;
            private set;
        }
        /// <summary>
        /// IsBound stays false only for the resource-name constructor, so callers can tell that
        /// form apart from the other two.
        /// </summary>
        public bool IsBound
        {
            get;
            private set;
        }
        public View Content
        {
            get;
            private set;
        }
    }
}
