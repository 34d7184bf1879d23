// Stand-in for Google Play services (Xamarin.GooglePlayServices.Maps, Base, Tasks): the map draws
// nothing here. Only the members the app calls.
namespace Android.Gms.Maps.Model
{
    /// <summary>Gives the map the address of each tile image.</summary>
    public abstract class UrlTileProvider : Java.Lang.Object
    {
        protected UrlTileProvider(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public abstract Java.Net.URL GetTileUrl(int x, int y, int zoom);
    }
}
