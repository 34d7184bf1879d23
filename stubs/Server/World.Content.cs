// Stand-in for the game server's content tables: formations, consumables, scope upgrades, chat
// upgrades, store SKUs, ranks and levels. The client keeps the content it gets at sign-in.
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed partial class World
    {
        internal sealed class FormationInfo
        {
            public int Id;
            public string Name;
            public FormationFamilyEnum Family;
            public int Level;
            public int Range;
            public int Bots;
            public int Energy;
            public int Damage;
            public int Shield;
            public ConsumableEnum Consumable;
        }

        internal static readonly FormationInfo[] Formations =
        {
            new FormationInfo { Id = 1011, Name = "Assault", Family = FormationFamilyEnum.Assault, Level = 1, Range = 10, Bots = 100, Energy = 5, Damage = 100 },
            new FormationInfo { Id = 1021, Name = "Shockwave", Family = FormationFamilyEnum.Shockwave, Level = 3, Range = 5, Bots = 200, Energy = 10, Damage = 150 },
            new FormationInfo { Id = 1031, Name = "Plasma Beam", Family = FormationFamilyEnum.PlasmaBeam, Level = 5, Range = 20, Bots = 300, Energy = 15, Damage = 120 },
            new FormationInfo { Id = 1061, Name = "Nanomissile", Family = FormationFamilyEnum.Nanomissile, Level = 8, Range = 100, Bots = 150, Energy = 20, Damage = 200, Consumable = ConsumableEnum.Nanomissile },
            new FormationInfo { Id = 2011, Name = "Deflection", Family = FormationFamilyEnum.Deflection, Level = 1, Range = 10, Bots = 100, Energy = 5, Shield = 100 },
            new FormationInfo { Id = 2021, Name = "Absorber", Family = FormationFamilyEnum.Absorber, Level = 4, Range = 10, Bots = 150, Energy = 10, Shield = 150, Consumable = ConsumableEnum.Absorber },
            new FormationInfo { Id = 2071, Name = "Seekers", Family = FormationFamilyEnum.Seekers, Level = 6, Range = 15, Bots = 200, Energy = 10, Damage = 50, Shield = 100 },
            new FormationInfo { Id = 3011, Name = "Boosters", Family = FormationFamilyEnum.Boosters, Level = 10, Range = 10, Bots = 100, Energy = 10, Shield = 50 },
            new FormationInfo { Id = 3021, Name = "Strengthen", Family = FormationFamilyEnum.Strengthen, Level = 12, Range = 10, Bots = 100, Energy = 10, Shield = 75 },
        };

        internal sealed class ConsumableInfo
        {
            public ConsumableEnum Id;
            public string Name;
            public int Level;
            public int Qredits;
            public int Cubes;
        }

        internal static readonly ConsumableInfo[] Consumables =
        {
            new ConsumableInfo { Id = ConsumableEnum.BotRefresh, Name = "Bot Refresh", Level = 1, Qredits = 500, Cubes = 1 },
            new ConsumableInfo { Id = ConsumableEnum.EnergyRecharge, Name = "Energy Recharge", Level = 1, Qredits = 500, Cubes = 1 },
            new ConsumableInfo { Id = ConsumableEnum.Nanomissile, Name = "Nanomissile", Level = 8, Qredits = 300, Cubes = 1 },
            new ConsumableInfo { Id = ConsumableEnum.Absorber, Name = "Absorber", Level = 4, Qredits = 250, Cubes = 1 },
            new ConsumableInfo { Id = ConsumableEnum.DPFCore, Name = "DPF Core", Level = 5, Qredits = int.MaxValue, Cubes = 2 },
        };

        internal sealed class UpgradeInfo
        {
            public int Id;
            public ScopeUpgradeFamilyEnum Family;
            public int Prereq;
            public int Next;
            public string Name;
            public string Level;
            public int Category;
            public int LevelRequired;
            public int Qredits;
            public int Cubes;
            public int Coins;
        }

        internal static readonly UpgradeInfo[] ScopeUpgrades =
        {
            new UpgradeInfo { Id = (int)ScopeUpgradeEnum.BotTank01, Family = ScopeUpgradeFamilyEnum.BotTank, Next = (int)ScopeUpgradeEnum.BotTank02, Name = "Bot Tank", Level = "1", Category = 1, LevelRequired = 1, Qredits = 1000, Cubes = 1 },
            new UpgradeInfo { Id = (int)ScopeUpgradeEnum.BotTank02, Family = ScopeUpgradeFamilyEnum.BotTank, Prereq = (int)ScopeUpgradeEnum.BotTank01, Next = (int)ScopeUpgradeEnum.BotTank03, Name = "Bot Tank", Level = "2", Category = 1, LevelRequired = 3, Qredits = 2500, Cubes = 2 },
            new UpgradeInfo { Id = (int)ScopeUpgradeEnum.BotTank03, Family = ScopeUpgradeFamilyEnum.BotTank, Prereq = (int)ScopeUpgradeEnum.BotTank02, Next = (int)ScopeUpgradeEnum.NoFurtherUpgradeExists, Name = "Bot Tank", Level = "3", Category = 1, LevelRequired = 6, Qredits = 5000, Cubes = 4 },
            new UpgradeInfo { Id = (int)ScopeUpgradeEnum.EnergyTank01, Family = ScopeUpgradeFamilyEnum.EnergyTank, Next = (int)ScopeUpgradeEnum.EnergyTank02, Name = "Energy Tank", Level = "1", Category = 1, LevelRequired = 1, Qredits = 1000, Cubes = 1 },
            new UpgradeInfo { Id = (int)ScopeUpgradeEnum.EnergyTank02, Family = ScopeUpgradeFamilyEnum.EnergyTank, Prereq = (int)ScopeUpgradeEnum.EnergyTank01, Next = (int)ScopeUpgradeEnum.NoFurtherUpgradeExists, Name = "Energy Tank", Level = "2", Category = 1, LevelRequired = 4, Qredits = 3000, Cubes = 3 },
            new UpgradeInfo { Id = (int)ScopeUpgradeEnum.BotLauncher01, Family = ScopeUpgradeFamilyEnum.BotLauncher, Next = (int)ScopeUpgradeEnum.BotLauncher02, Name = "Bot Launcher", Level = "1", Category = 2, LevelRequired = 2, Qredits = 1500, Cubes = 1, Coins = 20 },
            new UpgradeInfo { Id = (int)ScopeUpgradeEnum.BotLauncher02, Family = ScopeUpgradeFamilyEnum.BotLauncher, Prereq = (int)ScopeUpgradeEnum.BotLauncher01, Next = (int)ScopeUpgradeEnum.NoFurtherUpgradeExists, Name = "Bot Launcher", Level = "2", Category = 2, LevelRequired = 5, Qredits = 4000, Cubes = 3, Coins = 40 },
        };

        internal sealed class ChatItem
        {
            public int Id;
            public GameItemEnum Type;
            public string Name;
            public string Value;
            public string Category;
            public int Coins;
        }

        internal static readonly ChatItem[] ChatItems =
        {
            new ChatItem { Id = 1, Type = GameItemEnum.ChatForeground, Name = "Amber", Value = "#FFB000", Category = "Colors", Coins = 10 },
            new ChatItem { Id = 2, Type = GameItemEnum.ChatForeground, Name = "Ice", Value = "#A0E8FF", Category = "Colors", Coins = 10 },
            new ChatItem { Id = 3, Type = GameItemEnum.ChatBackground, Name = "Night", Value = "#101830", Category = "Colors", Coins = 15 },
            new ChatItem { Id = 4, Type = GameItemEnum.ChatBackground, Name = "Ember", Value = "#401008", Category = "Colors", Coins = 15 },
            new ChatItem { Id = 5, Type = GameItemEnum.ChatEmoticonPack, Name = "Field Pack", Value = "field", Category = "Emoticons", Coins = 30 },
        };

        /// <summary>Store SKUs; PaymentProviderSkuId is the product id the billing library knows.</summary>
        internal static readonly (int SkuId, SkuTypeEnum Type, string ProductId, string Name, int Quantity, decimal Usd)[] StoreSkus =
        {
            (1, SkuTypeEnum.CubeV2, "cubes_5", "5 Cubes", 5, 0.99m),
            (2, SkuTypeEnum.CubeV2, "cubes_25", "25 Cubes", 25, 4.99m),
            (3, SkuTypeEnum.CubeV2, "cubes_100", "100 Cubes", 100, 14.99m),
            (4, SkuTypeEnum.Coin, "coins_100", "100 Coins", 100, 1.99m),
        };

        /// <summary>Qredits one cube buys.</summary>
        internal const int CubeToQreditRate = 1000;

        internal static readonly (int Id, string Name, string ShortName, int Points)[] Ranks =
        {
            (1, "Recruit", "RCT", 0),
            (2, "Private", "PVT", 10),
            (3, "Corporal", "CPL", 30),
            (4, "Sergeant", "SGT", 60),
            (5, "Lieutenant", "LT", 100),
            (6, "Captain", "CPT", 150),
        };

        /// <summary>Experience at which a level starts: 0, 500, 1500, 3000, ...</summary>
        internal static int XpForLevel(int level) => 250 * (level - 1) * level;

        internal static int LevelOf(int xp)
        {
            int level = 1;
            while (level < 100 && XpForLevel(level + 1) <= xp)
            {
                level++;
            }
            return level;
        }

        internal int UpgradeLevel(Account account, ScopeUpgradeFamilyEnum family)
        {
            if (!account.Upgrades.TryGetValue((int)family, out int upgradeId))
            {
                return 0;
            }
            return ScopeUpgrades.Count(u => u.Family == family && u.Id <= upgradeId);
        }

        internal int BotCapacity(Account account) => 1000 + 250 * UpgradeLevel(account, ScopeUpgradeFamilyEnum.BotTank);

        internal int EnergyCapacity(Account account) => 50 + 25 * UpgradeLevel(account, ScopeUpgradeFamilyEnum.EnergyTank);

        internal const double BotsPerSecond = 1.0;

        internal const double EnergyPerSecond = 1.0 / 30;

        internal int MissileRangeBonusMiles(Account account) => 5 * UpgradeLevel(account, ScopeUpgradeFamilyEnum.BotLauncher);

        internal double CurrentBots(Account account) =>
            Math.Min(BotCapacity(account), account.BotsAfterDeploy + BotsPerSecond * (DateTime.UtcNow - account.LastDeployUtc).TotalSeconds);

        internal double CurrentEnergy(Account account) =>
            Math.Min(EnergyCapacity(account), account.EnergyAfterDeploy + EnergyPerSecond * (DateTime.UtcNow - account.LastDeployUtc).TotalSeconds);

        /// <summary>Sets the bot and energy counts as of now (the client counts on from LastDeployTimeUTC).</summary>
        internal void SetScope(Account account, double bots, double energy)
        {
            account.BotsAfterDeploy = bots;
            account.EnergyAfterDeploy = energy;
            account.LastDeployUtc = DateTime.UtcNow;
        }

        internal int MaxForts(Account account) => 1 + LevelOf(account.Xp) / 5;

        internal Content GameContent() => new Content
        {
            GameContentRefreshDateUTC = Wire.Utc(StartedUtc),
            FormationsContent = Formations.Select((f, index) => new Formation
            {
                Id = f.Id,
                Name = f.Name,
                Description = f.Name,
                FamilyOrder = index + 1,
                Family = (int)f.Family,
                LevelRequired = f.Level,
                ConsumableRequired = (int)f.Consumable,
                Range = f.Range,
                BotCost = f.Bots,
                EnergyCost = f.Energy,
                Damage = f.Damage,
                Shield = f.Shield,
            }).ToList(),
            ConsumableItemsContent = Consumables.Select(c => new ConsumableItem
            {
                ConsumableItemId = (int)c.Id,
                Name = c.Name,
                LevelRequired = c.Level,
                QreditPrice = c.Qredits,
                CubePrice = c.Cubes,
            }).ToList(),
            ScopeUpgradesContent = ScopeUpgrades.Select(u => new ScopeUpgradeItem
            {
                UpgradeId = u.Id,
                UpgradeFamilyId = (int)u.Family,
                UpgradePrereq = u.Prereq,
                NextUpgradeId = u.Next,
                Name = u.Name,
                Level = u.Level,
                CategoryId = u.Category,
                LevelRequired = u.LevelRequired,
                QreditPrice = u.Qredits,
                CubePrice = u.Cubes,
                CoinPrice = u.Coins,
            }).ToList(),
        };

        internal PlayerInventoryResponse InventoryModel(Account account)
        {
            var inventory = new PlayerInventoryResponse();
            inventory.Entries.AddRange(account.Inventory.Where(e => e.Value > 0).Select(e => new PlayerInventoryEntry { ConsumableItemId = e.Key, Quantity = e.Value }));
            return inventory;
        }

        internal PlayerScopeUpgradesResponse UpgradesModel(Account account)
        {
            var upgrades = new PlayerScopeUpgradesResponse { MissileRangeBonusMiles = MissileRangeBonusMiles(account) };
            // One entry per upgrade family, id 0 while none of it is owned: the client shows a
            // family's first upgrade as the next one only for such an entry (UpgradeFamilyViewModel.ApplyCurrentUpgrade).
            upgrades.Entries.AddRange(ScopeUpgrades.Select(u => (int)u.Family).Distinct()
                .Select(family => new PlayerScopeUpgradeEntry { UpgradeFamilyId = family, UpgradeId = account.Upgrades.GetValueOrDefault(family) }));
            return upgrades;
        }
    }
}
