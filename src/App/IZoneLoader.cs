/*
 * A factory creates zone loaders; LoadZones takes a list of zones, hands a Zone to ZoneCallback,
 * and uses 200 items per page unless told otherwise.
 */
using System.Collections.Generic;
using Zennorio.Client.Models.Svc;

namespace App
{
    public delegate void ZoneCallback(Zone zone);

    public interface IZoneLoaderFactory
    {
        IZoneLoader Create();
    }

    public interface IZoneLoader
    {
        void LoadZones(List<Zone> zonePerimeterList, ZoneCallback callback, int itemsPerPage = 200);
    }
}
