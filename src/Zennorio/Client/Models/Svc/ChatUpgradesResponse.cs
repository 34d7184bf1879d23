/*
 * Lists chat upgrade items, each with an item id and type, name, value string, category and an
 * integer CoinCost.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class ChatUpgradesResponse : ResponseBase
    {
        public List<ChatUpgradeResponse> Upgrades { get; set; }
    }

    public class ChatUpgradeResponse
    {
        public int GameItemId { get; set; }
        public int ItemType { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Category { get; set; }
        public int CoinCost { get; set; }
    }
}
