// Stand-in for Google Play services (Xamarin.GooglePlayServices.Basement/Base, .Tasks, .Maps):
// Android.Gms.Common(.Apis), Android.Gms.Tasks, Android.Gms.Extensions, Android.Gms.Maps(.Model).
// Play services are present on this device. The map draws nothing: GoogleMap keeps its camera,
// markers, tile overlays and style, and raises the events the app listens to (camera moves run on
// the main looper, as an animation would). Only the members the app calls, plus the few a host needs
// to play the user's part; those say so.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }

    /// <summary>Play services are installed and up to date here.</summary>
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Android.Content.Context context) => ConnectionResult.Success;

        public bool IsUserResolvableError(int errorCode) => false;
    }

    public class GooglePlayServicesNotAvailableException : Exception
    {
        public GooglePlayServicesNotAvailableException(int errorCode) : base("Google Play services are not available (" + errorCode + ").")
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}

namespace Android.Gms.Common.Apis
{
    /// <summary>A failed call to a Play services API, with its status code.</summary>
    public class ApiException : Exception
    {
        public ApiException(int statusCode, string message) : base(statusCode + ": " + message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}

namespace Android.Gms.Tasks
{
    /// <summary>The outcome of an asynchronous Play services call: a result, or the exception it failed with.</summary>
    public sealed class Task : Java.Lang.Object
    {
        internal Task(System.Threading.Tasks.Task<Java.Lang.Object> work)
        {
            Work = work;
        }

        internal System.Threading.Tasks.Task<Java.Lang.Object> Work { get; }

        internal static Task FromResult(Java.Lang.Object result) => new Task(System.Threading.Tasks.Task.FromResult(result));

        internal static Task FromException(Exception exception) => new Task(System.Threading.Tasks.Task.FromException<Java.Lang.Object>(exception));

        /// <summary>The result; throws the failure when the task failed, or when it has not finished.</summary>
        public Java.Lang.Object Result
        {
            get
            {
                if (!Work.IsCompleted)
                {
                    throw new InvalidOperationException("The task has not finished.");
                }
                return Work.GetAwaiter().GetResult();
            }
        }
    }

    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        /// <summary>Lets the app await a Play services task; the await gives its result or throws its failure.</summary>
        public static System.Runtime.CompilerServices.TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task) =>
            task.Work.GetAwaiter();
    }
}

namespace Android.Gms.Maps
{
    /// <summary>A change of the camera, applied to the map's camera position.</summary>
    public sealed class CameraUpdate : Java.Lang.Object
    {
        private readonly Func<Model.CameraPosition, Model.CameraPosition> apply;

        internal CameraUpdate(Func<Model.CameraPosition, Model.CameraPosition> apply)
        {
            this.apply = apply;
        }

        internal Model.CameraPosition ApplyTo(Model.CameraPosition camera) => apply(camera);
    }

    public static class CameraUpdateFactory
    {
        /// <summary>Centres the bounds and zooms in as far as they still fit, inside the padding (pixels).</summary>
        public static CameraUpdate NewLatLngBounds(Model.LatLngBounds bounds, int padding) =>
            new CameraUpdate(camera => Projection.Fit(bounds, padding));

        public static CameraUpdate NewLatLngZoom(Model.LatLng latLng, float zoom) =>
            new CameraUpdate(camera => new Model.CameraPosition(latLng, zoom));
    }

    /// <summary>
    /// The map. It keeps the camera, markers, tile overlays and style; camera changes run on the main
    /// looper and raise CameraMove, then CameraChange.
    /// </summary>
    public class GoogleMap : Java.Lang.Object
    {
        private readonly List<Model.Marker> markers = new List<Model.Marker>();
        private readonly List<Model.TileOverlayOptions> tileOverlays = new List<Model.TileOverlayOptions>();
        private Model.CameraPosition camera = new Model.CameraPosition(new Model.LatLng(0, 0), 2f);

        internal GoogleMap()
        {
        }

        public event EventHandler<CameraChangeEventArgs> CameraChange;

        public event EventHandler CameraMove;

        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public Model.CameraPosition CameraPosition => camera;

        public float MaxZoomLevel => 21f;

