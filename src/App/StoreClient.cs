/*
 * Wraps the store and purchase endpoints in one client. Each public method takes a route string
 * from StringTable, builds an optional request model or query list, and gets a handler from the
 * base SendRequest. It then sets the shared CommunicationStatus.IsCommunicating flag, runs the
 * handler, and passes the raw reply to the base ProcessResponse together with a freshly created
 * response object. Async methods return the processed value, while callback methods hand their
 * callback to ProcessResponse instead. On an exception, ReportFailure records it against the
 * route, and that fresh response is returned or passed to InvokeCallback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Models.Storage;
using Zennorio.Client.Models.Svc;

namespace App
{
    /// <summary>
    /// All request plumbing comes from ServiceHandlerBase, and the class declares no fields of its
    /// own, so calls share state only through the base members such as CommunicationStatus.
    /// </summary>
    internal class StoreClient : ServiceHandlerBase
    {
        /// <summary>
        /// Passes every dependency unchanged to the base; option defaults to false and is not read
        /// in this class.
        /// </summary>
        internal StoreClient(ApiClientBase apiClient, ICommunicationStatus communicationStatus, IErrorReporter errorReporter, IUserSession userSession, bool option = false)
            : base(apiClient, communicationStatus, errorReporter, userSession, option)
        {
        }

        /// <summary>
        /// Awaits the SKU reply and returns the processed SkuResponse, or the response object given
        /// to ReportFailure if anything throws.
        /// </summary>
        public async Task<SkuResponse> GetSkusAsync()
        {
            SkuResponse result;
            // Each method uses two different table entries: this one is the route given to
            // ProcessResponse and ReportFailure, while a separate entry is passed to SendRequest.
            var route = StringTable.GetString(1081515);
            // Created before the call so that the catch block has a non-null object to return even
            // when no reply is produced.
            var response = new SkuResponse();
            var parameters = new List<NamePair>();
            // Both query parameters are built from the same Session.RetryCount value.
            parameters.Add(new NamePair(StringTable.GetString(1081524), global::App.AppContext.Services.Session.RetryCount.ToString()));
            parameters.Add(new NamePair(StringTable.GetString(1081539), global::App.AppContext.Services.Session.RetryCount.ToString()));
            // Only this method sends a query list; both bool flags are false and no request body
            // is attached.
            var handler = this.SendRequest(StringTable.GetString(1081507), parameters, false, false, null);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                // If Handle or ProcessResponse throws, control jumps to the catch block, so result
                // is always assigned before the return.
                var apiResponse = await handler.Handle<SkuResponse>();
                result = this.ProcessResponse<SkuResponse>(apiResponse, response, route, null, true, null);
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                // The caller gets a response object rather than an exception, so it has to detect
                // failure from that object's contents.
                result = response;
            }

            return result;
        }

        /// <summary>
        /// Starts the use-item request and reports the result through the callback instead of
        /// returning a task.
        /// </summary>
        public void UseItem(ResultCallback<UseItemResponse> callback)
        {
            var route = StringTable.GetString(1082242);
            var response = new UseItemResponse();
            // No request body is sent, yet the first flag is true, unlike GetSkusAsync and the
            // catalog lookups.
            var handler = this.SendRequest(StringTable.GetString(1082260), null, true, false, null);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                // Handle is given a continuation instead of being awaited, so the method can
                // return before the reply arrives; only exceptions thrown out of the Handle call
                // itself reach the catch block.
                handler.Handle<UseItemResponse>(apiResponse =>
                {
                    this.ProcessResponse<UseItemResponse>(apiResponse, response, route, callback, true, null);
                    // Data and PlayerInventory are both null-checked before dispatch, and the
                    // inventory is dispatched only after ProcessResponse has been handed the
                    // callback.
                    if (apiResponse.Data != null && apiResponse.Data.PlayerInventory != null)
                    {
                        this.DispatchResponse<PlayerInventoryResponse>(apiResponse.Data.PlayerInventory, apiResponse.Data);
                    }
                });
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                // On failure the callback still receives the response object that was passed to
                // ReportFailure.
                this.InvokeCallback<UseItemResponse>(response, callback);
            }
        }

        /// <summary>
        /// Same flow as UseItem, including the inventory dispatch; only the two table entries for
        /// the route and the request differ.
        /// </summary>
        public void UseItemAndSync(ResultCallback<UseItemResponse> callback)
        {
            var route = StringTable.GetString(1082322);
            var response = new UseItemResponse();
            var handler = this.SendRequest(StringTable.GetString(1082291), null, true, false, null);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<UseItemResponse>(apiResponse =>
                {
                    this.ProcessResponse<UseItemResponse>(apiResponse, response, route, callback, true, null);
                    if (apiResponse.Data != null && apiResponse.Data.PlayerInventory != null)
                    {
                        this.DispatchResponse<PlayerInventoryResponse>(apiResponse.Data.PlayerInventory, apiResponse.Data);
                    }
                });
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<UseItemResponse>(response, callback);
            }
        }

        /// <summary>
        /// Sends a receipt for validation and reports a plain ResponseBase through the callback.
        /// </summary>
        public void ValidateReceipt(string receipt, ResultCallback<ResponseBase> callback)
        {
            var route = StringTable.GetString(1082360);
            var response = new ResponseBase();
            var request = new ValidateReceiptRequest();
            // The receipt is XML-escaped with EscapeXml before it is placed in the request.
            request.Receipt = ApiClientBase.EscapeXml(receipt);
            var handler = this.SendRequest(StringTable.GetString(1081344), null, true, false, request);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                // The callback is wrapped in a lambda that uses a null-conditional invoke, so a
                // null callback is skipped on this success path.
                handler.Handle<ResponseBase>(apiResponse =>
                    this.ProcessResponse<ResponseBase>(apiResponse, response, route, result => callback?.Invoke(result), true, null));
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<ResponseBase>(response, callback);
            }
        }

        /// <summary>
        /// Takes productId first, the reverse of ValidateReceiptAsync, and escapes only the
        /// receipt; the product id goes into the request unescaped.
        /// </summary>
        public async Task<ResponseBase> ValidateProductReceiptAsync(string productId, string receipt)
        {
            ResponseBase result;
            var route = StringTable.GetString(1081577);
            var response = new ResponseBase();
            var request = new ValidateReceiptRequest()
            {
                PurchasedProductId = productId,
                Receipt = ApiClientBase.EscapeXml(receipt)
            };
            var handler = this.SendRequest(StringTable.GetString(1081585), null, true, false, request);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                var apiResponse = await handler.Handle<ResponseBase>();
                result = this.ProcessResponse<ResponseBase>(apiResponse, response, route, null, true, null);
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                result = response;
            }
            finally
            {
                // The finally block clears the communication flag on both the success path and the
                // failure path before the result is returned.
                this.CommunicationStatus.IsCommunicating = false;
            }

            return result;
        }

        /// <summary>
        /// Escapes both the receipt and productId, uses its own pair of table entries, and
        /// otherwise matches ValidateProductReceiptAsync, including the finally reset.
        /// </summary>
        public async Task<ResponseBase> ValidateReceiptAsync(string receipt, string productId)
        {
            ResponseBase result;
            var route = StringTable.GetString(1081631);
            var response = new ResponseBase();
            var request = new ValidateReceiptRequest()
            {
                Receipt = ApiClientBase.EscapeXml(receipt),
                PurchasedProductId = ApiClientBase.EscapeXml(productId)
            };
            var handler = this.SendRequest(StringTable.GetString(1081637), null, true, false, request);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                var apiResponse = await handler.Handle<ResponseBase>();
                result = this.ProcessResponse<ResponseBase>(apiResponse, response, route, null, true, null);
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                result = response;
            }
            finally
            {
                this.CommunicationStatus.IsCommunicating = false;
            }

            return result;
        }

        /// <summary>
        /// Fetches chat upgrades with no body and both flags false, then delivers a
        /// ChatUpgradesResponse through the callback.
        /// </summary>
        public void GetChatUpgrades(ResultCallback<ChatUpgradesResponse> callback)
        {
            var route = StringTable.GetString(1081398);
            var response = new ChatUpgradesResponse();
            var handler = this.SendRequest(StringTable.GetString(1081390), null, false, false, null);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<ChatUpgradesResponse>(apiResponse =>
                    this.ProcessResponse<ChatUpgradesResponse>(apiResponse, response, route, callback, true, null));
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<ChatUpgradesResponse>(response, callback);
            }
        }

        /// <summary>
        /// Identical to GetChatUpgrades apart from its two table entries, and it delivers the same
        /// ChatUpgradesResponse type.
        /// </summary>
        public void GetChatUpgradeOptions(ResultCallback<ChatUpgradesResponse> callback)
        {
            var route = StringTable.GetString(1081441);
            var response = new ChatUpgradesResponse();
            var handler = this.SendRequest(StringTable.GetString(1081414), null, false, false, null);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<ChatUpgradesResponse>(apiResponse =>
                    this.ProcessResponse<ChatUpgradesResponse>(apiResponse, response, route, callback, true, null));
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<ChatUpgradesResponse>(response, callback);
            }
        }

        /// <summary>
        /// Buys a game item and reads the reply as a ChatUpgradesResponse, the same type the chat
        /// upgrade lookups use.
        /// </summary>
        public void PurchaseGameItem(int gameItemId, GameItemEnum gameItemType, InGameCurrencyEnum currencyType, ResultCallback<ChatUpgradesResponse> callback)
        {
            var route = StringTable.GetString(1081458);
            var response = new ChatUpgradesResponse();
            // Both enums are sent as their underlying int values, so renumbering either enum
            // changes what the server receives.
            var request = new PurchaseGameItemRequest()
            {
                CurrencyTypeId = (int)currencyType,
                GameItemId = gameItemId,
                GameItemType = (int)gameItemType,
            };
            var handler = this.SendRequest(StringTable.GetString(1081475), null, true, false, request);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<ChatUpgradesResponse>(apiResponse =>
                    this.ProcessResponse<ChatUpgradesResponse>(apiResponse, response, route, callback, true, null));
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<ChatUpgradesResponse>(response, callback);
            }
        }

        /// <summary>
        /// quantity is copied into the request without any check here, so zero or negative values
        /// are sent as given.
        /// </summary>
        public void PurchaseConsumable(int consumableItemId, int quantity, InGameCurrencyEnum currencyType, ResultCallback<BuyConsumableResponse> callback)
        {
            var route = StringTable.GetString(1082052);
            var response = new BuyConsumableResponse();
            var request = new PurchaseConsumableRequest()
            {
                ConsumableItemId = consumableItemId,
                Quantity = quantity,
                CurrencyType = (int)currencyType
            };
            var handler = this.SendRequest(StringTable.GetString(1082066), null, true, false, request);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<BuyConsumableResponse>(apiResponse =>
                    this.ProcessResponse<BuyConsumableResponse>(apiResponse, response, route, callback, true, null));
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<BuyConsumableResponse>(response, callback);
            }
        }

        /// <summary>
        /// Sends no body with both flags false, and shares BuyUpgradeResponse with PurchaseUpgrade,
        /// so both callbacks receive the same response type.
        /// </summary>
        public void RequestUpgradeCatalog(ResultCallback<BuyUpgradeResponse> callback)
        {
            var route = StringTable.GetString(1082125);
            var response = new BuyUpgradeResponse();
            var handler = this.SendRequest(StringTable.GetString(1082107), null, false, false, null);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<BuyUpgradeResponse>(apiResponse =>
                    this.ProcessResponse<BuyUpgradeResponse>(apiResponse, response, route, callback, true, null));
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<BuyUpgradeResponse>(response, callback);
            }
        }

        /// <summary>
        /// Sends the upgrade id and the currency enum's int value in the request, then reports a
        /// BuyUpgradeResponse through the callback.
        /// </summary>
        public void PurchaseUpgrade(int upgradeId, InGameCurrencyEnum currencyType, ResultCallback<BuyUpgradeResponse> callback)
        {
            var route = StringTable.GetString(1082141);
            var response = new BuyUpgradeResponse();
            var request = new PurchaseUpgradeRequest()
            {
                UpgradeId = upgradeId,
                CurrencyType = (int)currencyType
            };
            var handler = this.SendRequest(StringTable.GetString(1082134), null, true, false, request);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<BuyUpgradeResponse>(apiResponse =>
                    this.ProcessResponse<BuyUpgradeResponse>(apiResponse, response, route, callback, true, null));
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<BuyUpgradeResponse>(response, callback);
            }
        }

        /// <summary>
        /// Fetches the current cube-to-credit rate and, when the reply has data, also publishes it
        /// through DispatchResponse.
        /// </summary>
        public void GetExchangeRate(ResultCallback<ExchangeRateResponse> callback)
        {
            var route = StringTable.GetString(1082181);
            var response = new ExchangeRateResponse();
            var handler = this.SendRequest(StringTable.GetString(1082170), null, false, false, null);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<ExchangeRateResponse>(apiResponse =>
                {
                    this.ProcessResponse<ExchangeRateResponse>(apiResponse, response, route, callback, true, null);
                    if (apiResponse.Data != null)
                    {
                        // The refresh stamp is set ten seconds before the current UTC time; for
                        // example, a reply handled at 12:00:10 UTC is recorded as refreshed at
                        // 12:00:00.
                        this.DispatchResponse<CubesToCreditsExchangeRate>(new CubesToCreditsExchangeRate()
                        {
                            ExchangeRate = apiResponse.Data.CubeToQreditRate,
                            ExchangeRefreshUtc = DateTime.UtcNow.AddSeconds(-10d)
                        }, apiResponse.Data);
                    }
                });
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                this.InvokeCallback<ExchangeRateResponse>(response, callback);
            }
        }

        /// <summary>
        /// expectedRate is sent as ExpectedCubeToQreditRate along with the cube count, and the rate
        /// dispatched afterwards comes from the reply, not from this argument.
        /// </summary>
        public void ExchangeCubesForQredits(int numberOfCubes, int expectedRate, ResultCallback<ExchangeCubesForQreditsResponse> callback)
        {
            var route = StringTable.GetString(1082228);
            var response = new ExchangeCubesForQreditsResponse();
            var request = new ExchangeCubesForQreditsRequest()
            {
                NumberOfCubesToExchange = numberOfCubes,
                ExpectedCubeToQreditRate = expectedRate
            };
            var handler = this.SendRequest(StringTable.GetString(1082197), null, true, false, request);

            this.CommunicationStatus.IsCommunicating = true;
            try
            {
                handler.Handle<ExchangeCubesForQreditsResponse>(apiResponse =>
                {
                    this.ProcessResponse<ExchangeCubesForQreditsResponse>(apiResponse, response, route, callback, true, null);
                    if (apiResponse.Data != null)
                    {
                        // Dispatches the same CubesToCreditsExchangeRate shape as GetExchangeRate
                        // with the same ten-second back-dated stamp, so listeners see a rate
                        // update after each exchange whose reply has data.
                        this.DispatchResponse<CubesToCreditsExchangeRate>(new CubesToCreditsExchangeRate()
                        {
                            ExchangeRate = apiResponse.Data.CubeToQreditRate,
                            ExchangeRefreshUtc = DateTime.UtcNow.AddSeconds(-10d)
                        }, apiResponse.Data);
                    }
                });
            }
            catch (Exception ex)
            {
                this.ReportFailure(route, ex, response, null);
                // On failure the callback still receives the response object that was passed to
                // ReportFailure, and no rate is dispatched.
                this.InvokeCallback<ExchangeCubesForQreditsResponse>(response, callback);
            }
        }
    }
}
