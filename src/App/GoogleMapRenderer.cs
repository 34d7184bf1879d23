/*
 * Connects a Google Maps map object to the shared pin controller base class. The constructor
 * subscribes to marker clicks and camera changes, sets up the map's UI controls, starts loading
 * the map style in the background, and restarts the zone timer. Each camera event recomputes the
 * view bounds, centre and zoom, then passes the centre on through PropertyNotifier. Zone and fort
 * pins are entry objects that hold a native Marker. The Refresh methods create that marker the
 * first time and afterwards only swap its icon. The Remove methods dispose of it and set it to
 * null, so the next refresh builds a new one. The zoom field records the level that ShowLayer and
 * HideLayer step from.
 */
using Android.Gms.Maps.Model;
using Android.Gms.Maps;
using Android.Util;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Zennorio.Client.Models;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace App;

internal class GoogleMapRenderer : MapPinControllerBase
{
    /// <summary>
    /// Set only in the constructor. Most methods dereference it with the null-forgiving operator;
    /// only CenterMap, GetCurrentLocation and GetCurrentZoom check it for null.
    /// </summary>
    private GoogleMap? _map;
    /// <summary>
    /// When set, ClearPins adds this overlay back after GoogleMap.Clear, because Clear removes tile
    /// overlays as well as markers.
    /// </summary>
    private TileOverlayOptions? _tileOverlayOptions;
    /// <summary>
    /// The zoom level tracked by this class, separate from the camera's. It is written by the
    /// camera callback, CenterMap, SetViewport, ShowLayer and HideLayer, and ShowLayer and
    /// HideLayer step from it.
    /// </summary>
    private float zoom;
    /// <summary>
    /// Supplies the icons for zone pins.
    /// </summary>
    private readonly MarkerIconProvider2 _defaultMarkerFactory = new();
    /// <summary>
    /// Supplies the icons for fort pins.
    /// </summary>
    private readonly MarkerIconProvider _blueMarkerFactory = new();

    /// <summary>
    /// The event handlers are attached before init moves any setting, so camera changes that follow
    /// startup already update ViewBounds and MapCenter.
    /// </summary>
    internal GoogleMapRenderer(GoogleMap map)
    {
        _map = map;
        _map.MarkerClick += onMarkerClick;
        _map.CameraChange += map_CameraChange;
        _map.CameraMove += map_CameraMove;
        init();
        RestartZoneTimer();
    }

    private void init()
    {
        // Turns off the compass, the my-location button, rotation and tilt, and keeps the zoom
        // buttons, so the user can only pan and zoom.
        _map!.UiSettings.CompassEnabled = false;
        _map!.UiSettings.MyLocationButtonEnabled = false;
        _map!.UiSettings.ZoomControlsEnabled = true;
        _map!.UiSettings.RotateGesturesEnabled = false;
        _map!.UiSettings.TiltGesturesEnabled = false;
        ResetViewport();
        // Sets the starting step value for ShowLayer and HideLayer.
        zoom = _map.CameraPosition.Zoom;
    }

    /// <summary>
    /// Starts the style load on the thread pool and returns at once without awaiting it; the task
    /// catches its own exceptions.
    /// </summary>
    public override void ResetViewport() => Task.Run(enableBasicMapComponentsTask);

    private void onMarkerClick(object? sender, GoogleMap.MarkerClickEventArgs e)
    {
        // The snippet holds the label that RefreshZonePin or RefreshFortPin set, which is how a
        // click is traced back to its pin.
        string? markerSnippet = e.Marker.Snippet;

        bool handled = ProcessMapTarget(markerSnippet);

        // If the base class does not recognise the label, the marker is taken off the map; its
        // entry object still holds the reference.
        if (!handled)
        {
            e.Marker.Remove();
        }
    }

    private void map_CameraMove(object sender, System.EventArgs e) => updateVisibleRegion();
    private void map_CameraChange(object sender, GoogleMap.CameraChangeEventArgs e) => updateVisibleRegion();

    /// <summary>
    /// Packs the visible bounds into TrackedLocation fields as they are named. Heading holds the
    /// northeast longitude, Latitude the northeast latitude, Altitude the southwest latitude and
    /// Longitude the southwest longitude. For example, southwest (10, 20) and northeast (11, 21)
    /// give Latitude 11, Heading 21, Altitude 10 and Longitude 20.
    /// </summary>
    private void updateVisibleRegion()
    {
        var region = _map!.Projection.VisibleRegion.LatLngBounds;
        var camera = _map.CameraPosition;
        ViewBounds = new TrackedLocation()
        {
            Heading = region.Northeast.Longitude,
            Latitude = region.Northeast.Latitude,
            Altitude = region.Southwest.Latitude,
            Longitude = region.Southwest.Longitude
        };
        MapCenter = new LatLong() { Latitude = camera.Target.Latitude, Longitude = camera.Target.Longitude };
        MapZoom = camera.Zoom;

        // The lambda captures this event's camera, so the centre and zoom handed on, and the zoom
        // field it updates, match the position read above.
        AppContext.Services.PropertyNotifier.Notify(new Action(() =>
        {
            SetCenterCoordinates(camera.Target.Latitude, camera.Target.Longitude, camera.Zoom);
            zoom = camera.Zoom;
        }), StringTable.GetString(1176725));
    }

