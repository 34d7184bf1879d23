/*
 * Manages in-app billing on Android: it loads the store catalog, starts purchases, restores
 * earlier ones, and checks each purchase with the game server before acknowledging or consuming
 * it. LoadSkusAsync matches the server's SKU list against Play product info, caches the matches in
 * _cachedSkus, publishes them, and then runs RestorePurchasesAsync. PurchaseProductAsync and
 * RestorePurchasesAsync both feed purchases to ValidatePurchasesAsync. That method calls
 * VerifyPurchaseAsync and then AcknowledgePurchaseAsync for subscriptions or ConsumePurchaseAsync
 * for consumables. Progress and errors go to AppContext.GameState.Store, and the Handle methods
 * fill in SKU data from the cache first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Zennorio.Droid.Blue.Helpers;

namespace App
{
	internal class BillingManager : ISkuCatalog
	{
		/// <summary>
		/// Billing connection shared by every method here; each async entry point reconnects it
		/// first if it is not connected.
		/// </summary>
		private InAppBillingImplementation4 _payment;
		/// <summary>
		/// Stays null until LoadSkusAsync succeeds; after that it holds only SKUs that both the
		/// server and Play returned, sorted by USD price and then SkuId.
		/// </summary>
		private List<Sku> _cachedSkus;
		/// <summary>
		/// Shared retry counter for acknowledgements, not kept per purchase. It sets the back-off
		/// delay and is reset to 0 on success or once the limit is passed.
		/// </summary>
		private int _purchaseRetryCount;
		/// <summary>
		/// Shared retry counter for consumption, with the same rules as _purchaseRetryCount.
		/// </summary>
		private int _processPurchaseRetryCount;

		public BillingManager(Android.App.Activity activity)
		{
			_payment = new InAppBillingImplementation4(activity);
		}

		/// <summary>
		/// Sends a purchase progress stage to the store. At stage Third (server validation passed)
		/// it first copies SkuType from the cached SKU whose provider id matches detail.Title,
		/// because VerifyPurchaseAsync builds the detail with only the title and stage.
		/// </summary>
		private void HandlePurchaseProgress(SkuDetail detail)
		{
			Sku product = default;

			if (detail.Owner == ProgressStage.Third
				&& !string.IsNullOrEmpty(detail.Title) && _cachedSkus != null)
			{
				// Uses lambda
				product = _cachedSkus.Where(c => c.PaymentProviderSkuId == detail.Title).FirstOrDefault();

				if (product != null)
				{
					detail.SkuType = product.SkuType;
				}
			}

			AppContext.GameState.Store.OnPurchaseResponse(detail);
		}

		/// <summary>
		/// Sends a purchase outcome to the store. When Id is zero it fills Id and SkuType from the
		/// cached SKU whose provider id equals response.Code; it leaves them unchanged if there is
		/// no cache or no match.
		/// </summary>
		private void HandlePurchaseError(SkuInfo response)
		{
			Sku product = default;

			if (response.Id == 0 && !string.IsNullOrEmpty(response.Code) && _cachedSkus != null)
			{
				// Uses lambda
				product = _cachedSkus.Where(c => c.PaymentProviderSkuId == response.Code).FirstOrDefault();

				//Subscription info might not be populated when handling completion.
				if (product != null)
				{
					response.Id = product.SkuId;
					response.SkuType = product.SkuType;
				}
			}

			AppContext.GameState.Store.HandleContentResponse(response);
		}

		private void HandleSkuCatalog(SkuCatalog response)
		{
			AppContext.GameState.Store.ApplyStoreContent(response);
		}

		/// <summary>
		/// Despite its name, this sends diagnostic text to the store as a LabelModel. Any exception
		/// from the store is swallowed, so a status message never breaks the billing flow.
		/// </summary>
		public void ReportError(string message)
		{
			try
			{
				AppContext.GameState.Store.OnStoreDiagnosticReceived(new LabelModel { Caption = message });
			}
			catch (Exception)
			{
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		/// <summary>
		/// True only once a load has cached at least one SKU; a null cache counts as empty.
		/// </summary>
		public bool IsAvailable
		{
			get { return (_cachedSkus?.Count ?? 0) > 0; }
		}

		public List<Sku> Skus
		{
			// Returns a fresh empty list while nothing is cached, so callers never get null.
			get { return _cachedSkus ?? new List<Sku>(); }
		}

		/// <summary>
		/// Runs RestorePurchasesAsync in the background; SafeTaskRunner logs failures at Warning
		/// severity.
		/// </summary>
		public void Refresh()
		{
			SafeTaskRunner.FireAndForget(
				RestorePurchasesAsync, StringTable.GetString(1169963), LogSeverityEnum.Warning);
		}

		/// <summary>
		/// Restores purchases in two passes, in-app items first and subscriptions second.
		/// restoredPurchase carries over from the first pass so the same info message is not shown
		/// twice.
		/// </summary>
		public async Task RestorePurchasesAsync()
		{
			bool restoredPurchase = false;

			if (!_payment.IsConnected)
			{
				if (!await _payment.ConnectAsync(true))
				{
					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}

					return;
				}

				// Waits one second after a fresh connection before it queries purchases.
				await Task.Delay(1000);
			}

			ReportError(SettingsStore.Instance.SettingText524);

			var purchases = await _payment.GetPurchasesAsync(
					ItemType.InAppPurchase);

			if (purchases != null)
			{
				// Keeps only purchases whose ConsumptionState is Off, that is, ones not yet
				// consumed.
				List<InAppBillingPurchase> consumablePurchases = purchases.Where(
					c => c.ConsumptionState == SwitchState.Off).ToList();

				ReportError(
					string.Format(SettingsStore.Instance.SettingText614, consumablePurchases.Count));

				// If any unconsumed purchase is already Authorized, the user is told once and the
				// flag is set for the subscription pass.
				if (consumablePurchases.Where(
						c => c.State == PaymentStatus.Authorized).Count() > 0)
				{
					restoredPurchase = true;
					AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.SettingThirtyOneText, null);
				}

				// Only purchases in state None are sent on for validation; with CubeV2 as the
				// type, ValidatePurchasesAsync treats them as consumables.
				consumablePurchases = consumablePurchases.Where(
					c => c.State == PaymentStatus.None).ToList();

				await ValidatePurchasesAsync(consumablePurchases, SkuTypeEnum.CubeV2);
			}
			else
			{
				ReportError(string.Format(SettingsStore.Instance.SettingText614, 0));
			}
			
			var subPurchases = await _payment.GetPurchasesAsync(
					ItemType.Subscription);

			if (subPurchases != null)
			{
				List<InAppBillingPurchase> subscriptionPurchases = subPurchases.ToList();

				ReportError(
					string.Format(SettingsStore.Instance.SettingText624, subscriptionPurchases?.Count ?? 0));

				// Subscriptions are only processed when the HUD does not already mark the player
				// as a subscriber.
				if ((subscriptionPurchases?.Count ?? 0) > 0 && !AppContext.GameState.Hud.IsSubscriber)
				{
					// An Authorized subscription only shows the info message, and only when the
					// in-app pass showed nothing. In every other case, including an Authorized one
					// after a restored in-app purchase, the whole list is validated as
					// subscriptions.
					if (subscriptionPurchases.Where(
							c => c.State == PaymentStatus.Authorized).Count() > 0
						&& !restoredPurchase)
					{
						AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.SettingThirtyOneText, null);
					}
					else
					{
						await ValidatePurchasesAsync(subscriptionPurchases, SkuTypeEnum.Subscription);
					}
				}
				else
				{
					if (AppContext.GameState.Hud.IsSubscriber)
					{
						ReportError(SettingsStore.Instance.SettingText574);
					}
				}
			}
			else
			{
				ReportError(string.Format(SettingsStore.Instance.SettingText624, 0));
			}
		}

		/// <summary>
		/// Verifies each purchase with the server, then acknowledges subscriptions or consumes
		/// unconsumed consumables. The return value is the outcome of the last acknowledge or
		/// consume call; purchases that fail verification leave it as it was, and an empty list
		/// returns false.
		/// </summary>
		public async Task<bool> ValidatePurchasesAsync(
			List<InAppBillingPurchase> purchases,
			SkuTypeEnum skuType)
		{
			bool result = false;

			foreach (InAppBillingPurchase p in purchases)
			{
				bool isSubscription = skuType == SkuTypeEnum.Subscription;

				// With Undefined, the kind is looked up per purchase in the cached SKUs; an
				// unknown product is treated as a consumable.
				if (skuType == SkuTypeEnum.Undefined)
				{
					Sku sku = _cachedSkus.Where(
					c => c.PaymentProviderSkuId == p.ProductId).FirstOrDefault();

					isSubscription = (sku?.SkuType ?? SkuTypeEnum.Undefined) == SkuTypeEnum.Subscription;
				}

				if (await VerifyPurchaseAsync(
					p.ProductId,
					p.PurchaseToken,
					JsonConvert.SerializeObject(p),
					isSubscription))
				{
					if (isSubscription)
					{
						result = await AcknowledgePurchaseAsync(p);
					}
					else
					{
						if (p.ConsumptionState == SwitchState.Off)
						{
							result = await ConsumePurchaseAsync(p);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Runs LoadSkusAsync in the background and logs failures at Error severity.
		/// </summary>
		public void Load()
		{
			SafeTaskRunner.FireAndForget(
				LoadSkusAsync, StringTable.GetString(1169987), LogSeverityEnum.Error);
		}

		/// <summary>
		/// Retrieve the Product info based on the cached list, which will return prices in the
		/// user's Google Account currency. The websvc will return the price in USD, which is the
		/// same price the server will verify every purchase against. We want to display
		/// Product names and descriptions from the Play service so they're always consistent
		/// with Google Play, but we want prices to be in the account's currency.
		/// </summary>
		public async Task LoadSkusAsync()
		{
			if (!_payment.IsConnected)
			{
				if (!await _payment.ConnectAsync(true))
				{
					AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.SettingText452, null);

					return;
				}

				await Task.Delay(1000);
			}

			// Polls once a second while still disconnected. The post-increment lets retryCount go
			// from 0 to 9, so there are up to 11 one-second waits in total, and at least one even
			// when already connected.
			int retryCount = 0;

			do
			{
				await Task.Delay(1000);
			}
			while (!_payment.IsConnected && retryCount++ < 10);

			try
			{
				SkuResponse products = await AppContext.Api.MissionClient.GetSkusAsync();

				if (products.Success)
				{
					// SKUs with SkuTypeId 10 are queried from Play as subscriptions and all others
					// as in-app products, because Play looks up each kind separately.
					string[] id_list = products.Skus.Where(
						c => c.SkuTypeId != 10)
						.Select(c => c.PaymentProviderSkuId).ToArray();

					string[] sub_id_list = products.Skus.Where(
						c => c.SkuTypeId == 10)
						.Select(c => c.PaymentProviderSkuId).ToArray();

					IEnumerable<InAppBillingProduct> results = 
						await _payment.GetProductInfoAsync(ItemType.InAppPurchase, id_list);

					IEnumerable<InAppBillingProduct> subResults = 
						await _payment.GetProductInfoAsync(ItemType.Subscription, sub_id_list);

					// Only products that Play returns and that match a server SKU by provider id
					// are kept. Each kept SKU gets Play's LocalizedPrice text.
					List<Sku> skus = new List<Sku>();

					if (subResults != null)
					{
						foreach (InAppBillingProduct p in subResults.ToList())
						{
							Sku sku = products.Skus.Where(
								c => c.PaymentProviderSkuId == p.ProductId)
								.FirstOrDefault();

							if (sku != null)
							{
								sku.LocalizedPriceText = p.LocalizedPrice;

								skus.Add(sku);
							}
						}
					}

					if (results != null)
					{
						foreach (InAppBillingProduct p in results.ToList())
						{
							Sku sku = products.Skus.Where(
								c => c.PaymentProviderSkuId == p.ProductId)
								.FirstOrDefault();

							if (sku != null)
							{
								sku.LocalizedPriceText = p.LocalizedPrice;

								skus.Add(sku);
							}
						}
					}

					// Sorting makes the order independent of which Play query added the SKU first.
					// For example, prices 4.99, 0.99 and 0.99 with SkuIds 3, 7 and 2 sort to ids
					// 2, 7, 3.
					_cachedSkus = skus.OrderBy(
						c => c.DepotPriceUSD).ThenBy(
						c => c.SkuId).ToList();

					HandleSkuCatalog(new SkuCatalog { Skus = _cachedSkus });

					// Restoring runs only after the cache is filled, so restored purchases can be
					// matched to SKUs.
					await RestorePurchasesAsync();
				}
				else
				{
					// On a failed server response the catalog carries only the response statuses,
					// and the cache stays as it was.
					HandleSkuCatalog(new SkuCatalog { CommandResults = products.ResponseStatuses });
				}
			}
			catch (Exception e)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore,
					StringTable.GetString(1170400) + e.Message);

				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		/// <summary>
		/// Starts a purchase of productId in the background through PurchaseProductAsync.
		/// </summary>
		public void Restore(string productId)
		{
			SafeTaskRunner.FireAndForgetWithArg<string>(
				PurchaseProductAsync, productId, StringTable.GetString(1169971), LogSeverityEnum.Warning);
		}

		/// <summary>
		/// Buys a cached SKU: it connects, launches the Play purchase with the player id and
		/// codename, and then validates the result. Every failure ends as an error overlay or a
		/// SkuInfo passed to HandlePurchaseError.
		/// </summary>
		public async Task PurchaseProductAsync(string productId)
		{
			Sku sku = null;

			try
			{
				sku = _cachedSkus.Where(
					c => c.PaymentProviderSkuId == productId).FirstOrDefault();

				if (sku == null)
				{
					AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.SettingText502, null);

					return;
				}

				if (!_payment.IsConnected)
				{
					if (!await _payment.ConnectAsync(true))
					{
						AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.SettingText452, null);

						return;
					}

					await Task.Delay(1000);
				}

				InAppBillingPurchase purchased = null;

				// The Play item type must match the SKU kind; subscriptions and in-app items are
				// bought through different types.
				if (sku.SkuType == SkuTypeEnum.Subscription)
				{
					purchased = await _payment.PurchaseAsync(productId,
						ItemType.Subscription, AppContext.GameState.Hud.PlayerId.ToString(), AppContext.GameState.Hud.Codename);
				}
				else
				{
					purchased = await _payment.PurchaseAsync(productId,
						ItemType.InAppPurchase, AppContext.GameState.Hud.PlayerId.ToString(), AppContext.GameState.Hud.Codename);
				}

				// A null result from PurchaseAsync is reported with the same message as a user
				// cancellation.
				if (purchased == null)
				{
					AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.SettingText612, null);
				}
				else
				{
					bool billingResult = await ValidatePurchasesAsync(
						new List<InAppBillingPurchase> { purchased },
						sku.SkuType);

					if (!billingResult)
					{
						AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.SettingText482, null);
					}
				}

				sku = null;
			}
			catch (InAppBillingPurchaseException ex)
			{
				switch (ex.PurchaseError)
				{
					case PurchaseError.AlreadyOwned:
						{
							// Name stays null for an already-owned item, and a restore then
							// follows so the owned purchase is validated and processed.
							SkuInfo response = new SkuInfo { Code = productId, Name = null };
							HandlePurchaseError(response);

							await RestorePurchasesAsync();

							break;
						}
					case PurchaseError.BillingUnavailable:
					case PurchaseError.AppStoreUnavailable:
					case PurchaseError.ProductRequestFailed:
					case PurchaseError.ServiceUnavailable:
						{
							SkuInfo response = new SkuInfo
							{
								Code = productId,
								Name = SettingsStore.Instance.SettingText472
							};

							HandlePurchaseError(response);
							break;
						}
					case PurchaseError.DeveloperError:
					case PurchaseError.ItemUnavailable:
					case PurchaseError.GeneralError:
					case PurchaseError.InvalidProduct:
					case PurchaseError.RestoreFailed:
					case PurchaseError.NotOwned:
						{
							SkuInfo response = new SkuInfo
							{
								Code = productId,
								Name = SettingsStore.Instance.SettingText502
							};

							HandlePurchaseError(response);
							break;
						}
					case PurchaseError.UserCancelled:
						{
							SkuInfo response = new SkuInfo
							{
								Code = productId,
								Name = SettingsStore.Instance.SettingText612
							};

							HandlePurchaseError(response);
							break;
						}
					case PurchaseError.PaymentNotAllowed:
					case PurchaseError.PaymentInvalid:
						{
							SkuInfo response = new SkuInfo
							{
								Code = productId,
								Name = SettingsStore.Instance.SettingText084
							};

							HandlePurchaseError(response);
							break;
						}
					default:
						{
							SkuInfo response = new SkuInfo
							{
								Code = productId,
								Name = SettingsStore.Instance.SettingText502
							};

							HandlePurchaseError(response);
							break;
						}
				}
			}
			catch (Exception)
			{
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}

				// Any other exception, including a missing cache, is reported like a general
				// purchase failure.
				SkuInfo response = new SkuInfo
				{
					Code = productId,
					Name = SettingsStore.Instance.SettingText502
				};

				HandlePurchaseError(response);
			}
		}

		/// <summary>
		/// Checks the purchase token with the game server and reports progress stages: Fifth or
		/// Second before the check, then Third on success, or Fourth with the server statuses and
		/// the serialized purchase JSON on failure. Exceptions return false and show an error
		/// overlay instead of a stage.
		/// </summary>
		private async Task<bool> VerifyPurchaseAsync(
			string productId,
			string purchaseToken,
			string purchaseData,
			bool isSubscription)
		{
			try
			{
				if (isSubscription)
				{
					HandlePurchaseProgress(new SkuDetail { Title = productId, Owner = ProgressStage.Fifth });
				}
				else
				{
					HandlePurchaseProgress(new SkuDetail { Title = productId, Owner = ProgressStage.Second });
				}

				ReportError(string.Concat(
					SettingsStore.Instance.SettingText584, StringTable.GetString(1170420), productId));

				ResponseBase response = await AppContext.Api.MissionClient.ValidateProductReceiptAsync(productId, purchaseToken);

				if (response.Success)
				{
					ReportError(SettingsStore.Instance.Text107);

					HandlePurchaseProgress(new SkuDetail { Title = productId, Owner = ProgressStage.Third });

					return true;
				}

				ReportError(SettingsStore.Instance.Setting54Value3);

				HandlePurchaseProgress(new SkuDetail
				{
					Title = productId,
					Owner = ProgressStage.Fourth,
					CommandResults = response.ResponseStatuses,
					Description = purchaseData
				});

				return false;
			}
			catch (Exception)
			{
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}

				ReportError(SettingsStore.Instance.Setting54Value3);

				AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.SettingValue23, null);

				return false;
			}
		}

		/// <summary>
		/// Acknowledges a subscription purchase with a linear back-off of retryCount × 10 s, so 0,
		/// 10, 20 and 30 s. A failure raises the shared count and starts another attempt in the
		/// background, while this call returns false.
		/// </summary>
		private async Task<bool> AcknowledgePurchaseAsync(InAppBillingPurchase purchase)
		{
			if (_purchaseRetryCount <= 3)
			{
				await Task.Delay(_purchaseRetryCount * 10000);

				try
				{
					if (_payment == null)
					{
						if (Debugger.IsAttached)
						{
							Debugger.Break();
						}

						throw new InvalidOperationException(
							StringTable.GetString(1170042) + _payment.ToString());
					}

					if (purchase == null)
					{
						if (Debugger.IsAttached)
						{
							Debugger.Break();
						}

						throw new InvalidOperationException(
							StringTable.GetString(1170108) + _payment.ToString());
					}

					await _payment.AcknowledgePurchaseAsync(purchase.PurchaseToken);

					_purchaseRetryCount = 0;

					return true;
				}
				catch (Exception e)
				{
					_purchaseRetryCount++;

					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}

					AppContext.Services.Storage.Log(LogSeverityEnum.Error,
						StringTable.GetString(1170172) + _purchaseRetryCount.ToString(), e);

					SafeTaskRunner.FireAndForgetWithArg<InAppBillingPurchase>(
						AcknowledgePurchaseAsync, purchase,
						StringTable.GetString(1170196), LogSeverityEnum.Error);

					return false;
				}
			}

			// Reached once the count exceeds 3. The counter is reset so later purchases start with
			// no delay, and this purchase is given up.
			_purchaseRetryCount = 0;

			return false;
		}

		/// <summary>
		/// Consumes an in-app purchase so it can be bought again. It uses the same back-off,
		/// background retry and reset rules as AcknowledgePurchaseAsync, with its own counter.
		/// </summary>
		private async Task<bool> ConsumePurchaseAsync(InAppBillingPurchase purchase)
		{
			if (_processPurchaseRetryCount <= 3)
			{
				await Task.Delay(_processPurchaseRetryCount * 10000);

				try
				{
					if (_payment == null)
					{
						if (Debugger.IsAttached)
						{
							Debugger.Break();
						}

						throw new InvalidOperationException(
							StringTable.GetString(1170239) + _payment.ToString());
					}

					if (purchase == null)
					{
						if (Debugger.IsAttached)
						{
							Debugger.Break();
						}

						throw new InvalidOperationException(
							StringTable.GetString(1170301) + _payment.ToString());
					}

					await _payment.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken);

					_processPurchaseRetryCount = 0;

					return true;
				}
				catch (Exception e)
				{
					_processPurchaseRetryCount++;

					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}

					AppContext.Services.Storage.Log(LogSeverityEnum.Error,
						StringTable.GetString(1170361) + _processPurchaseRetryCount.ToString(), e);

					SafeTaskRunner.FireAndForgetWithArg<InAppBillingPurchase>(
						ConsumePurchaseAsync, purchase,
						StringTable.GetString(1170397), LogSeverityEnum.Error);

					return false;
				}
			}

			_processPurchaseRetryCount = 0;

			return false;
		}

		/// <summary>
		/// Disconnects billing only if the last connection is more than 30 seconds old; a recent
		/// connection is left alone.
		/// </summary>
		public void ClearCache()
		{
			TimeSpan elapsed = DateTime.UtcNow - _payment.LastConnectTimeUtc;

			if (elapsed.TotalSeconds > 30d)
			{
				SafeTaskRunner.FireAndForget(
					_payment.DisconnectAsync, StringTable.GetString(1170005), LogSeverityEnum.Warning);
			}
		}
	}
}
