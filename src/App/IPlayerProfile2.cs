/*
 * Contract for the player's profile. LoadAsync and SaveAsync are the asynchronous entry points,
 * Reset and ApplyChanges are synchronous, and IsReady is read-only. Its members cover content,
 * settings, session, consumables, exchange rate, zones and formations, inventory queries by item
 * id, scope upgrades, page visits, tips and walkthrough completion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Storage;
using Zennorio.Client.Models.Svc;

namespace App
{
    /// <summary>
    /// Player profile contract holding content, settings, session, inventory, formations, zones,
    /// walkthroughs and muted players.
    /// </summary>
    public interface IPlayerProfile2
    {
        Task LoadAsync();
        Task SaveAsync();
        void Reset();
        Content CurrentContent { get; set; }
        bool IsReady { get; }
        AppSettings Settings { get; }
        bool IsSessionActive { get; }
        SessionState Session { get; }
        void ApplyChanges();
        List<ConsumableItem> Consumables { get; }
        CubesToCreditsExchangeRate ExchangeRate { get; set; }
        Zone CurrentZone { get; set; }
        /// <summary>
        /// Formations can be replaced directly as a List, or supplied through SetFormations as an
        /// ObservableCollection.
        /// </summary>
        List<Formation> Formations { get; set; }
        string GetFormationName(int formationId);
        string GetZoneName(int zoneId);
        string GetUnitName(int unitId);
        List<PlayerInventoryEntry> Inventory { get; }
        /// <summary>
        /// HasItem and GetItemCount both look up inventory by item id: one answers presence, the
        /// other a count.
        /// </summary>
        bool HasItem(int itemId);
        int GetItemCount(int itemId);
        PlayerScopeUpgradesState ScopeUpgrades { get; }
        void SetFormations(ObservableCollection<Formation> formations);
        void RefreshFormations();
        void ClearFormations();
        List<ScopeUpgradeItem> ScopeUpgradeItems { get; }
        /// <summary>
        /// CanNavigateTo and MarkVisited both key on a NavPages value.
        /// </summary>
        bool CanNavigateTo(NavPages page);
        void MarkVisited(NavPages page);
        int GetRank(int id);
        DateTime GetLastSyncTime();
        bool HasTips { get; }
        List<Tip> Tips { get; }
        /// <summary>
        /// Walkthrough completion is tracked per WalkthroughFamilyEnum value, and ResetWalkthroughs
        /// takes no family argument.
        /// </summary>
        bool IsWalkthroughCompleted(WalkthroughFamilyEnum walkthroughFamily);
        void MarkWalkthroughCompleted(WalkthroughFamilyEnum walkthroughFamily);
        void ResetWalkthroughs();
        List<Zone> Zones { get; }
        List<Zone> GetConnectedZones(Zone zone);
        List<Tuple<int, string>> MutedPlayers { get; }
        /// <summary>
        /// AddMutedPlayer returns the muted-player list as tuples of id and name.
        /// </summary>
        List<Tuple<int, string>> AddMutedPlayer(int id, string name);
        /// <summary>
        /// Returns a list of id and name tuples, the same shape as AddMutedPlayer.
        /// </summary>
        List<Tuple<int, string>> RemoveMutedPlayer(int id);
        void SaveZoneHistory();
    }
}