        public float MinZoomLevel => 2f;

        public bool MyLocationEnabled { get; set; }

        public Projection Projection => new Projection(camera);

        public UiSettings UiSettings { get; } = new UiSettings();

        /// <summary>Host: the markers on the map.</summary>
        public IReadOnlyList<Model.Marker> Markers
        {
            get
            {
                lock (markers)
                {
                    return markers.ToList();
                }
            }
        }

        /// <summary>Host: the tile overlays on the map.</summary>
        public IReadOnlyList<Model.TileOverlayOptions> TileOverlays => tileOverlays.ToList();

        /// <summary>Host: the style applied last (JSON), or null.</summary>
        public string MapStyle { get; private set; }

        public Model.Marker AddMarker(Model.MarkerOptions options)
        {
            var marker = new Model.Marker(this, options);
            lock (markers)
            {
                markers.Add(marker);
            }
            return marker;
        }

        internal void RemoveMarker(Model.Marker marker)
        {
            lock (markers)
            {
                markers.Remove(marker);
            }
        }

        public void AddTileOverlay(Model.TileOverlayOptions options) => tileOverlays.Add(options);

        /// <summary>Moves the camera on the main looper, as the end of an animation would.</summary>
        public void AnimateCamera(CameraUpdate update) =>
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => MoveCamera(update));

        /// <summary>Moves the camera at once (the host uses it for the user's panning and zooming).</summary>
        public void MoveCamera(CameraUpdate update)
        {
            var moved = update.ApplyTo(camera);
            camera = new Model.CameraPosition(moved.Target, Math.Clamp(moved.Zoom, MinZoomLevel, MaxZoomLevel));
            CameraMove?.Invoke(this, EventArgs.Empty);
            CameraChange?.Invoke(this, new CameraChangeEventArgs(camera));
        }

        /// <summary>Removes every marker and tile overlay.</summary>
        public void Clear()
        {
            lock (markers)
            {
                markers.Clear();
            }
            tileOverlays.Clear();
        }

        public bool SetMapStyle(Model.MapStyleOptions style)
        {
            MapStyle = style?.Json;
            return true;
        }

        /// <summary>Host: the user taps a marker on the map.</summary>
        public void PerformMarkerClick(Model.Marker marker) => MarkerClick?.Invoke(this, new MarkerClickEventArgs(true, marker));

        public class CameraChangeEventArgs : EventArgs
        {
            public CameraChangeEventArgs(Model.CameraPosition position)
            {
                Position = position;
            }

            public Model.CameraPosition Position { get; }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Model.Marker marker)
            {
                Handled = handled;
                Marker = marker;
            }

            public bool Handled { get; set; }

