/*
 * Persists the player's inventory entries as a list, which stays null until something assigns it.
 */
using System.Collections.Generic;

using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
namespace Zennorio.Client.Models.Storage
{
    public class InventoryState : StorageModelBase
    {
        public List<PlayerInventoryEntry> PlayerInventoryItems { get; set; }
    }
}
