/*
 * Hosts a map layout for a SpacerView and hands the resulting Google map to the app's services. On
 * first attach, it inflates a layout as the native control and asks the activity's map fragment
 * for its map asynchronously. OnMapReady then wraps the map in a GoogleMapRenderer and stores it
 * as AppContext.Services.MapPins.
 */
using Android.Gms.Maps;
using System.Diagnostics;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(App.SpacerView), typeof(App.MapRenderer))]

namespace App
{
    public class MapRenderer : ViewRenderer<SpacerView, Android.Widget.LinearLayout>, IOnMapReadyCallback
    {
        private Android.Widget.LinearLayout layout;
        private Android.Gms.Maps.GoogleMap googleMap;
        public MapRenderer(Android.Content.Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<SpacerView> e)
        {
            base.OnElementChanged(e);
            // Setup runs only when an element is first attached, not when one is replaced or
            // removed.
            if (e.OldElement != null || base.Element == null)
            {
                return;
            }
            Android.Views.LayoutInflater inflater = (Android.Views.LayoutInflater)base.Context.GetSystemService(StringTable.GetString(1177407));
            this.layout = (Android.Widget.LinearLayout)inflater.Inflate(2131427382, null);
            Android.App.Activity activity = base.Context as Android.App.Activity;
            // The map is requested only if the activity holds this fragment; either way, the
            // layout is still set as the native control.
            Android.Gms.Maps.MapFragment mapFragment = (Android.Gms.Maps.MapFragment)activity.FragmentManager.FindFragmentById(2131230974);
            if (mapFragment != null)
            {
                mapFragment.GetMapAsync(this);
            }
            base.SetNativeControl(this.layout);
        }

        public void OnMapReady(Android.Gms.Maps.GoogleMap map)
        {
            // An existing MapPins means a map was already delivered; under a debugger, execution
            // stops here before the earlier one is replaced.
            if (AppContext.Services.MapPins != null && Debugger.IsAttached)
            {
                Debugger.Break();
            }
            this.googleMap = map;
            GoogleMapRenderer mapController = new GoogleMapRenderer(this.googleMap);
            AppContext.Services.MapPins = mapController;
        }
    }
}
