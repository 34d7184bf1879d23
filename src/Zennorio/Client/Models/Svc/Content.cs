/*
 * Carries the game content payload: formations, consumables and scope upgrades, plus a refresh
 * timestamp kept as text. GameContentRefreshDateUTCDateTime parses that text on every read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zennorio.Client.Models.Svc
{
    public class Content : ResponseBase
    {
        public string GameContentRefreshDateUTC { get; set; }

        public List<Formation> FormationsContent { get; set; }
    
        public List<ConsumableItem> ConsumableItemsContent { get; set; } 
    
        public List<ScopeUpgradeItem> ScopeUpgradesContent { get; set; }
        
        public DateTime GameContentRefreshDateUTCDateTime => GetDate(GameContentRefreshDateUTC); 
    
        /// <summary>
        /// Parses with the invariant culture and converts to UTC. A null, empty or unparseable
        /// string gives DateTime.MinValue instead of throwing, so callers can test for that value.
        /// </summary>
        private DateTime GetDate(string dt)
        {
            if (!String.IsNullOrEmpty(dt))
            {
                if (DateTime.TryParse(dt,
                    CultureInfo.InvariantCulture.DateTimeFormat,
                    DateTimeStyles.AdjustToUniversal,
                    out var date))
                {
                    return date;
                }
            }

            return DateTime.MinValue;
        }
    }
}
