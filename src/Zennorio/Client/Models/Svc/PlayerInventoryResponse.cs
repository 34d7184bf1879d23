/*
 * Holds a player's consumables as pairs of item id and quantity.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class PlayerInventoryResponse
    {
        public List<PlayerInventoryEntry> Entries { get; set; }

        /// <summary>
        /// Starts with an empty list, so a freshly built inventory can be enumerated without a null
        /// check.
        /// </summary>
        public PlayerInventoryResponse()
        {
            //Default constructor
            Entries = new List<PlayerInventoryEntry>();
        }
    }

    public class PlayerInventoryEntry
    {
        public int ConsumableItemId { get; set; }
        public int Quantity { get; set; }
    }

}
