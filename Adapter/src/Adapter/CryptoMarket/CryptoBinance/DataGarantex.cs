/*
 * Connects a trading adapter to a crypto exchange's REST API. It reads the market list into the
 * exchange object's security records and pulls trade data into a `LoadHisrotyTick` with throttling
 * between requests. It also folds candle arrays into a pair's history, places and cancels orders,
 * and reads open orders, deals and balances. All methods share the `_exchange` object: they bump
 * its request counter, write its status text and read its security lists and settings. The static
 * nonce fields and `_lock` are shared by every instance. Signed calls go through `ApiQuery` (GET
 * with a fresh nonce) or `ApiQueryOrder` (POST form body), and both retry when a request fails.
 */
namespace Adapter.CryptoMarket.CryptoBinance
{
    #region

    using Adapter.Model;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using DralaTec.Candles;
    using DralaTec.Model.OrderAndStopOrderModels;
    using BelbeNor;
    using BelbeNor.Enams;
    using BelbeNor.Models.TimeFrameTransformModel;
    using BelbeNor.Table;
    using BelbeNor.Table.TableClass;

    #endregion

    /// <summary>The data crypto a.</summary>
    public class DataGarantex : RequestCryptoAsync
    {
        #region Fields

        /// <summary>The _exchange.</summary>
        private GarantexClass _exchange;

        /// <summary>The _class code.</summary>
        private string _classCode;

        /// <summary>The load history ticks.</summary>
        private List<LoadHisrotyTick> _loadHisrotyTicks;

        /// <summary>The _deep.</summary>
        private int Deep;

        /// <summary>The _last time request history.</summary>
        private DateTime _lastTimeRequestHistory;

        /// <summary>The _dif time list.</summary>
        private List<double> _difTimeList;

        /// <summary>The _url.</summary>
        private string _url;

        /// <summary>The _nounce.</summary>
        private static long _nounce;

        /// <summary>The _lock.</summary>
        private static readonly object _lock = new object();

        /// <summary>The last nonce sent by ApiQuery.</summary>
        private static long _queryNonce;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="DataGarantex"/> class.</summary>
        /// <param name="exchange">The exchange.</param>
        public DataGarantex(GarantexClass exchange)
        {
            // Kept for the instance's whole life; nearly every method reads settings from it or
            // writes counters and status text to it.
            this._exchange = exchange;
            // Every endpoint URL is built by appending an endpoint name, and sometimes a query, to
            // this base.
            this._url = "https://api.garantex.io/api/v2/";
            // Filled by UpdateTick with one gap value per accepted tick and averaged there, across
            // all calls on this instance.
            this._difTimeList = new List<double>();
        }

        #endregion

        #region Public Properties

        /// <summary>Gets or sets the load history ticks.</summary>
        public List<LoadHisrotyTick> DataLoadHisrotyTicks
        {
            get => this._loadHisrotyTicks;

            set => this._loadHisrotyTicks = value;
        }

        #endregion

        #region Public Methods and Operators
        /// <summary>Gets the tickers.</summary>
        /// <returns>The <see cref="List"/>.</returns>
        public List<ISecurity> GetTickers()
        {
            // Two passes over the exchange's known securities: the first copies subscription
            // settings, the second copies history-load settings and collects the result.
            var listSec = new List<ISecurity>();
            // The second pass reads this list and also writes TrueNameInstrument back into its
            // entries.
            var listAvalibleSecForLoadHistory = this._exchange.AvalibleInstrumentsForLoadHistory;
            try
            {
                // For each known security, every subscription whose key equals its
                // TrueNameInstrument supplies the loading-set id and download flags.
                foreach (var currentSec in this._exchange.SecuritiesLastUpdateInfo)
                {
                    foreach (var si in this._exchange.SecuritiesForSubscribe.Where(s => currentSec.TrueNameInstrument.Equals(s.Key)).ToArray())
                    {
                        if (si.Key == currentSec.TrueNameInstrument)
                        {
                            currentSec.IdLoadingInfo = si.Value.MyLoadingSet.Id;
                        }

                        // Flags are only raised here, never cleared, so a flag that is already
                        // true stays true.
                        if (si.Value.MyLoadingSet.NeedDownloadLevel2.Equals(true))
                        {
                            currentSec.NeedDownloadLevel2 = true;
                        }

                        if (si.Value.MyLoadingSet.NeedDownloadTicks.Equals(true))
                        {
                            currentSec.NeedDownloadTicks = true;
                        }
                    }
                }
                

                // Each record is cast with `as`, so the second pass relies on every record being a
                // DataGarantexClass.
                foreach (var dataGarantexClass in this._exchange.SecuritiesLastUpdateInfo.Select(tic => tic as DataGarantexClass))
                {
                    foreach (var avaInstr in listAvalibleSecForLoadHistory.Where(avaInstr => dataGarantexClass.UniqueNameInstrument == avaInstr.UniqueNameInMyBase))
                    {
                        // The available instrument takes the market pair id as its true name,
                        // matched on the record's unique name.
                        avaInstr.TrueNameInstrument = dataGarantexClass.Pair;

                        // The loading id is copied only when the two ids are already equal.
                        if (avaInstr.Id == dataGarantexClass.Id)
                        {
                            dataGarantexClass.IdLoadingInfo = avaInstr.Id;
                        }

                        if (avaInstr.NeedDownloadLevel2 == true)
                        {
                            dataGarantexClass.NeedDownloadLevel2 = true;
                        }

                        if (avaInstr.NeedDownloadTicks == true)
                        {
                            dataGarantexClass.NeedDownloadTicks = true;
                        }
                    }

                    // Added whether or not any available instrument matched it.
                    listSec.Add(dataGarantexClass);
                }
            }
            catch (Exception)
            {
            }

            // Any exception in either pass is swallowed; the caller gets the securities added
            // before it, possibly none.
            return listSec;
        }

        /// <summary>The to pair.</summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string ToPair(string symbol)
        {
            // Lower-cases only; for example, "BTCUSD" gives "btcusd". ToSymbol below does the
            // same.
            return symbol.ToLower();
        }

        /// <summary>The to symbol.</summary>
        /// <param name="pair">The pair.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string ToSymbol(string pair)
        {
            return pair.ToLower();
        }

