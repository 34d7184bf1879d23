/*
 * Stores a list of ZoneState snapshots, null until assigned.
 */
using System.Collections.Generic;

using Zennorio.Client.Models.Svc;
namespace Zennorio.Client.Models.Storage
{
    public class ZoneHistoryState : StorageModelBase
    {
        public List<ZoneState> Zones { get; set; }
    }
}
