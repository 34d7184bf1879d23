/*
 * Supplies Google Maps tile URLs for a tile overlay, with the tile width and height passed to the
 * base provider. GetTileUrl joins table strings with the zoom, x and y values, in that order, to
 * form each tile's URL.
 */
namespace App
{
    public class MapTileUrlProvider : Android.Gms.Maps.Model.UrlTileProvider
    {
        private const string AppId = "YOUR_APP_ID";
        private const string AppCode = "YOUR_APP_CODE";
        private string secondary;
        private string primary;
        public MapTileUrlProvider(string primary, string secondary, int width, int height) : base(width, height)
        {
            this.secondary = secondary;
            this.primary = primary;
        }
        public override Java.Net.URL GetTileUrl(int x, int y, int zoom)
        {
            return new Java.Net.URL(StringTable.GetString(1177585) + zoom.ToString() + StringTable.GetString(1176622) + x.ToString() + StringTable.GetString(1176622) + y.ToString() + StringTable.GetString(1176608));
        }
    }
}
