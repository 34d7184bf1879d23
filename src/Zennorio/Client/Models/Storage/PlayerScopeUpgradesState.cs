/*
 * Stored upgrade state of three integer bonuses, an expiry string and upgrade entries, plus a
 * check of whether an upgrade family is owned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zennorio.Client.Models.Svc;

namespace Zennorio.Client.Models.Storage
{
    public class PlayerScopeUpgradesState : StorageModelBase
    {
        public Int32 MissileRangeBonusMiles { get; set; }
        public Int32 UpgradePercentage { get; set; }
        public Int32 BonusScopeRegenDayPct { get; set; }
        public string BotRegenUpgradeExpiresUtc { get; set; }
        public List<PlayerScopeUpgradeEntry> Entries { get; set; }

        public bool UpgradeOwned(int upgradeFamilyid)
        {
            PlayerScopeUpgradeEntry thisEntry = null;
            if (this.Entries != null)
            {
                // Only the first entry with a matching family id counts; the family is owned when
                // that entry's UpgradeId is above 0, so an id of 0, no match or a null list gives
                // false.
                thisEntry = this.Entries.Where(u => u.UpgradeFamilyId == upgradeFamilyid).FirstOrDefault();
            }

            if (thisEntry != null)
            {
                return thisEntry.UpgradeId > 0;
            }

            return false;
        }
    }
}