        /// <summary>The update securities info method.</summary>
        /// <param name="useProxy">The use proxy.</param>
        public void UpdateSecuritiesInfo(bool useProxy)
        {
            // Counted before the call, so a failed request still counts toward the per-minute
            // tally.
            _exchange.CountRequestInMinute++;
            // The proxy setting picks ClientHttp; otherwise the plain Http helper is used.
            var resp = useProxy ? ClientHttp.GetAsyncResponse(_url + "markets") : Http.GET(_url + "markets");
            UpdateSecuritiesInfoM(resp);
        }
        #endregion

        #region Methods

        /// <summary>The update securities info m.</summary>
        /// <param name="resp">The resp.</param>
        private void UpdateSecuritiesInfoM(string resp)
        {
            // Builds temporary records from the markets response, then copies their fields into
            // existing records with the same unique name. Markets not already known are not added.
            try
            {
                dynamic respGarantex;
                var gar = new List<DataGarantexClass>();
                // Inner try: if one market fails to convert, the loop stops, but the markets
                // parsed before it are still applied below.
                try
                {
                    respGarantex = JsonConvert.DeserializeObject(resp);
                    foreach (var currentPair in respGarantex)
                    {
                        // Decimals and DecimalsVolume are the character length of the precision
                        // value minus two; a value rendering as "0.001" gives 5 - 2 = 3.
                        // BuyMinAmount and Step both come from min_amount. UniqueNameInstrument is
                        // "base#exchangeName", the key used for matching below.
                        var garSecurityInfo = new DataGarantexClass
                        {
                            Pair = currentPair.id,
                            BuyMinAmount = double.Parse(Convert.ToString(currentPair.min_amount), CultureInfo.InvariantCulture),
                            Step = double.Parse(Convert.ToString(currentPair.min_amount), CultureInfo.InvariantCulture),
                            DecimalsVolume = Convert.ToString(currentPair.amount_precision).Length-2,
                            Decimals = Convert.ToString(currentPair.price_precision).Length-2,
                            TrueNameInstrument = Convert.ToString(currentPair.base_unit).ToUpper(),
                            SecurityType = SecurityType.Crypto,
                            UniqueNameInstrument = string.Format("{0}#{1}", currentPair.base_unit, _exchange.Name),
                            Class = string.Format("{0}_{1}", currentPair.base_unit, currentPair.quote_unit),
                            Board = string.Format("SPBFUT_{0}#{1}", currentPair.base_unit, _exchange.Name),
                        };

                        // Collected without any duplicate check; the matching below takes the
                        // first record with a given unique name.
                        gar.Add(garSecurityInfo);
                    }
                }
                catch (Exception)
                {
                }

                // Ordinal comparison, so unique names that differ only in letter case do not
                // match.
                foreach (var alix in _exchange.SecuritiesLastUpdateInfo)
                {
                    var garSecurityInfo = gar.FirstOrDefault(tic => String.Equals(tic.UniqueNameInstrument, alix.UniqueNameInstrument, StringComparison.Ordinal));
                    if (garSecurityInfo != null)
                    {
                        // The existing record is cast directly, so it must be a DataGarantexClass.
                        var garInfo = (DataGarantexClass)alix;

                        garInfo.BuyMinAmount = garSecurityInfo.BuyMinAmount;
                        garInfo.SecurityType = garSecurityInfo.SecurityType;
                        garInfo.DecimalsVolume = garSecurityInfo.DecimalsVolume;
                        garInfo.Decimals = garSecurityInfo.Decimals;
                        garInfo.Step = garSecurityInfo.Step;
                        garInfo.VolumeStep = garSecurityInfo.VolumeStep;
                        garInfo.TrueNameInstrument = garSecurityInfo.TrueNameInstrument;
                        garInfo.Class = garSecurityInfo.Class;
                        garInfo.Board = garSecurityInfo.Board;
                        garInfo.UniqueNameInstrument = garSecurityInfo.UniqueNameInstrument;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Get History Tick</summary>
        /// <param name="pair">The pair to do.</param>
        /// <param name="deep">The deep.</param>
        /// <param name="useProxy">The use proxy.</param>
        public void GetTiks(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            // Stores the most recent depth passed in.
            if (!Deep.Equals(deep))
            {
                Deep = deep;
            }

            // Read once and used both for the busy guard below and for the fallback id when no
            // request is made.
            var curTime = DateTime.UtcNow;

            // The shared nonce becomes the current Unix time in seconds. Nonce exposes it as text
            // to every instance.
            _nounce = curTime.ToUnixTimeStamp();

            // Waits 2000 ms unless ViewLoadHistoryStatusWarning is true and
            // TypeOtherConnectIsWebMoney is true. In that case it uses the slider value times 1000
            // with a floor of 3000. For example, a slider value of 2 gives 2000, which is raised
            // to 3000, and 5 gives 5000.
            var timeOut = (!_exchange.ViewLoadHistoryStatusWarning).Equals(true) || _exchange.TypeOtherConnectIsWebMoney.Equals(false)
                    ? 2000
                    : (_exchange.SliderTimeOutRequestHistoryMilisecond * 1000) < 3000 ? 3000 : _exchange.SliderTimeOutRequestHistoryMilisecond * 1000;
            string responseFromServer;
            // начал новый запрос. пока к нему не вернемся - другие не делаем
            if (_lastTimeRequestHistory >= curTime)
            {
                // Leaves without a request when the last request stamp is not earlier than this
                // call's start time.
                return;
            }

            // Spins in 1 ms sleeps until timeOut ms have passed since the last request. With the
            // last request at t and a 2000 ms timeout, a call at t+500 waits about 1500 ms. The
            // first call, with the stamp still at its default, passes at once.
            while (DateTime.UtcNow.ToUnixTimeMilliseconds() - _lastTimeRequestHistory.ToUnixTimeMilliseconds() < timeOut)
            {
                Thread.Sleep(1);
            }

            // Stamped after the wait and before the request, so the next call measures its gap
            // from this point.
            _lastTimeRequestHistory = DateTime.UtcNow;

            // Counted only when a request actually goes ahead, past the guard and the wait.
            _exchange.CountRequestInMinute++;
            
            // A depth of -1 fetches the depth endpoint for the pair's Symbol through the proxy or
            // the plain helper.
            if (deep.Equals(-1))
            {
                if (useProxy)
                {
                    responseFromServer = ClientHttp.GetAsyncResponse(string.Format("{0}depth?market={1}", _url, pair.Symbol));
                }
                else
                {
                    var getUrl = string.Format("{0}depth?market={1}", _url, pair.Symbol); 
                    responseFromServer = Http.GET(getUrl);
                }
            }
            else
            {
                // No request is made for any other depth. A one-element JSON array holding the
                // pair's LastTradeId, or the current epoch milliseconds when that id is 0, is
                // passed to UpdateTick in place of a response.
                responseFromServer = string.Format("[\"{0}\"]", pair.LastTradeId.Equals(0)
                        ? Convert.ToString(curTime.TrueEpochTimeSpanMilisecond())
                        : Convert.ToString(pair.LastTradeId));
            }

            // UpdateTick parses the response and updates the pair's tick list and its
            // OutOfTicksHistory flag.
            UpdateTick(responseFromServer, pair);
        }

        /// <summary>The update tick.</summary>
        /// <param name="resp">THe resp.</param>
        /// <param name="pair">The pair.</param>
        private void UpdateTick(string resp, LoadHisrotyTick pair)
        {
            // Parses trades into a list that is strictly increasing in time, flags matches with
            // the pair's live list, decides whether history is exhausted, and hands the ticks to
            // the pair.
            try
            {
                var lstTickHistory = new List<Transaction>();
                dynamic response;
                try
                {
                    // Each element is read as a trade with type, created_at, amount and price
                    // fields. A failure on one element is caught below and skips only that
                    // element.
                    response = JsonConvert.DeserializeObject(resp);
                    // Reference time for the gap measure; it starts at the moment of parsing and
                    // moves forward only on gaps over 5 seconds.
                    var last = DateTimeOffset.UtcNow;
                    foreach (var tick in response)
                    {

                        // если тиков не было - возвращается bools пара истории более не грузим
                        if (tick.GetType() == typeof(bool))
                        {
                            // The return leaves the whole method, so ticks parsed before the
                            // boolean are not handed to the pair.
                            pair.OutOfTicksHistory = true;

                            return;
                        }

                        try
                        {

                            // Transaction Type Normal non insertable!
                            if (tick.type == "SELL")
                            {
                                // Only trades whose type is not SELL continue.
                                continue;
                            }

                            // The id is the trade's Unix second plus one; a trade at second 1000
                            // gets id 1001. Two kept trades in the same second therefore share an
                            // id.
                            var vt = DateTimeOffset.Parse(tick.created_at.ToString()).ToUnixTimeSeconds();
                            var dateTime = DateTimeOffset.Parse(tick.created_at.ToString());

                            var newTick = new Transaction
                            {
                                TransactionId = tick.type == "SELL" ? vt : (vt + 1),
                                MarketTimeTransaction = dateTime.DateTime,//2000-01-01T00:00:00+00:00
                                Amount = Convert.ToDouble(tick.amount),
                                Price = Convert.ToDouble(tick.price),
                                Security = pair,
                            };

                            // A tick is dropped when its id is already kept or its time is not
                            // later than every kept tick. This keeps the list unique by id and
                            // strictly rising in time.
                            if (lstTickHistory.Count > 0)
                            {
                                if (lstTickHistory.Any(transaction => transaction.TransactionId == newTick.TransactionId || transaction.MarketTimeTransaction >= newTick.MarketTimeTransaction))
                                {
                                    continue;
                                }
                            }

                            if (lstTickHistory.Any(transaction => transaction.TransactionId == newTick.TransactionId || transaction.MarketTimeTransaction >= newTick.MarketTimeTransaction))
                            {
                                continue;
                            }

                            // Absolute gap in seconds to the reference. For example, with the
                            // reference at 100 and a tick at 90, the gap is 10, so 10 is recorded
                            // and the reference moves to 90. A next tick at 93 gives a gap of 3,
                            // so 0 is recorded.
                            var last1 = Math.Abs(dateTime.ToUnixTimeSeconds() - last.ToUnixTimeSeconds());
                            if (last1 > 5)
                            {
                                last = dateTime;
                            }

                            _difTimeList.Add(last1 > 5 ? last1 : 0);
                            // The average covers every value this instance has recorded so far,
                            // not just this batch, and is written onto the pair through the tick.
                            newTick.Security.CalculatedCoefOfDifLocalAndServerTime = _difTimeList.Average();
                            lstTickHistory.Add(newTick);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Only when all-ticks mode is off and the exchange is connected and online are new
                // ticks matched against the pair's live list by id.
                if (_exchange.UseAllTicksAdd == false)
                {
                    if (_exchange.IsConnected == true && _exchange.Status == StatusType.Online)
                    {
                        // Held while indexing TransactionsList so that other code using the same
                        // lock cannot change the list mid-scan.
                        lock (pair.TransactionsListLock)
                        {
                            for (var index = 0; index < pair.TransactionsList.Count; index++)
                            {
                                if (lstTickHistory.Count > 0)
                                {
                                    // A new tick whose id equals a live transaction's id is marked
                                    // through SetHistoryTransaction(true); ticks with no match are
                                    // left as they are.
                                    lstTickHistory.FirstOrDefault(test => test.TransactionId.Equals(pair.TransactionsList[index].TransactionId))?.SetHistoryTransaction(true);
                                }
                            }
                        }
                    }
                }

                // The last kept tick has the highest id, since kept ticks rise strictly in time;
                // an empty list gives 0.
                var indBinData = lstTickHistory.Count != 0 ? lstTickHistory[lstTickHistory.Count - 1].TransactionId : 0;

                // History counts as exhausted when nothing was kept or the newest id does not
                // exceed the pair's LastTradeId. For example, a LastTradeId of 1001 and a newest
                // id of 1001 gives true.
                if (pair.LastTradeId >= indBinData || indBinData < 1)
                {
                    pair.OutOfTicksHistory = true;
                }

                // The ticks are handed to the pair even when history was just marked exhausted.
                foreach (var newTick in lstTickHistory)
                {
                    pair.AddTickInAllTickList = newTick;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>The get order book market info.</summary>
        /// <param name="pair">The pair to do.</param>
        /// <param name="deep">The deep.</param>
        /// <param name="useProxy">The use proxy.</param>
        public void GetOrderBook(LoadHisrotyTick pair, int deep, bool useProxy)
        {
        }

        /// <summary>The get historical data.</summary>
        /// <param name="pair">The pair to do.</param>
        /// <param name="deep">The deep.</param>
        public void GetHistoricalData(LoadHisrotyTick pair, int deep)
        {
            // Uses the exchange's proxy setting; the depth value decides inside GetTiks whether a
            // request is made.
            GetTiks(pair, deep, _exchange.UseProxy);
        }

        /// <summary>The update history.</summary>
        /// <param name="pair">The pair to do.</param>
        /// <param name="resp">The resp.</param>
        /// <param name="typeTimeFrame">The type time frame.</param>
        /// <param name="timeFrame">The time frame.</param>
        private void UpdateHistory(LoadHisrotyTick pair, string resp, string typeTimeFrame, int timeFrame)
        {
            try
            {
                // Expects an array of rows read as [time, open, high, low, close, volume]. The one
                // volume value fills both VolBuy and VolSell.
                dynamic resHistory = JsonConvert.DeserializeObject(resp);
                var lstHistory = new List<Candle>();
                try
                {
                    //// список пустой выход!
                    if (resHistory == null)
                    {
                        // A null body leaves both History and OutOfHistory untouched.
                        return;
                    }

                    foreach (var history in resHistory)
                    {
                        var range = new Candle
                        {
                            High = Convert.ToDouble(history[2].Value),
                            Low = Convert.ToDouble(history[3].Value),
                            VolBuy = Convert.ToDouble(history[5].Value),
                            VolSell = Convert.ToDouble(history[5].Value),
                            TimeSeconds = history[0].Value,
                            Close = Convert.ToDouble(history[4].Value),
                            Open = Convert.ToDouble(history[1].Value),
                            IsCompleted = true,
                        };

                        // Within one response, a later row with an already-seen TimeSeconds is
                        // skipped, so the first row wins.
                        if (lstHistory.Count > 0)
                        {
                            if (lstHistory.Exists(vol => vol.TimeSeconds.Equals(range.TimeSeconds)))
                            {
                                continue;
                            }
                        }

                        lstHistory.Add(range);
                    }
                }
                catch (Exception)
                {
                }

                // The first batch becomes the history list itself. Later batches are appended with
                // no check against candles already stored.
                if (pair.History == null)
                {
                    pair.History = lstHistory;
                }
                else if (lstHistory.Count > 0)
                {
                    pair.History.AddRange(lstHistory);
                }

                // Timeframes of 4 and up are re-bucketed. For "Minute", 5 maps to Min5 and any
                // other value maps to Min15, so both 15 and 30 give Min15. An unmatched type
                // string keeps Tick.
                if (timeFrame >= 4 && pair.History?.Count > 0)
                {
                    TimeFrameTransformModel shp = new TimeFrameTransformModel { Candles = pair.History, TelradexTimeFrame = TelradexTimeFrame.Tick };

                    switch (typeTimeFrame)
                    {
                        case "Minute":
                            shp.TelradexTimeFrame = timeFrame.Equals(5) ? TelradexTimeFrame.Min5 : TelradexTimeFrame.Min15;
                            break;

                        case "Hour":
                            shp.TelradexTimeFrame = TelradexTimeFrame.Hour;
                            break;

                        case "Day":
                            shp.TelradexTimeFrame = TelradexTimeFrame.Day;
                            break;
                    }

                    // Spliter returns a model whose candles replace the whole stored history.
                    pair.History = shp.Spliter(shp).Candles.ToList();
                }

                // вернулось 1000 загружаем еще!
                pair.OutOfHistory = resHistory != null && resHistory.Count < 1000;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Reads the server clock from accounts/time into the exchange's ServerTime. The request
        /// itself is outside the try, so its exceptions reach the caller, while a bad or missing
        /// serverTime leaves ServerTime unchanged.
        /// </summary>
        public void GetServerTime()
        {
            var resp = _exchange.UseProxy ? ClientHttp.GetAsyncResponse(_url + "accounts/time") : _exchange.Http.GET(_url + "accounts/time");
            dynamic response;
            try
            {
                response = JsonConvert.DeserializeObject(resp);
                // serverTime is epoch milliseconds; DateTimeOffset's DateTime gives the UTC wall
                // time with an unspecified Kind.
                _exchange.ServerTime = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(Convert.ToString(response?.serverTime), CultureInfo.InvariantCulture)).DateTime;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// No comparison is made; the result is always true.
        /// </summary>
        public bool CheckDifTime()
        {
            return true;
        }

        /// <summary>The get request.</summary>
        /// <param name="Url">The url.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private  string GET(string Url)
        {
            // Adds a 20 ms pause before every call, then routes through the proxy client or the
            // exchange's own Http helper.
            Thread.Sleep(20);
            return _exchange.UseProxy ? ClientHttp.GetAsyncResponse(Url) : _exchange.Http.GET(Url);
        }
        #region KEY
        /// <summary>Gets the nonce.</summary>
        private string Nonce => _nounce.ToString(CultureInfo.InvariantCulture);

        /// <summary>Returns a nonce greater than any returned before.</summary>
        private static string NextNonce()
        {
            // Lock-free increment shared by all instances, giving a value above both the last
            // nonce and the current Unix second. With the last nonce at 1000 and the clock at
            // 1000, the result is 1001; with the clock at 1005, it is 1005. A lost
            // compare-exchange means another thread moved the value, so the loop rereads and tries
            // again.
            long current, next;
            do
            {
                current = Interlocked.Read(ref _queryNonce);
                next = Math.Max(current + 1, DateTime.UtcNow.ToUnixTimeStamp());
            }
            while (Interlocked.CompareExchange(ref _queryNonce, next, current) != current);

            return next.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        /// <summary>The post new order.</summary>
        /// <param name="param">The param.</param>
        /// <param name="trade">The trade.</param>
        public string PostNewOrder(ParamOfTransactionModel param, TradesOpen trade)
        {
            // Counted before any checks, so rejected orders still add to the tally.
            _exchange.CountRequestInMinute++;

            try
            {
                // ApiQueryOrder uses only "action" (or "type"), "volume", "price" and "pair" from
                // these arguments. The other keys travel no further than this dictionary.
                Dictionary<string, string> args = new Dictionary<string, string>();

                // Banker's rounding to the security's volume decimals, written back onto the
                // trade; 0.125 at 2 decimals gives 0.12.
                trade.Volume =
                    Math.Round(trade.Volume, trade.Security.DecimalsVolume, MidpointRounding.ToEven);

                // Math.Round on a double also rounds half to even, here to the price decimals.
                args.Add("price", Math.Round(trade.Price, trade.Security.Decimals).ToString(CultureInfo.InvariantCulture));

                args.Add("pair", trade.Security.NameInMyBase);

                args.Add("volume", trade.Volume.ToString(CultureInfo.InvariantCulture));

                // A label for stop-loss or take-profit legs, else the action name. Because
                // "action" is always added below, ApiQueryOrder never takes the side from this
                // value.
                args.Add("type", trade.SlOrVTp == PriceType.All ? $"Sl or Tp" : trade.SlOrVTp == PriceType.PriceTakeProfit
                    ? $"Take Profit"
                    : trade.SlOrVTp == PriceType.PriceStopLoss ? $"Stop Loss" : $"{trade.Action}");
                // WaitFilled gains a "Maker" suffix; any other order type is sent by its enum
                // name.
                args.Add("ordertype", trade.OrderTypeForBase == OrderTypeForBase.WaitFilled ? $"{trade.OrderTypeForBase}Maker" : $"{trade.OrderTypeForBase}");
                args.Add("action", $"{trade.Action}");

                // Each TimeSides value matches at most one of these checks, so the key is added at
                // most once and Add never meets a duplicate.
                if (trade.TimeSides.Equals(TimeSides.Day))
                {
                    args.Add("timeinforce", " GTT");
                }

                if (trade.TimeSides.Equals(TimeSides.FillOrKill))
                {
                    args.Add("timeinforce", " FOK");
                }

                if (trade.TimeSides.Equals(TimeSides.GoodTillCancel))
                {
                    args.Add("timeinforce", " GTC");
                }
                
                // Appended to the base URL as the POST endpoint for the order.
                string apiName = "AddTransaction";

                // EXCHANGE 
                if (_exchange.Type == TypeOfOperation.JustCreate || _exchange.Type == TypeOfOperation.Convert)
                {
                    // For JustCreate or Convert, the orders/exchange endpoint is read first. A
                    // parsed body carrying an error is returned as-is and no order is posted. A
                    // body that fails to parse is ignored.
                    var responseFromServer = _exchange.UseProxy ? ClientHttp.GetAsyncResponse(_url + "orders/exchange") : _exchange.Http.GET(_url + "orders/exchange");
                    dynamic response;
                    try
                    {
                        response = JsonConvert.DeserializeObject(responseFromServer);

                        if (response?.error != null)
                        {
                            return responseFromServer.ToString();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                //// GO REQUEST!
                var resStr = ApiQueryOrder(_exchange.Key, _exchange.Sec, apiName, args);

                // Status is written before the result is checked. If every attempt failed, resStr
                // is null, so the Equals call throws and the catch returns the "Error" text.
                _exchange.StatusLastResponse = "Order " + resStr;

                // An empty JSON array is reported to the caller as the plain string "Error".
                if (resStr.Equals("[]"))
                {
                    return "Error";
                }

                return resStr;
            }
            catch (Exception ex)
            {
                // The exchange status keeps only the message, while the return value carries the
                // full exception text.
                _exchange.StatusLastResponse = "Order " + ex.Message;

                return "Error " + ex;
            }
        }

        /// <summary>The Cancel Order!</summary>
        /// <param name="param">The param.</param>
        /// <param name="trade">The trade.</param>
        public void CancelUserOrder(ParamOfTransactionModel param, TradesOpen trade)
        {
            // Counted even when the request or parsing fails.
            _exchange.CountRequestInMinute++;

            try
            {
                // The server's order code is the only argument sent.
                var args = new Dictionary<string, string> { { "txid", trade.CodeOrderFromServer } };

                dynamic cancelOrder;
                // Routed through the POST helper to the transaction/cancel endpoint.
                var responseCancel = ApiQueryOrder(_exchange.Key, _exchange.Sec, "transaction/cancel", args);
                if (responseCancel != null)
                {
                    try
                    {
                        cancelOrder = JsonConvert.DeserializeObject(responseCancel);
                    }
                    catch (Exception)
                    {
                        // An unparseable reply is shown raw after "Not " and ends the method.
                        _exchange.StatusLastResponse = "Not " + responseCancel;
                        return;
                    }

                    // The second element of result becomes the status. For example, a result of
                    // [a, b, c] gives "Order b", and with fewer than two elements the status is
                    // unchanged.
                    var count = 0;
                    foreach (var valueCod in cancelOrder.result)
                    {
                        if (count == 1)
                        {
                            var description = (JValue)valueCod;

                            _exchange.StatusLastResponse = "Order " + description.Value.ToString();
                            break;
                        }

                        count++;
                    }
                }
                else
                {
                    // A null reply concatenates as empty text, so the status becomes just "Not ".
                    _exchange.StatusLastResponse = "Not " + responseCancel;
                }
            }
            catch (Exception ex)
            {
                _exchange.StatusLastResponse = "Order " + ex.Message;
            }
        }

        /// <summary>The get cancel orders.</summary>
        /// <param name="key">The key.</param>
        /// <param name="secret">The secret.</param>
        /// <param name="limit">The limit.</param>
        /// <returns>The <see cref="List"/>.</returns>
        public List<Orders> GetCancelOrders(string key, string secret, int limit)
        {
            // Counted even when no secret is given and no request is sent.
            _exchange.CountRequestInMinute++;

            var cancelOrders = new List<Orders>();
            try
            {
                dynamic openOrders;
                var args = new Dictionary<string, string> { { "trades", "true" } };
                // A null secret skips the request and returns an empty list.
                if (secret != null)
                {
                    // Uses the signed GET helper with trades=true added to the query.
                    var responseString = ApiQuery(key, secret, "OpenOrders", args);

                    try
                    {
                        openOrders = JsonConvert.DeserializeObject(responseString);
                    }
                    catch (Exception)
                    {
                        // A reply that fails to parse returns null rather than an empty list, so
                        // callers must handle both.
                        return null;
                    }

                    // Each entry under result.open is a property whose name is the order id and
                    // whose value holds a descr object plus the order figures.
                    foreach (var valueCod in openOrders.result.open)
                    {
                        var cancelOrder = (JProperty)valueCod;
                        var readerOrder = (JObject)cancelOrder.Value["descr"];

                        // Orders on pairs with no known security record are skipped.
                        var set = _exchange.SecuritiesLastUpdateInfo.FirstOrDefault(ss => ss.NameInMyBase == readerOrder.Value<string>("pair"));
                        if (set == null)
                        {
                            continue;
                        }

                        // Buy is chosen when the order's type is "buy"; everything else is a sell.
                        var side = string.Equals(readerOrder.Value<string>("type"), "buy", StringComparison.OrdinalIgnoreCase) ? TypeOfTransaction.Buy : TypeOfTransaction.Sell;
                        // "limit" and "market" map directly; any other or missing ordertype
                        // becomes StopMarket.
                        var order = readerOrder.Value<string>("ordertype") == "limit"
                            ? OrderType.Limit
                                      : (readerOrder.Value<string>("ordertype") == "market" ? OrderType.Market : OrderType.StopMarket);

                        // Leaves volume is vol minus vol_exec, so 1.5 and 0.5 give 1.0. Status is
                        // Active only for "open"; any other value gives Canceled. Price comes from
                        // the order value, not from descr.
                        var listsOrderCanceledMy = new Orders
                        {
                            MyBase = _exchange.Name,
                            NameInBase = readerOrder.Value<string>("pair"),
                            UniqName = set.UniqueNameInstrument,
                            Timestamp = cancelOrder.Value.Value<long>("opentm"),
                            TimeCansel = cancelOrder.Value.Value<long>("closetm"),
                            Id = cancelOrder.Name,
                            Volume = double.Parse(cancelOrder.Value.Value<string>("vol"), CultureInfo.InvariantCulture),
                            VolumeExecuted = double.Parse(cancelOrder.Value.Value<string>("vol_exec"), CultureInfo.InvariantCulture),
                            VolumeLeaves = double.Parse(cancelOrder.Value.Value<string>("vol"), CultureInfo.InvariantCulture) - double.Parse(cancelOrder.Value.Value<string>("vol_exec"), CultureInfo.InvariantCulture),
                            Commission = double.Parse(cancelOrder.Value.Value<string>("fee"), CultureInfo.InvariantCulture),
                            Price = double.Parse(cancelOrder.Value.Value<string>("price"), CultureInfo.InvariantCulture),
                            TimeStop = cancelOrder.Value.Value<long>("expiretm"),
                            UserRef = cancelOrder.Value.Value<int>("userref"),
                            Status = cancelOrder.Value.Value<string>("status")
                            == "open" ? TypeOfTransaction.Active : TypeOfTransaction.Canceled,
                            Side = side,
                            OrderType = order,
                        };
                        // Orders built before an exception are kept; the catch below returns the
                        // partial list.
                        cancelOrders.Add(listsOrderCanceledMy);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the walk, such as a missing field or a bad number, ends it
                // and returns what was collected.
                _exchange.StatusLastResponse = "Order " + ex.Message;
            }

            return cancelOrders;
        }

        /// <summary>The get active orders.</summary>
        /// <param name="key">The key.</param>
        /// <param name="secret">The secret.</param>
        /// <returns>The <see cref="List"/>.</returns>
        public List<Orders> GetActiveOrders(string key, string secret)
        {
            // Counted whether or not a request is sent.
            _exchange.CountRequestInMinute++;
            var all = new List<Orders>();

            try
            {
                //// получить все активные все статусы и установка их в ордерс!
                dynamic openOrders;

                // Empty arguments, so unlike the other order queries no trades flag is sent.
                var args = new Dictionary<string, string>();

                if (secret != null)
                {
                    // Same OpenOrders endpoint as GetCancelOrders; only the mapping of fields
                    // differs.
                    var responseString = ApiQuery(key, secret, "OpenOrders", args);

                    try
                    {
                        openOrders = JsonConvert.DeserializeObject(responseString);
                    }
                    catch (Exception)
                    {
                        // Parse failure returns null, not an empty list.
                        return null;
                    }

                    foreach (var valueCod in openOrders.result.open)
                    {
                        var cancelOrder = (JProperty)valueCod;
                        var order = (JObject)cancelOrder.Value["descr"];
                        
                        // Buy only when type equals "buy" ignoring case; anything else becomes
                        // Sell.
                        var side = string.Equals(order.Value<string>("type"), "buy", StringComparison.OrdinalIgnoreCase) ? TypeOfTransaction.Buy : TypeOfTransaction.Sell;
                        var typeOrder = order.Value<string>("ordertype") == "limit"
                            ? OrderType.Limit
                                        : (order.Value<string>("ordertype") == "market" ? OrderType.Market : OrderType.StopMarket);

                        // Orders whose pair matches no NameInMyBase are skipped.
                        var set = _exchange.SecuritiesLastUpdateInfo.FirstOrDefault(ss => ss.NameInMyBase == order.Value<string>("pair"));
                        if (set == null)
                        {
                            continue;
                        }

                        // Price is read from descr here, and no Status is assigned.
                        var listsOpenLevel3Orders = new Orders
                        {
                            UniqName = set.UniqueNameInstrument,
                            Timestamp = cancelOrder.Value.Value<long>("opentm"),
                            TimeCansel = cancelOrder.Value.Value<long>("closetm"),
                            Id = cancelOrder.Name,
                            Volume = double.Parse(cancelOrder.Value.Value<string>("vol"), CultureInfo.InvariantCulture),
                            VolumeExecuted = double.Parse(cancelOrder.Value.Value<string>("vol_exec"), CultureInfo.InvariantCulture),
                            VolumeLeaves = double.Parse(cancelOrder.Value.Value<string>("vol"), CultureInfo.InvariantCulture) - double.Parse(cancelOrder.Value.Value<string>("vol_exec"), CultureInfo.InvariantCulture),
                            Commission = double.Parse(cancelOrder.Value.Value<string>("fee"), CultureInfo.InvariantCulture),
                            Price = double.Parse(order.Value<string>("price"), CultureInfo.InvariantCulture),
                            TimeStop = cancelOrder.Value.Value<long>("expiretm"),
                            UserRef = cancelOrder.Value.Value<int>("userref"),
                            MyBase = _exchange.Name,
                            NameInBase = order.Value<string>("pair"),
                            Side = side,
                            OrderType = typeOrder,
                        };
                        // Added in server order; a later exception keeps the orders collected so
                        // far.
                        all.Add(listsOpenLevel3Orders);
                    }
                }
            }
            catch (Exception ex)
            {
                // The status shows the exception message, and the partial list is returned.
                _exchange.StatusLastResponse = "Order " + ex.Message;
            }

            return all;
        }

        /// <summary>The get user deals.</summary>
        /// <param name="key">The key.</param>
        /// <param name="secret">The secret.</param>
        /// <param name="symbols">The symbols.</param>
        /// <param name="limit">The count orders from Finish.</param>
        /// <returns>The <see cref="List"/>.</returns>
        public List<Deal> GetUserDeals(string key, string secret, string symbols, int limit)
        {
            // Counted even when no secret is given.
            _exchange.CountRequestInMinute++;

            var deals = new List<Deal>();
            try
            {
                dynamic openOrders;
                // trades=true is sent as a query parameter through ApiQuery.
                var args = new Dictionary<string, string> { { "trades", "true" } };

                if (secret != null)
                {
                    // The deals are built from open orders, not from a separate trade-history
                    // endpoint.
                    var responseString = ApiQuery(key, secret, "OpenOrders", args);

                    try
                    {
                        openOrders = JsonConvert.DeserializeObject(responseString);
                    }
                    catch (Exception)
                    {
                        // Parse failure returns null, while the other failure paths return a list.
                        return null;
                    }

                    // Each open order on a known pair becomes one deal.
                    foreach (var valueCod in openOrders.result.open)
                    {
                        var cancelOrder = (JProperty)valueCod;
                        var order = (JObject)cancelOrder.Value["descr"];
                        
                        var set = _exchange.SecuritiesLastUpdateInfo.FirstOrDefault(ss => ss.NameInMyBase == order.Value<string>("pair"));
                        if (set == null)
                        {
                            continue;
                        }

                        // The order's property name fills both NumberDeal and Id; Date is the
                        // opentm value.
                        var deal = new Deal
                        {
                            TypeDeal = string.Equals(order.Value<string>("type"), "buy", StringComparison.OrdinalIgnoreCase) ? TypeOfTransaction.Buy : TypeOfTransaction.Sell,
                            ValueDeal = double.Parse(order.Value<string>("price"), CultureInfo.InvariantCulture),
                            VolumeDeal = double.Parse(cancelOrder.Value.Value<string>("vol"), CultureInfo.InvariantCulture),
                            LeavesVolume = double.Parse(cancelOrder.Value.Value<string>("vol"), CultureInfo.InvariantCulture) - double.Parse(cancelOrder.Value.Value<string>("vol_exec"), CultureInfo.InvariantCulture),
                            NumberDeal = cancelOrder.Name,
                            OrderType = order.Value<string>("ordertype") == "limit"
                                ? OrderType.Limit
                                            : order.Value<string>("ordertype") == "market" ? OrderType.Market : OrderType.StopMarket,
                            MyBase = _exchange.Name,
                            Pair = order.Value<string>("pair"),
                            Date = cancelOrder.Value.Value<long>("opentm"),
                            Id = cancelOrder.Name,
                        };

                        // Every deal built here is marked Active.
                        deal.TypeOfTransaction = TypeOfTransaction.Active;
                        // The name is the exchange name, "#", then the pair as the server sent it.
                        deal.SecurityNameCode = _exchange.Name + "#" + order.Value<string>("pair");
                        deals.Add(deal);
                    }
                }
                else
                {
                    // No secret means no request and an empty list.
                    return deals;
                }
            }
            catch (Exception ex)
            {
                _exchange.StatusLastResponse = "Order " + ex.Message;

                // On an exception, the deals gathered so far are returned unfiltered.
                return deals;
            }

            // Deals whose SecurityNameCode contains the text "0$" anywhere are removed; the filter
            // runs only on the success path.
            var newDeals = (from itemDeal in deals
                            where !itemDeal.SecurityNameCode.Contains("0$")
                            select itemDeal).ToList();

            return newDeals;
        }

        /// <summary>The get account info.</summary>
        /// <param name="pubKey">The pub key.</param>
        /// <param name="secKey">The sec key.</param>
        /// <param name="recvWindow">The recv window.</param>
        /// <returns>The <see cref="List"/>.</returns>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey, long recvWindow = 10000)
        {
            // Without a registration key, no request is made and the list stays empty.
            var positions = new List<SecPosition>();
            if (_exchange.HasRegKey)
            {
                // The static lock serializes balance reads across all instances.
                lock (_lock)
                {
                    // Goes through GET, so it pauses 20 ms and honours the proxy setting; pubKey
                    // is sent as user_sid.
                    var jsonResult = GET($"{_exchange.GetBalanceUrl}?user_sid={pubKey}");
                    // Nothing here catches exceptions, so network or parse failures reach the
                    // caller.
                    dynamic datas = JsonConvert.DeserializeObject(jsonResult);

                    // Entries are taken in reverse order. Each entry's JSON path becomes the name,
                    // and its text value is parsed with the invariant culture.
                    foreach (var valueCod in ((IEnumerable<dynamic>)datas.result).Reverse())
                    {
                        var secInfo = new SecPosition
                        {
                            SecurityNameCode = valueCod.Path,
                            ValueCurrent = double.Parse(valueCod.Value.Value, CultureInfo.InvariantCulture)
                        };
                        positions.Add(secInfo);
                    }
                }
            }

            return positions;
        }

        /// <summary>C#</summary>
        /// <param name="key"> <see cref="_exchange"/> .PubKey</param>
        /// <param name="sec"><see cref="_exchange"/> .SecKey</param>
        /// <param name="apiName">The API name.</param>
        /// <param name="req">The req.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string ApiQueryOrder(string key, string sec, string apiName, IDictionary<string, string> req)
        {
            // Null means no response body was read yet, and it stays null when every attempt
            // fails.
            string polledData = null;
            // Raised both in the catch and in the loop condition. Two failing requests in a row
            // therefore end the loop: the counter goes 0→1 in the catch, passes 1<3 and becomes 2,
            // goes 2→3 in the next catch, then fails 3<3.
            var counter = 0;
            do
            {

                ////// URLEncoded body
                var param = $"user_sid={key}";
                // The order arguments must contain "volume", "price", "pair", and "action" or
                // "type", or the indexer throws. The side is read from "action" when present,
                // else from "type"; only "buy", in any letter case, maps to bid, else ask.
                string action;
                var side = string.Equals(req.TryGetValue("action", out action) ? action : req["type"], "buy", StringComparison.OrdinalIgnoreCase) ? "bid" : "ask";
                var volume = req["volume"];
                var price = req["price"];
                var pair = req["pair"];
                // Values are joined unescaped, giving for example
                // "user_sid=K&side=bid&volume=0.5&market=P&price=10". No nonce goes into this
                // body.
                param = param + $"&side={side}&volume={volume}&market={pair}&price={price}";
                //////// Request
                var request = (HttpWebRequest)WebRequest.Create(_url + apiName);

                // Replaced a few lines below by the Basic credential cache.
                request.Credentials = CredentialCache.DefaultCredentials;
                var customCredentials = new NetworkCredential(key, sec);
                // The key and secret are offered as Basic credentials for requests under the base
                // URL.
                var encodedCredentials = new CredentialCache { { new Uri(_url), "Basic", customCredentials }, };
                var encoding = new UTF8Encoding();

                request.Credentials = encodedCredentials;
                request.ContentType = "application/x-www-form-urlencoded";
                // One hour per attempt, in milliseconds.
                request.Timeout = 3600000;
                request.Method = "POST";

                // The form body is sent as UTF-8 bytes.
                var bteArray = encoding.GetBytes(param);

                // Written outside the try, so a failure to open or write the request stream
                // reaches the caller with no retry.
                using (var newStream = request.GetRequestStream())
                {
                    newStream.Write(bteArray, 0, bteArray.Length);
                    newStream.Close();
                }

                try
                {

                    ////// Response
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        // A null stream jumps to the loop condition, which still raises the
                        // counter, so at most four such attempts run.
                        var stream = response.GetResponseStream();

                        if (stream == null)
                        {
                            continue;
                        }

                        using (var reader = new StreamReader(stream))
                        {
                            // A non-null body, even an empty one, ends the loop.
                            polledData = reader.ReadToEnd();
                        }
                    }
                }
                catch
                {
                    // Short pause before the next attempt.
                    Thread.Sleep(50);
                    counter++;
                }
            }
            while (polledData == null && counter++ < 3);

            // Null when every attempt failed; callers test for it or hit it in later calls.
            return polledData;
        }

        /// <summary>The api query.</summary>
        /// <param name="key">The key.</param>
        /// <param name="sec">The sec.</param>
        /// <param name="apiName">The api name.</param>
        /// <param name="req">The req.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string ApiQuery(string key, string sec, string apiName, IDictionary<string, string> req)
        {
            // Stays null until a response body is read.
            string polledData = null;
            // Same retry scheme as ApiQueryOrder: two failing requests in a row end the loop.
            var counter = 0;
            do
            {
                // URL (and body, could be used for both GET and POST)
                var param = $"user_sid={key}&nonce={NextNonce()}";
                // A null argument set is allowed. Entries with a blank key or value are dropped,
                // and the rest are appended unescaped in dictionary order. For example, {trades:
                // true} gives "user_sid=K&nonce=N&trades=true", with a fresh nonce on every
                // attempt.
                if (req != null)
                {
                    param = req.Where(arg => !string.IsNullOrEmpty(arg.Key?.Trim()) && !string.IsNullOrEmpty(arg.Value?.Trim())).Aggregate(param, (current, arg) => current + $"&{arg.Key}={arg.Value}");
                }

                //// Request
                var request = (HttpWebRequest)WebRequest.Create(_url + apiName + "?" + param);
                // Overwritten three lines below by the Basic credential cache.
                request.Credentials = CredentialCache.DefaultCredentials;
                var customCredentials = new NetworkCredential(key, sec);
                var encodedCredentials = new CredentialCache { { new Uri(_url), "Basic", customCredentials }, };
                request.Credentials = encodedCredentials;
                request.ContentType = "application/x-www-form-urlencoded";
                // One hour per attempt, in milliseconds.
                request.Timeout = 3600000;
                // All parameters travel in the URL; no body is written.
                request.Method = "GET";

                try
                {
                    // Response
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        // A null stream skips to the loop condition without reading.
                        var stream = response.GetResponseStream();

                        if (stream == null)
                        {
                            continue;
                        }

                        using (var reader = new StreamReader(stream))
                        {
                            // Any body read ends the loop.
                            polledData = reader.ReadToEnd();
                        }
                    }
                }
                catch
                {
                    // Short pause before the next attempt.
                    Thread.Sleep(50);
                    counter++;
                }
            }
            while (polledData == null && counter++ < 3);

            // Null after every attempt failed.
            return polledData;
        }

        /// <summary>The to query string.</summary>
        /// <param name="dic">The dic.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private string ToQueryString(IDictionary<string, string> dic)
        {
            // Each pair is written as key=value followed by "&", so {a: 1, b: 2} gives "a=1&b=2&"
            // and an empty dictionary gives "".
            return dic.Aggregate(string.Empty, (current, a) => current + (string.Empty + a.Key + "=" + a.Value + "&"));
        }

        /// <summary>The sign.</summary>
        /// <param name="key">The key.</param>
        /// <param name="message">The message.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string Sign(string key, string message)
        {
            // HMAC-SHA512 over the UTF-8 bytes of the message, keyed by the UTF-8 bytes of the
            // key.
            var encoding = System.Text.Encoding.UTF8;

            var keyByte = encoding.GetBytes(key);
            var messageBytes = encoding.GetBytes(message);
            using (var hmacsha512 = new HMACSHA512(keyByte))
            {
                var hashMessage = hmacsha512.ComputeHash(messageBytes);
                // The 64-byte hash becomes 128 uppercase hex characters.
                return ByteToString(hashMessage);
            }
        }

        /// <summary>The byte to string.</summary>
        /// <param name="buff">The buff.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string ByteToString(byte[] buff)
        {
            var sbinary = string.Empty;
            foreach (var s in buff)
            {
                // Two uppercase hex digits per byte, in order; bytes 0x0A and 0xFF give "0AFF".
                sbinary += s.ToString("X2");
            }

            return sbinary;
        }
    }
}