    /// <summary>
    /// The location passed in is not used; the call only switches on the map's my-location layer
    /// through PropertyNotifier, and any failure is discarded.
    /// </summary>
    protected override void OnManualCenterChanged(LatLong latLong)
    {
        try
        {
            AppContext.Services.PropertyNotifier.Notify(new Action(enableMyLocation), StringTable.GetString(1176739));
        }
        catch
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }
    }

    public override void SetViewport(double southLatitude, double westLongitude, double northLatitude, double eastLongitude)
    {
        AppContext.Services.Logger.BreakUnlessTracking();

        // Returns without moving the camera when the box is empty or inverted. For example, south
        // 10 with north 10 returns, and so does west 170 with east -170, a box that crosses the
        // 180th meridian.
        if (!(northLatitude > southLatitude) || !(eastLongitude > westLongitude))
        {
            return;
        }

        LatLng first = new LatLng(southLatitude, westLongitude);
        LatLng second = new LatLng(northLatitude, eastLongitude);
        LatLngBounds latLngBounds = new LatLngBounds(first, second);
        // Fits the box on screen with 100 pixels of padding on each side.
        CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngBounds(latLngBounds, 100);
        _map!.AnimateCamera(cameraUpdate);
        // AnimateCamera runs asynchronously, so this reads the camera zoom as it stands when the
        // call returns.
        zoom = _map.CameraPosition.Zoom;
    }

    public override void CenterMap(LatLong? latLong, double zoomLevel)
    {
        AppContext.Services.Logger.BreakUnlessTracking();

        // A null location, or no map, leaves the camera and the zoom field as they were.
        if (_map == null || latLong == null)
        {
            return;
        }

        _map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(latLong.Latitude, latLong.Longitude), (float)zoomLevel));
        zoom = (float)zoomLevel;
    }

    public override LatLong? GetCurrentLocation()
    {
        AppContext.Services.Logger.BreakUnlessTracking();

        if (_map != null)
        {
            return new LatLong() { Latitude = _map.CameraPosition.Target.Latitude, Longitude = _map.CameraPosition.Target.Longitude };
        }

        return null;
    }

    public override double GetCurrentZoom()
    {
        AppContext.Services.Logger.BreakUnlessTracking();
        // Returns 0 when there is no map.
        return _map?.CameraPosition.Zoom ?? 0;
    }

    /// <summary>
    /// Left empty: markers on this map change only through the Refresh and Remove methods below.
    /// </summary>
    public override void RedrawPins() { }

    public override void ShowLayer()
    {
        AppContext.Services.Logger.BreakUnlessTracking();
        // Zooms in by one level only while the result stays strictly below MaxZoomLevel. With a
        // maximum of 21, a zoom of 19 becomes 20, but at 20 nothing happens, because 21 < 21 is
        // false.
        if (zoom + 1 < _map!.MaxZoomLevel)
        {
            zoom++;
            _map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(_map.CameraPosition.Target, zoom));
        }
    }

    public override void HideLayer()
    {
        AppContext.Services.Logger.BreakUnlessTracking();
        // The mirror of ShowLayer. With a minimum of 2, a zoom of 3 does not step down, because 2
        // > 2 is false.
        if (zoom - 1 > _map!.MinZoomLevel)
        {
            zoom--;
            _map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(_map.CameraPosition.Target, zoom));
        }
    }

    protected override void ScheduleBatch(int waitTime)
    {
        AppContext.Services.Logger.BreakIfTracking();
        // Blocks the calling thread for waitTime milliseconds.
        Thread.Sleep(waitTime);
    }

    /// <summary>
    /// The new entry has no native marker yet; RefreshZonePin creates one the first time it is
    /// called.
    /// </summary>
    protected override ZoneMarkerBase CreateZonePin(Zone zone) => new ZoneMarkerEntry { Zone = zone };

    protected override void RemoveZonePin(ZoneMarkerBase marker)
    {
        AppContext.Services.Logger.BreakUnlessTracking();

        var zoneMarker = marker as ZoneMarkerEntry;

        // Any other ZoneMarkerBase subtype is ignored; outside a debugger, nothing is reported.
        if (zoneMarker == null)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
            return;
        }

        try
        {
            if (zoneMarker.Marker != null)
            {
                zoneMarker.Marker.Remove();
                TraceWriter.WriteTrace(ProgramTraceType.Pins, $"{marker.ZoneLabel} marker removed.");
            }
        }
        catch (Exception ex)
        {
            TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Error removing maker: " + ex.Message);
        }
        finally
        {
            // Runs even when Remove threw, so the entry always ends with a null Marker and the
            // next refresh adds a new one.
            zoneMarker.Marker?.Dispose();
            zoneMarker.Marker = null;
        }
    }

    protected override void RefreshZonePin(ZoneMarkerBase marker)
    {
        AppContext.Services.Logger.BreakUnlessTracking();

        var zoneMarker = marker as ZoneMarkerEntry;

        if (zoneMarker == null)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
            return;
        }

        try
        {
            if (zoneMarker.Marker == null)
            {
                // A missing marker is built from the zone's coordinates. It is centred on that
                // point by the 0.5, 0.5 anchor and carries ZoneLabel as the snippet that
                // onMarkerClick reads back.
                BitmapDescriptor bitmapDescriptor = _defaultMarkerFactory.GetPinImagePath(zoneMarker.ZoneImage);

                MarkerOptions b = new MarkerOptions();
                b.SetIcon(bitmapDescriptor);

                b.SetPosition(new LatLng((double)zoneMarker.Zone.Latitude, (double)zoneMarker.Zone.Longitude));
                b.Anchor(0.5f, 0.5f);
                b.SetSnippet(zoneMarker.ZoneLabel);

                Marker newMarker = _map!.AddMarker(b);

                zoneMarker.Marker = newMarker;
                Log.Info("FORTS", "Done...................");
            }
            else
            {
                // An existing marker only gets its icon replaced; its position and snippet keep
                // their first values until the pin is removed and refreshed.
                TraceWriter.WriteTrace(ProgramTraceType.Pins, "Creating Pin Marker :" + zoneMarker.Zone.ZoneFullName);
                Marker marker1 = zoneMarker.Marker;
                var bitmap = _defaultMarkerFactory.GetPinImagePath(zoneMarker.ZoneImage);
                marker1.SetIcon(bitmap);
            }
        }
        catch (Exception e)
        {
            // Failures are logged to the Android log and the trace, then discarded, so one bad pin
            // does not stop the caller.
            Log.Error("FORTS", "Error with map wrapper: " + e.Message);
            TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Error with map wrapper: " + e.Message);
        }
    }

    protected override FortMarkerBase CreateFortPin(Fort fort) => new FortMarkerEntry { Fort = fort };

    protected override void RemoveFortPin(FortMarkerBase marker)
    {
        AppContext.Services.Logger.BreakUnlessTracking();

        var fortMarker = marker as FortMarkerEntry;

        if (fortMarker == null)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
            return;
        }

        try
        {
            // Unlike RemoveZonePin, this writes no trace line when the removal succeeds.
            fortMarker.Marker?.Remove();
        }
        catch (Exception ex)
        {
            TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Error removing fort: " + ex.Message);
        }
        finally
        {
            fortMarker.Marker?.Dispose();
            fortMarker.Marker = null;
        }
    }

    protected override void RefreshFortPin(FortMarkerBase marker)
    {
        AppContext.Services.Logger.BreakUnlessTracking();

        var fortMarker = marker as FortMarkerEntry;

        if (fortMarker == null)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
            return;
        }

        // Follows the zone pin path: a marker is created from the fort's coordinates and Label on
        // the first call, and later calls only change the icon.
        try
        {
            if (fortMarker.Marker == null)
            {
                MarkerOptions bitmapDescriptor = new();
                bitmapDescriptor.SetIcon(_blueMarkerFactory.GetMarkerIcon(fortMarker.Image));
                bitmapDescriptor.SetPosition(new LatLng((double)fortMarker.Fort.Latitude, (double)fortMarker.Fort.Longitude));
                bitmapDescriptor.Anchor(0.5f, 0.5f);
                bitmapDescriptor.SetSnippet(fortMarker.Label);
                fortMarker.Marker = _map!.AddMarker(bitmapDescriptor);
            }
            else
            {
                fortMarker.Marker.SetIcon(_blueMarkerFactory.GetMarkerIcon(fortMarker.Image));
            }
        }
        catch (Exception e)
        {
            TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Error with map wrapper: " + e.Message);
        }
    }

    protected override void ClearPins()
    {
        try
        {
            // Clear removes every marker and overlay from the map; entries that still hold a
            // Marker are not set to null here.
            _map!.Clear();
            if (_tileOverlayOptions != null) _map.AddTileOverlay(_tileOverlayOptions);
        }
        catch (Exception ex)
        {
            TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Error while cleaning Map : " + ex.Message);
        }
    }

    private async Task enableBasicMapComponentsTask()
    {
        try
        {
            var associatedStyle = await AppContext.Services.Skins.GetMapStyleUrlAsync();
            string style = associatedStyle;
            // A null or empty style URL falls back to the string table style, unless the profile
            // disables custom maps. In that case "[]", an empty JSON list of style rules, gives
            // the default map look.
            if (string.IsNullOrEmpty(style))
            {
                var noR = AppContext.Services.Profile.Settings.DisableCustomMap;
                style = noR == false ? StringTable.GetString(1176942) : "[]";
            }
            // The style is applied through PropertyNotifier, not directly from this background
            // task.
            AppContext.Services.PropertyNotifier.Notify(new Action(() =>
            {
                _map!.SetMapStyle(new MapStyleOptions(style));
            }), StringTable.GetString(1163749));
        }
        catch
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }
    }

    private void enableMyLocation()
    {
        _map!.MyLocationEnabled = true;
    }
}