            public Model.Marker Marker { get; }
        }
    }

    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    /// <summary>The fragment that shows the map; it makes its map on the first request.</summary>
    public class MapFragment : Android.App.Fragment
    {
        /// <summary>Host: the fragment's map, once the app has asked for it.</summary>
        public GoogleMap Map { get; private set; }

        /// <summary>Hands the callback the map on the main looper, once the map is ready.</summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            Map ??= new GoogleMap();
            var map = Map;
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => callback.OnMapReady(map));
        }
    }

    /// <summary>
    /// Maps the camera to the screen: a Web Mercator world of 256 dp at zoom 0, seen through the
    /// device's screen (its display metrics, in dp).
    /// </summary>
    public class Projection : Java.Lang.Object
    {
        private readonly Model.CameraPosition camera;

        internal Projection(Model.CameraPosition camera)
        {
            this.camera = camera;
        }

        public VisibleRegion VisibleRegion
        {
            get
            {
                var (width, height) = Screen();
                var world = 256 * Math.Pow(2, camera.Zoom);
                var x = MercatorX(camera.Target.Longitude) * world;
                var y = MercatorY(camera.Target.Latitude) * world;
                var southwest = new Model.LatLng(Latitude((y + height / 2) / world), Longitude((x - width / 2) / world));
                var northeast = new Model.LatLng(Latitude((y - height / 2) / world), Longitude((x + width / 2) / world));
                return new VisibleRegion(new Model.LatLngBounds(southwest, northeast));
            }
        }

        internal static Model.CameraPosition Fit(Model.LatLngBounds bounds, int padding)
        {
            var (width, height) = Screen();
            var density = Android.Content.Res.Resources.System.DisplayMetrics.Density;
            var west = MercatorX(bounds.Southwest.Longitude);
            var east = MercatorX(bounds.Northeast.Longitude);
            var north = MercatorY(bounds.Northeast.Latitude);
            var south = MercatorY(bounds.Southwest.Latitude);
            var zoomX = Math.Log2(Math.Max(1, width - 2 * padding / density) / 256 / Math.Max(east - west, 1e-12));
            var zoomY = Math.Log2(Math.Max(1, height - 2 * padding / density) / 256 / Math.Max(south - north, 1e-12));
            var center = new Model.LatLng(Latitude((north + south) / 2), Longitude((west + east) / 2));
            return new Model.CameraPosition(center, (float)Math.Min(zoomX, zoomY));
        }

        private static (double Width, double Height) Screen()
        {
            var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
            return (metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
        }

        private static double MercatorX(double longitude) => (longitude + 180) / 360;

        private static double MercatorY(double latitude)
        {
            var sin = Math.Sin(Math.Clamp(latitude, -85.05112878, 85.05112878) * Math.PI / 180);
            return 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
        }

        private static double Longitude(double x) => x * 360 - 180;

        private static double Latitude(double y) => Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y))) * 180 / Math.PI;
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool CompassEnabled { get; set; } = true;
        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool RotateGesturesEnabled { get; set; } = true;
        public bool TiltGesturesEnabled { get; set; } = true;
        public bool ZoomControlsEnabled { get; set; }
    }

    public class VisibleRegion : Java.Lang.Object
    {
        internal VisibleRegion(Model.LatLngBounds latLngBounds)
        {
            LatLngBounds = latLngBounds;
        }

        public Model.LatLngBounds LatLngBounds { get; }
    }
}

namespace Android.Gms.Maps.Model
{
    /// <summary>A marker's image.</summary>
    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(Android.Graphics.Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        internal Android.Graphics.Bitmap Bitmap { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) =>
            new BitmapDescriptor(image.Copy(Android.Graphics.Bitmap.Config.Argb8888, false));
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }

        public float Zoom { get; }
    }

    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Clamp(latitude, -90, 90);
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            if (northeast.Latitude < southwest.Latitude)
            {
                throw new ArgumentException("The south-west corner lies north of the north-east one.", nameof(northeast));
            }
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Northeast { get; }

        public LatLng Southwest { get; }
    }

    /// <summary>A map style as JSON.</summary>
    public sealed class MapStyleOptions : Java.Lang.Object
    {
        public MapStyleOptions(string json)
        {
            Json = json;
        }

        internal string Json { get; }
    }

    /// <summary>A marker on a map.</summary>
    public sealed class Marker : Java.Lang.Object
    {
        private readonly Android.Gms.Maps.GoogleMap map;

        internal Marker(Android.Gms.Maps.GoogleMap map, MarkerOptions options)
        {
            this.map = map;
            Position = options.Position;
            Icon = options.Icon;
            Snippet = options.Snippet;
        }

        public BitmapDescriptor Icon { get; private set; }

        public LatLng Position { get; }

        public string Snippet { get; set; }

        public void Remove() => map.RemoveMarker(this);

        public void SetIcon(BitmapDescriptor icon) => Icon = icon;
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        internal BitmapDescriptor Icon { get; private set; }

        internal LatLng Position { get; private set; }

        internal string Snippet { get; private set; }

        /// <summary>Where the image sits on the position; nothing is drawn, so it is not kept.</summary>
        public MarkerOptions Anchor(float u, float v) => this;

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }

        public MarkerOptions SetPosition(LatLng latlng)
        {
            Position = latlng;
            return this;
        }

        public MarkerOptions SetSnippet(string snippet)
        {
            Snippet = snippet;
            return this;
        }
    }

    /// <summary>A layer of map tiles.</summary>
    public sealed class TileOverlayOptions : Java.Lang.Object
    {
    }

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
