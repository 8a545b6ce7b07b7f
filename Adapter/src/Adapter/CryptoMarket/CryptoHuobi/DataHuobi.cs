/*
 * Connects the Huobi exchange to the shared crypto adapter. It builds HuobiRequest calls, passes
 * the raw response strings to HuobiDataConverter, and writes the results into LoadHisrotyTick
 * objects held in the inherited data_collection. UpdateSecuritiesInfoM must add a pair to
 * data_collection before UpdateOrderBook can find that pair by symbol, because updates only reach
 * registered entries. GetTiks chains a ticker read, a bid/ask update and a five-level order book
 * fetch. Order placement and cancellation send keyed requests built from ParamOfTransactionModel.
 * When the reply holds an error marker, they send a notice on a background thread and throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using Adapter.CryptoMarket.CryptoBase;
using Adapter.CryptoMarket.CryptoBinance.Models.Enum;
using Adapter.CryptoMarket.CryptoExmo.Json;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.CryptoMarket.CryptoHuobi.Json;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Newtonsoft.Json;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
namespace Adapter.CryptoMarket.CryptoHuobi
{
    public class DataHuobi : CryptoApiClient
    {
        private static long _nounce;
        private HuobiClass _exchange;
        private string _classCode;
        private string _publicApiUrl;
        private List<LoadHisrotyTick> _datacollection;
        private double nonce;
        /// <summary>
        /// Last server time stored by SetTime; default(DateTime) means no time has been stored yet,
        /// so the first call records no gap.
        /// </summary>
        private DateTime _lastTimeUpdate;
        /// <summary>
        /// Rolling millisecond gaps between successive server times, trimmed by SetTime and
        /// averaged by GetServerTime into the offset passed to the converter.
        /// </summary>
        private List<double> _difTimeList;
        /// <summary>
        /// Depth handed to GetTiks or GetHistoricalData, stored only after the request for that
        /// call has finished.
        /// </summary>
        private int Deep;

        public List<LoadHisrotyTick> DataLoadHisrotyTicks
        {
            get
            {
                return _datacollection;
            }
            set
            {
                _datacollection = value;
            }
        }
        /// <summary>
        /// Keeps the exchange so PostNewOrder can read its data_collection and its Name for error
        /// notices; the base class receives the same object.
        /// </summary>
        public DataHuobi(HuobiClass exchange) : base(exchange)
        {
            _exchange = exchange;
            _difTimeList = new List<double>();
        }

        /// <summary>
        /// Formats a concatenated pair for Huobi request parameters and for Symbol matching in
        /// UpdateOrderBook; callers concatenate SecondAsset before FirstAsset.
        /// </summary>
        private string ToSymbol(string pair)
        {
            return DralaTec.Controller.Transformer.SecurityToStringForQHuobi(pair);
        }
        private string ToPair(string symbol)
        {
            return DralaTec.Controller.Transformer.SecurityPair(symbol);
        }

        /// <summary>
        /// Passes null to the inherited ConvertData, so the result depends entirely on how that
        /// base method handles a missing response.
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            return ConvertData(null);
        }

        /// <summary>
        /// Requests symbol info for one pair and hands the raw reply to UpdateSecuritiesInfoM,
        /// which does the parsing and the registration.
        /// </summary>
        public void UpdateSecuritiesInfo(LoadHisrotyTick pair, bool useProxy)
        {
            var request = new HuobiRequest();
            var result = request.GetGetSymbolsResponse(new Dictionary<string, string>()
            {
                {"symbol", ToSymbol(pair.SecondAsset + pair.FirstAsset) }
            }, useProxy);
            UpdateSecuritiesInfoM(result, pair);
            
        }
        /// <summary>
        /// On the ticker error marker the reply is logged and nothing changes. Otherwise every data
        /// entry whose uppercased base-currency equals pair.SecondAsset sets the pair's amount and
        /// price steps from its precision fields and adds the pair to data_collection. No existence
        /// check is made, so a repeated call registers the pair again.
        /// </summary>
        public void UpdateSecuritiesInfoM(string resp, LoadHisrotyTick pair)
        {
            var tickerLogger = LogManager.GetLogger("HuobiUpdateSecuritiesInfo");
            tickerLogger.Info("Func: Response, asd: {0}", resp);
            if (resp.ToLower().Contains(DralaTec.Controller.Constants.Exceptions.ExceptionTickersAdapter))
            {
                tickerLogger.Error(resp);
                return;
            }
            var jarray = HuobiDataConverter.GetResultArray(resp, "data", "base-currency");
            tickerLogger.Info("Asd: {0}", jarray);
            // A null array leaves the pair without step values and unregistered.
            if(jarray != null)
            foreach (var t in jarray)
            {
                // SecondAsset is compared as given, so it only matches if it is already uppercase.
                if (HuobiDataConverter.GetValue(t, "base-currency").ToUpper().Equals(pair.SecondAsset))
                {
                    pair.AmountMinStep = BelbeNor.Controller._Controller.CalculateTheValue(HuobiDataConverter.GetValue(t, "amount-precision"));
                    pair.PriceMinStep = BelbeNor.Controller._Controller.CalculateTheValue(HuobiDataConverter.GetValue(t, "price-precision"));
                    data_collection.Add(pair);
                }

            }
        }

        /// <summary>
        /// Adds the gap between the previous stored time and the date, then stores the date; the
        /// first call only stores the date.
        /// </summary>
        private void SetTime(DateTime date)
        {
            if (_lastTimeUpdate != default(DateTime))
                _difTimeList.Add(date.Subtract(_lastTimeUpdate).TotalMilliseconds);
            _lastTimeUpdate = date;
            // Trimming after the add keeps at most nine gaps: the add that makes Count 10 is
            // followed by dropping the oldest gap.
            if (_difTimeList.Count == 10)
            {
                _difTimeList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Averages the stored gaps into an offset for the converter, then feeds the converted time
        /// back into SetTime, so each call shapes the offset of the next.
        /// </summary>
        public void GetServerTime()
        {
            var request = new HuobiRequest();
            var resp = request.GetGetTimeServerResult();
            var dif = 0;
            foreach (var idx in _difTimeList)
            {
                // Each gap is truncated to whole milliseconds before summing; gaps of 1000.7 and
                // 999.4 sum to 1999 and average 999.5.
                dif += (int)idx;
            }
            // While the list is empty, an offset of zero is passed on to the converter.
            var result = HuobiDataConverter.RequestServerTime(resp, _difTimeList.Count == 0 ? 0d : (double)((double)dif / _difTimeList.Count));
            SetTime(result);
        }

        public bool CheckDifTime()
        {
            return true;
        }


        /// <summary>
        /// The ticker symbol is built here by lowercasing both assets rather than through ToSymbol.
        /// The bid/ask row is added first, then a five-level book is requested regardless of deep,
        /// and deep is stored last.
        /// </summary>
        public void GetTiks(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            var request = new HuobiRequest();
            string resp = "";

            resp = request.GetPairTicker(pair.SecondAsset.ToLower() + pair.FirstAsset.ToLower());
            UpdateTick(resp, pair);
            GetOrderBook(pair, 5, useProxy);
            Deep = deep;
        }

        /// <summary>
        /// Skips the update after logging when the reply holds the ticker error marker; otherwise
        /// only the first converted row is added and UpdateLastData marks the pair as freshly
        /// updated.
        /// </summary>
        private void UpdateTick(string resp, LoadHisrotyTick pair)
        {
            var tickerLogger = LogManager.GetLogger("UpdateHuobiTick");
            if (resp.ToLower().Contains(DralaTec.Controller.Constants.Exceptions.ExceptionTickersAdapter))
            {
                tickerLogger.Error(resp);
                return;
            }

            var ts = HuobiDataConverter.ConvertOnlyBidAskData(resp);
            pair.AddSecurity(ts[0]);
            pair.UpdateLastData = true;
        }

        /// <summary>
        /// Requests the step0 book at the caller's depth; the local time taken after the reply
        /// arrives is passed on as the update time.
        /// </summary>
        public void GetOrderBook(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            var request = new HuobiRequest();

            string resp = "";

            resp = request.GetOrderBookResponse(new Dictionary<string, string>()
            {
                {"symbol", ToSymbol(pair.SecondAsset + pair.FirstAsset)},
                {"type", "step0"}
            }, deep, useProxy);
            var t = DateTime.Now;

            // The same ToSymbol string is the key that UpdateOrderBook compares with each Symbol
            // in data_collection.
            UpdateOrderBook(resp, ToSymbol(pair.SecondAsset + pair.FirstAsset), t);

        }

        /// <summary>
        /// Only the first registered pair with an equal Symbol is updated; when none matches, the
        /// response is not converted at all.
        /// </summary>
        public void UpdateOrderBook(string resp, string pair, DateTime curTime)
        {
            var asd = this.data_collection.Where(idx => idx.Symbol.Equals(pair));
            var currentLoadHisrotyTick = asd.FirstOrDefault();
            if (currentLoadHisrotyTick != null)
                currentLoadHisrotyTick.UpdateOrderBook(



                     HuobiDataConverter.ConvertOnlyOrderBookData(resp),

                curTime);
        }

        /// <summary>
        /// Builds an empty price map, so pair.Securities receives whatever DataOrderBooksToList
        /// produces for no input.
        /// </summary>
        public void GetHistoricalData(LoadHisrotyTick pair, int deep)
        {
            var resp = new Dictionary<string, decimal>
            {
            };
            List<ISecurity> ts = new List<ISecurity>();

            DataOrderBooksToList(resp, ref ts);
            pair.Securities.AddRange(ts);
            Deep = deep;
        }
        /// <summary>
        /// Finds the registered pair whose Symbol equals trade.SecondAsset and asks
        /// _Controller.Price for a volume and price, using the latest security's bid, ask and
        /// volumes. With no matching pair, FirstOrDefault yields (0, 0) and the division below
        /// throws DivideByZeroException.
        /// </summary>
        public string PostNewOrder(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, ParamOfTransactionModel param)
        {

            var request = new HuobiRequest();
            var volume = 0m;
            var price = 0m;

            (volume, price) =
                   _exchange.data_collection.Where(idx => idx.Symbol.Equals(trade.SecondAsset)).Select(idx =>
                       DralaTec.Controller._Controller.Price(DralaTec.Controller.Transformer.ReWardTimeTickForHuobi(idx.Securities.Last().Updated.ToString()), param.PublicApi, param.SecretApi,
                           DralaTec.Controller.Transformer.PairToBirgaFormat(trade.SecondAsset) + "_" +
                           DralaTec.Controller.Transformer.PairToBirgaFormat(trade.FirstAsset), idx.Securities.Last().VolAsk, idx.Securities.Last().Ask
                           , idx.Securities.Last().Bid, idx.Securities.Last().VolBid, trade.EnterTime, param.ProxyOn, param.ProxyIp,
                           param.ProxyLogin, param.ProxyPort, param.ProxyPassword, param.DSignature, param.SlippageType, 5, 15)).FirstOrDefault();

            // Divides the volume by the price before step rounding; a volume of 100 at price 25
            // gives 4.
            volume = volume / price;

            // Price and amount are rounded by the controller's step helpers and written with
            // invariant culture, so the decimal separator is a dot. Position "Buy" maps to
            // buy-limit and any other value to sell-limit.
            var result = request.PostNewOrderSync(new Dictionary<string, string>()
            {
                {"symbol", trade.SecondAsset.ToLower() +  trade.FirstAsset.ToLower()  },
                {"price", DralaTec.Controller._Controller.PriceToMinPriceStep(trade.SecondAsset, price).ToString(CultureInfo.InvariantCulture) },
                {"source", "android" },
                {"amount", DralaTec.Controller._Controller.VolToMinPriceStep(trade.Security, volume, param.PublicApi, param.SecretApi, param.SlippageType).ToString(CultureInfo.InvariantCulture) },
                {"type", trade.Position.Equals("Buy") ? "buy-limit" : "sell-limit" }
            }, 15, param.ProxyOn, param.ProxyIp, param.ProxyPort, param.ProxyLogin, param.ProxyPassword, param.PublicApi, param.SecretApi);
            // The notice runs on its own thread so the throw below is not held up by message
            // delivery; the exception text carries the raw reply.
            if (result.Contains(DralaTec.Controller.Constants.Exceptions.ExceptionHuobiPlace))
            {
                new Thread(() =>
                {
                    DralaTec.Helper.HelperMessageAuth.SendMessageException(_exchange.Name, _exchange.Name + " \n" + result, param.TokenTelegram, param.RecepientTelegramId);
                }).Start();
                throw new ArgumentNullException($"Huobi. Error: {result}");

            }
            return result;
        }

        /// <summary>
        /// Looks up the local order with the same my_order_id, the placed status string, and an
        /// exchange type of Huobi or containing Zero, and sends its NumberUserOrder as order-id.
        /// With no match, FirstOrDefault returns null and reading NumberUserOrder throws
        /// NullReferenceException. An error marker in the reply triggers the same background notice
        /// and throw as PostNewOrder.
        /// </summary>
        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            var request = new HuobiRequest();

            var result = request.GetCancelOrderResponseSync(new Dictionary<string, string>()
            {
                {"order-id",DralaTec.Controller._Controller.Orders.Where(idx => idx.my_order_id == trade.my_order_id && idx.Status.Equals("Выставлена") && (idx.ExchangeType.Equals("Huobi") || idx.ExchangeType.Contains("Zero")))
                    .FirstOrDefault().NumberUserOrder.ToString() },

            }, 15, param.PublicApi, param.SecretApi);
            if (result.Contains(DralaTec.Controller.Constants.Exceptions.ExceptionHuobiClear))
            {
                new Thread(() =>
                {
                    DralaTec.Helper.HelperMessageAuth.SendMessageException(_exchange.Name, _exchange.Name + " \n" + result, param.TokenTelegram, param.RecepientTelegramId);
                }).Start();
                throw new ArgumentNullException($"Huobi. Error: {result}");

            }
        }

        /// <summary>
        /// Sends order-id 0 with the caller's limit and returns the orders HuobiDataConverter reads
        /// from the reply.
        /// </summary>
        public List<Orders> GetCancelOrders(string key, string secret, int limit)
        {
            var request = new HuobiRequest();
            var result = request.GetGetCancelAllOrdersResponse(new Dictionary<string, string>
            {
                {"order-id",  "0"}
            }, limit, false);

            return HuobiDataConverter.InfoCancelOrdersModel(result);
        }

        public List<Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            var request = new HuobiRequest();
            var result = request.GetOpenedOrdersResponse(new Dictionary<string, string>
            {

            }, 5, false);
            return null;
        }

        public List<Deal> GetUserDeals(string key, string secret, string symbols, int limit)
        {
            var request = new HuobiRequest();
            return null;
        }

        /// <summary>
        /// The request receives the secret key before the public key; the converter fills the new
        /// list in place, and that list is returned.
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            var request = new HuobiRequest();
            var result = request.GetAccountInfoResponse(new Dictionary<string, string>(), 15, false, secKey, pubKey);
            var asd = new List<SecPosition>();

            HuobiDataConverter.ConvertSecPositionJsonToCollection(result, asd);

            return asd;
        }
        /// <summary>
        /// Currency and transport names pass through WithdrawN, and the amount uses invariant
        /// formatting. result, error and task_id are read dynamically from the JSON reply. The
        /// model's Ev callback, when set, decides IsSucess from the raw reply; otherwise IsSucess
        /// is true.
        /// </summary>
        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            var request = new HuobiRequest();
            var result = request.Get(withdrawModel.PubKey, withdrawModel.Sign, "/api/v1.1/withdraws/request", new Dictionary<string, string>
            {
                  {"comment", $"test by Alex"},
                        {"account", $""},
                        {"amount", FormattableString.Invariant($"{withdrawModel.Qtty}")},
                        {"currency", $"{WithdrawN(withdrawModel.Currency)}"},
                        {"address", $"{withdrawModel.Address}"},
                        {"invoice", $"{withdrawModel.Invoice}"},
                        {"transport", WithdrawN(withdrawModel.ShortNet)},

            });
            var json = JsonConvert.DeserializeObject<dynamic>(result);

            return new WithdrawExmoModel()
            {
                Result = json.result,
                Error = json.error,
                WithdrawId = json.task_id,
                IsSucess = withdrawModel.Ev is null ? true : withdrawModel.Ev.Invoke(result),
                Response = result
            };
        }

        /// <summary>
        /// Maps known tickers to network names. Matching is case-sensitive, so any other value,
        /// including a lowercase ticker, comes back unchanged; the default label's position among
        /// the cases has no effect.
        /// </summary>
        private string WithdrawN(string orig)
        {
            switch (orig)
            {
                case "USDT":
                    return "tether";
                case "BCH":
                    return "bitcoincash";
                case "DASH":
                    return "dash";
                case "LTC":
                    return "litecoin";
                case "BTC":
                    return "bitcoin";
                case "ETH":
                    return "ethereum";
                default:
                    return orig;
                case "XMR":
                    return "monero";
                case "ZEC":
                    return "zcash";
                case "XRP":
                    return "ripple";
                case "ETC":
                    return "ethereumclassic";
                case "OMNI":
                    return "btc_omni";
                case "TRX":
                    return "tron";
            }
        }
        /// <summary>
        /// Requests asset info for the lowercased currency and passes the raw reply to the
        /// inherited WithdrawalA.
        /// </summary>
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            var request = new HuobiRequest();
            var result = request.GetGetAssetsResponse(new Dictionary<string, string>
            {
                {"currency",withdrawModel.Currency.ToLower() }
            }, 15, true);
            var json = JsonConvert.DeserializeObject<dynamic>(result);
            WithdrawalA(withdrawModel, result);
        }

        public override void DoSign(ref HttpWebRequest wr, ref string parameters, string endpoint, string pubKey, string secKey)
        {
        }

        /// <summary>
        /// Dispatches a raw response by request kind. GetBidAsk adds the first converted row and
        /// flags fresh data, as UpdateTick does but without its error-marker check. GetOrderBook
        /// passes the converted book with curTime to the pair. Any other kind is ignored.
        /// </summary>
        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {
            switch (typeRequest)
            {
                case "GetBidAsk":

                    history.AddSecurity(HuobiDataConverter.ConvertOnlyBidAskData(result)[0]);
                    history.UpdateLastData = true;
                    break;
                case "GetOrderBook":
                    history.UpdateOrderBook(HuobiDataConverter.ConvertOnlyOrderBookData(result), curTime);
                    break;
                default:
                    break;


            }
        }
    }

}
