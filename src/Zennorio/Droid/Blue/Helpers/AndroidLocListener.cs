/*
 * Adapts Android's location listener interface to a delegate: each location update goes straight
 * to the callback given at construction, and provider and status changes are ignored. It extends
 * Java.Lang.Object so that Android can call it as a Java object.
 */
using System;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;

namespace Zennorio.Droid.Blue.Helpers;

internal class AndroidLocListener(Action<Location> locDelegate) : Java.Lang.Object, ILocationListener
{
    private Action<Location> _locDelegate = locDelegate;

    public void OnLocationChanged(Location location) =>  _locDelegate(location);
    public void OnProviderDisabled(string provider) { }
    public void OnProviderEnabled(string provider) { }
    public void OnStatusChanged(string? provider, [GeneratedEnum] Availability status, Bundle extras) { }
}
