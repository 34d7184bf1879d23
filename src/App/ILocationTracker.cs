using System;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// The device location tracker: the last accepted fix, its freshness, and listening controls.
    /// </summary>
    public interface ILocationTracker
    {
        bool AcceptOlderFixOnce { get; set; }
        double Latitude { get; }
        double Longitude { get; }
        double AccuracyMeters { get; }
        DateTime LastFixUtc { get; }
        DateTime EndedAt { get; }
        bool AreLocationProvidersOff { get; }
        bool HasFreshFix { get; }
        string Provider { get; }
        bool IsComplete { get; }
        void Start();
        /// <summary>
        /// force is passed through to stop.
        /// </summary>
        void Stop(bool force);
        void Pause();
        bool IsLoading { get; }
        void Resume();
        Task PlayAsync();
        int MaxFixAgeMinutes { get; }
        int Count { get; }
        bool IsEnabled { get; set; }
        /// <summary>
        /// True when the location permission is granted.
        /// </summary>
        bool HasLocationPermissions();
        /// <summary>
        /// Asks for the location permissions when they are missing; true when already granted.
        /// </summary>
        bool RequestLocationPermissions();
    }
}
