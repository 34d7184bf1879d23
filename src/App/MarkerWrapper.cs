/*
 * Links the shared fort and zone pin records to the Android Maps Marker drawn for each one. The
 * Marker stays null until the pin is first refreshed, and returns to null when the pin is removed.
 */
using Android.Gms.Maps.Model;

namespace App;

internal class FortMarkerEntry : FortMarkerBase
{
    private Marker? _platformSpecificMarker;

    public FortMarkerEntry() { }

    public Marker? Marker
    {
        get { return _platformSpecificMarker; }
        set { _platformSpecificMarker = value; }
    }
}

internal class ZoneMarkerEntry : ZoneMarkerBase
{
    private Marker? _platformSpecificMarker;

    public ZoneMarkerEntry() { }

    public Marker? Marker
    {
        get { return _platformSpecificMarker; }
        set { _platformSpecificMarker = value; }
    }
}
