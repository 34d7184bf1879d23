// Stand-in for Mono.Android's Android.Locations (the location service). The device's position is the
// one its host sets (LocationManager.SetPosition, e.g. the device's `gps LAT LON` command): every
// provider reports it, and listeners hear of each new position on the main thread. Only the members
// the app calls, plus the one the host needs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Locations
{
    public enum Accuracy
    {
        Fine = 1,
        Coarse = 2,
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public enum GpsEvent
    {
        Started = 1,
        Stopped = 2,
        FirstFix = 3,
        SatelliteStatus = 4,
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    /// <summary>A position fix; Time is wall-clock milliseconds since 1970 (UTC), Accuracy in metres.</summary>
    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public float Accuracy { get; set; }

        public bool HasAccuracy => Accuracy > 0;

        public bool IsFromMockProvider => false;

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Provider { get; }

        public long Time { get; set; }
    }

    /// <summary>
    /// The location service. Every provider is on and reports the position the host set last;
    /// registered listeners hear of each new one (posted to the main looper).
    /// </summary>
    public interface LocationManager
    {
        const string GpsProvider = "gps";
        const string NetworkProvider = "network";

        private static readonly List<ILocationListener> listeners = new List<ILocationListener>();
        private static Location last;

        /// <summary>Host: moves the device; the fix is a GPS fix of the given accuracy, taken now.</summary>
        static void SetPosition(double latitude, double longitude, float accuracy = 5f)
        {
            var location = new Location(GpsProvider)
            {
                Latitude = latitude,
                Longitude = longitude,
                Accuracy = accuracy,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
            ILocationListener[] registered;
            lock (listeners)
            {
                last = location;
                registered = listeners.ToArray();
            }
            var handler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
            foreach (var listener in registered)
            {
                handler.Post(() => listener.OnLocationChanged(location));
            }
        }

        Location GetLastKnownLocation(string provider)
        {
            lock (listeners)
            {
                return last;
            }
        }

        bool IsProviderEnabled(string provider) => true;

        void RemoveUpdates(ILocationListener listener)
        {
            lock (listeners)
            {
                listeners.Remove(listener);
            }
        }

        /// <summary>Registers the listener; every new position reaches it (no minimum time or distance here).</summary>
        void RequestLocationUpdates(long minTime, float minDistance, Criteria criteria, ILocationListener listener, Android.OS.Looper looper)
        {
            lock (listeners)
            {
                if (!listeners.Contains(listener))
                {
                    listeners.Add(listener);
                }
            }
        }
    }
}
