// Stand-in for the game server's depot: store SKUs and purchase receipts, chat upgrades,
// consumables, scope upgrades, the cube exchange; also push token registration and skins.
// Nothing is paid here: a receipt counts only for a purchase the billing stand-in reported (which
// happens only when a test's own call makes one), once per purchase token.
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed partial class World
    {
        internal SkuResponse Skus() => new SkuResponse
        {
            Skus = StoreSkus.Select(s => new Sku
            {
                SkuId = s.SkuId,
                SkuTypeId = (int)s.Type,
                PaymentProviderSkuId = s.ProductId,
                DepotName = s.Name,
                DepotDescription = s.Name,
                Quantity = s.Quantity,
                DepotPriceUSD = s.Usd,
                IsActive = true,
                BonusConsumables = new List<SpecialBonusDto>(),
            }).ToList(),
        };

        /// <summary>
        /// StoreClient.ValidateProductReceiptAsync (and the Windows and Apple variants): the receipt is
        /// the purchase token of a known product; each token is credited once.
        /// </summary>
        internal ResponseBase ValidateReceipt(Account account, ValidateReceiptRequest request)
        {
            var response = new ResponseBase();
            var sku = StoreSkus.FirstOrDefault(s => s.ProductId == request?.PurchasedProductId);
            if (sku.ProductId == null)
            {
                return response.Fail(ResultCodes.ItemNotFound, "Unknown product.");
            }
            if (string.IsNullOrWhiteSpace(request.Receipt))
            {
                return response.Fail(ResultCodes.StorePurchaseFailed, "No receipt came with the request.");
            }
            if (!UsedReceipts.Add(request.Receipt))
            {
                return response.Fail(ResultCodes.StorePurchaseFailed, "That receipt was already used.");
            }
            if (sku.Type == SkuTypeEnum.Coin)
            {
                account.Coins += sku.Quantity;
            }
            else
            {
                account.Cubes += sku.Quantity;
            }
            account.RecentPurchase = true;
            return response.Info(ResultCodes.ItemPurchasedSuccesfully, sku.Name + " added.");
        }

        private List<ChatUpgradeResponse> ChatUpgradeModels(IEnumerable<ChatItem> items) => items.Select(i => new ChatUpgradeResponse
        {
            GameItemId = i.Id,
            ItemType = (int)i.Type,
            Name = i.Name,
            Value = i.Value,
            Category = i.Category,
            CoinCost = i.Coins,
        }).ToList();

        internal ChatUpgradesResponse MyChatUpgrades(Account account) =>
            new ChatUpgradesResponse { Upgrades = ChatUpgradeModels(ChatItems.Where(i => account.ChatUpgrades.Contains(i.Id))) };

        internal ChatUpgradesResponse AllChatUpgrades() => new ChatUpgradesResponse { Upgrades = ChatUpgradeModels(ChatItems) };

        /// <summary>StoreClient.PurchaseGameItem: chat upgrades are paid in coins.</summary>
        internal ChatUpgradesResponse BuyChatUpgrade(Account account, PurchaseGameItemRequest request)
        {
            ChatItem item = ChatItems.FirstOrDefault(i => i.Id == request?.GameItemId && (int)i.Type == request.GameItemType);
            if (item == null)
            {
                return MyChatUpgrades(account).Fail(ResultCodes.ItemNotFound, "Unknown item.");
            }
            if (request.CurrencyTypeId != (int)InGameCurrencyEnum.Coins)
            {
                return MyChatUpgrades(account).Fail(ResultCodes.InvalidCurrency, "Chat upgrades are paid in coins.");
            }
            if (account.ChatUpgrades.Contains(item.Id))
            {
                return MyChatUpgrades(account).Fail(ResultCodes.AlreadyHaveUpgrade, "You have " + item.Name + " already.");
            }
            if (account.Coins < item.Coins)
            {
                return MyChatUpgrades(account).Fail(ResultCodes.StorePurchaseFailed, "Not enough coins.");
            }
            account.Coins -= item.Coins;
            account.ChatUpgrades.Add(item.Id);
            return MyChatUpgrades(account).Info(ResultCodes.ItemPurchasedSuccesfully, item.Name + " bought.");
        }

        /// <summary>Takes the price in the chosen currency; the failure when it cannot be paid, else null.</summary>
        private static CommandResult Pay(Account account, InGameCurrencyEnum currency, long qredits, long cubes, long coins)
        {
            long price = currency == InGameCurrencyEnum.Qredits ? qredits : currency == InGameCurrencyEnum.Cubes ? cubes : currency == InGameCurrencyEnum.Coins ? coins : 0;
            if (price <= 0 || price >= int.MaxValue)
            {
                return Status.Of(ResultCodes.InvalidCurrency, MessageTypes.Failure, "That cannot be bought with this currency.");
            }
            int have = currency == InGameCurrencyEnum.Qredits ? account.Qredits : currency == InGameCurrencyEnum.Cubes ? account.Cubes : account.Coins;
            if (have < price)
            {
                ResultCodes code = currency == InGameCurrencyEnum.Qredits ? ResultCodes.NotEnoughQredits : currency == InGameCurrencyEnum.Cubes ? ResultCodes.NotEnoughCubes : ResultCodes.StorePurchaseFailed;
                return Status.Of(code, MessageTypes.Failure, "Not enough " + currency.ToString().ToLowerInvariant() + ".");
            }
            switch (currency)
            {
                case InGameCurrencyEnum.Qredits:
                    account.Qredits -= (int)price;
                    break;
                case InGameCurrencyEnum.Cubes:
                    account.Cubes -= (int)price;
                    break;
                default:
                    account.Coins -= (int)price;
                    break;
            }
            return null;
        }

        internal BuyConsumableResponse BuyConsumable(Account account, PurchaseConsumableRequest request)
        {
            var response = new BuyConsumableResponse();
            ConsumableInfo item = Consumables.FirstOrDefault(c => (int)c.Id == request?.ConsumableItemId);
            if (item == null)
            {
                response.PlayerInventory = InventoryModel(account);
                return response.Fail(ResultCodes.ItemNotFound, "Unknown item.");
            }
            if (request.Quantity < 1 || request.Quantity > 100)
            {
                response.PlayerInventory = InventoryModel(account);
                return response.Fail(ResultCodes.PurchaseExceedsMaxQty, "Buy 1 to 100 at a time.");
            }
            if (LevelOf(account.Xp) < item.Level)
            {
                response.PlayerInventory = InventoryModel(account);
                return response.Fail(ResultCodes.NotHighEnoughLevelToPurchase, item.Name + " needs level " + item.Level + ".");
            }
            CommandResult refused = Pay(account, (InGameCurrencyEnum)request.CurrencyType, (long)item.Qredits * request.Quantity, (long)item.Cubes * request.Quantity, 0);
            if (refused != null)
            {
                response.PlayerInventory = InventoryModel(account);
                response.ResponseStatuses.Add(refused);
                return response;
            }
            account.Inventory[(int)item.Id] = account.Inventory.GetValueOrDefault((int)item.Id) + request.Quantity;
            response.PlayerInventory = InventoryModel(account);
            return response.Info(ResultCodes.ItemPurchasedSuccesfully, request.Quantity + " x " + item.Name + " bought.");
        }

        internal BuyUpgradeResponse Upgrades(Account account) => new BuyUpgradeResponse { PlayerUpgrades = UpgradesModel(account) };

        internal BuyUpgradeResponse BuyUpgrade(Account account, PurchaseUpgradeRequest request)
        {
            UpgradeInfo upgrade = ScopeUpgrades.FirstOrDefault(u => u.Id == request?.UpgradeId);
            if (upgrade == null)
            {
                return Upgrades(account).Fail(ResultCodes.UpgradeNotFound, "Unknown upgrade.");
            }
            account.Upgrades.TryGetValue((int)upgrade.Family, out int owned);
            if (owned >= upgrade.Id)
            {
                return Upgrades(account).Fail(ResultCodes.AlreadyHaveUpgrade, "You have that upgrade already.");
            }
            if (upgrade.Prereq != owned)
            {
                return Upgrades(account).Fail(ResultCodes.InvalidUpgradeMissingPrereq, "Buy the level before first.");
            }
            if (LevelOf(account.Xp) < upgrade.LevelRequired)
            {
                return Upgrades(account).Fail(ResultCodes.NotHighEnoughLevelToPurchase, "That upgrade needs level " + upgrade.LevelRequired + ".");
            }
            double bots = CurrentBots(account);
            double energy = CurrentEnergy(account);
            CommandResult refused = Pay(account, (InGameCurrencyEnum)request.CurrencyType, upgrade.Qredits, upgrade.Cubes, upgrade.Coins);
            if (refused != null)
            {
                BuyUpgradeResponse failed = Upgrades(account);
                failed.ResponseStatuses.Add(refused);
                return failed;
            }
            account.Upgrades[(int)upgrade.Family] = upgrade.Id;
            SetScope(account, bots, energy);
            return Upgrades(account).Info(ResultCodes.ItemPurchasedSuccesfully, upgrade.Name + " " + upgrade.Level + " installed.");
        }

        internal ExchangeRateResponse ExchangeRate() => new ExchangeRateResponse { CubeToQreditRate = CubeToQreditRate };

        internal ExchangeCubesForQreditsResponse ExchangeCubes(Account account, ExchangeCubesForQreditsRequest request)
        {
            var response = new ExchangeCubesForQreditsResponse { CubeToQreditRate = CubeToQreditRate };
            if (request == null || request.NumberOfCubesToExchange < 1)
            {
                return response.Fail(ResultCodes.InvalidCurrency, "Exchange at least one cube.");
            }
            if (request.ExpectedCubeToQreditRate != CubeToQreditRate)
            {
                return response.Fail(ResultCodes.ExchangeRateExpired, "The exchange rate has changed.");
            }
            if (account.Cubes < request.NumberOfCubesToExchange)
            {
                return response.Fail(ResultCodes.NotEnoughCubes, "Not enough cubes.");
            }
            account.Cubes -= request.NumberOfCubesToExchange;
            response.CubesDeducted = request.NumberOfCubesToExchange;
            response.QreditsGained = request.NumberOfCubesToExchange * CubeToQreditRate;
            account.Qredits += response.QreditsGained;
            return response.Info(ResultCodes.ItemPurchasedSuccesfully, response.QreditsGained + " qredits added.");
        }

        /// <summary>NotificationService.RegisterNotifications: keeps the device's push token.</summary>
        internal ResponseBase RegisterPush(Account account, NotificationRegisterRequest request)
        {
            if (request == null || string.IsNullOrEmpty(request.Token))
            {
                return new ResponseBase().Fail(ResultCodes.NotificationSettingsFailedToSave, "No push token came with the request.");
            }
            if (!account.PushTokens.Contains(request.Token))
            {
                account.PushTokens.Add(request.Token);
            }
            if (!request.OnlyUpdateToken)
            {
                account.DisabledNotifications.Clear();
                account.DisabledNotifications.AddRange(request.DisableIosNotificationTypes ?? new List<int>());
                if (!string.IsNullOrEmpty(request.Culture))
                {
                    account.Culture = request.Culture;
                }
            }
            return new ResponseBase().Info(ResultCodes.NotificationSettingsSaved, "Notifications registered.");
        }

        internal ResponseBase RevokePush(Account account)
        {
            account.PushTokens.Clear();
            return new ResponseBase().Info(ResultCodes.NotificationSettingsSaved, "Notifications revoked.");
        }

        internal NotificationDisabledListResponse DisabledNotifications(Account account) =>
            new NotificationDisabledListResponse { DisabledNotificationTypes = account.DisabledNotifications.ToList() };

        /// <summary>SkinService.GetSkinDefinition: the skins this server offers.</summary>
        internal SkinDefinitionResponse Skin(string name)
        {
            if (!string.Equals(name, "Night", StringComparison.OrdinalIgnoreCase))
            {
                return new SkinDefinitionResponse().Fail(ResultCodes.ItemNotFound, "Unknown skin.");
            }
            return new SkinDefinitionResponse
            {
                Config = new SkinDefinitionDto
                {
                    Name = "Night",
                    Author = "Zennorio",
                    GlobalColorTint = "#202840",
                    Text = new Dictionary<string, string>(),
                    Images = new Dictionary<string, Dictionary<string, string>>(),
                    Colors = new Dictionary<string, string> { ["Background"] = "#0A0E18", ["Foreground"] = "#C8D4F0" },
                },
            };
        }
    }
}
