#region

using System.Collections.Generic;
using System.Linq;
using System.Threading;

#endregion

namespace App;

/// <summary>
///     Implementation of IZoneLoader for the Android platform
/// </summary>
internal class ZoneNotifier : IZoneLoader
{
    /// <summary>
    /// Delivers every zone to the callback, on a thread-pool thread when a positive delay is given
    /// and otherwise synchronously on the caller's thread.
    /// </summary>
    public void LoadZones(List<Zennorio.Client.Models.Svc.Zone> zonesList, ZoneCallback callback,
        int delayInMilliseconds = 200)
    {
        if (delayInMilliseconds > 0)
        {
            // The list is copied with ToList before queuing so later changes by the caller to
            // zonesList do not disturb the worker's enumeration.
            var zonesCopy = zonesList.ToList();
            ThreadPool.QueueUserWorkItem(_ => ZonesListProcessor(zonesCopy, callback, delayInMilliseconds));
        }
        else
        {
            // With a delay of zero or less all callbacks run before LoadZones returns.
            foreach (var zone in zonesList)
            {
                callback(zone);
            }
        }
    }

    /// <summary>
    ///     This method will be executed as a worker method on the thread pool. It invokes
    ///     <paramref name="callback" /> for each zone after waiting <paramref name="delayInMilliseconds" />,
    ///     so zone list items are visualized in a delayed manner.
    /// </summary>
    /// <param name="zonesList"></param>
    /// <param name="callback"></param>
    /// <param name="delayInMilliseconds"></param>
    private void ZonesListProcessor(List<Zennorio.Client.Models.Svc.Zone> zonesList, ZoneCallback callback,
        int delayInMilliseconds)
    {
        foreach (var zone in zonesList)
        {
            // The wait comes before each callback, so with 200 ms and 5 zones the first zone
            // appears after 200 ms and the last after about 1000 ms.
            Thread.Sleep(delayInMilliseconds);
            callback(zone);
        }
    }
}
