/*
 * Pulls market data from a cryptocurrency exchange's REST API and turns it into the program's
 * security, candle and position models. All requests go through SendRequest, which builds the URL
 * from the exchange's RestUrl and sends either a plain request or one signed with HMAC-SHA256
 * headers when keys are given. The unsigned calls for the market list and candle history go
 * through GET, which holds a static lock so only one runs at a time and retries while the server
 * says there are too many requests. History loading runs on a background task: one request for the
 * latest candles, then a loop paging from the exchange's start time to its end time, each response
 * parsed by UpdateHistory and passed to AssignHistoryCandle. Errors go to the exchange object's
 * AddError instead of being thrown, and callers get null, an empty string or an empty collection.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BelbeNor;
using BelbeNor.Models;
using BelbeNor.Table;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using BelbeNor.Table.TableClass;
using System.Threading;
using System.Threading.Tasks;
using Adapter.CryptoMarket.Utilities;

namespace Adapter.CryptoMarket.CryptoFtx
{
    internal class DataFtx : RequestCryptoAsync
    {
        /// <summary>
        /// Связь с самой биржой
        /// </summary>
        private readonly FtxClass _exchange;

        /// <summary>
        /// classCode по умолчанию для инструментов
        /// </summary>
        private readonly string _classCode;

        /// <summary>
        /// Список пар для импорта истории
        /// </summary>
        public List<LoadHisrotyTick> DataLoadHisrotyTicks { get; set; } = new List<LoadHisrotyTick>();

        /// <summary>
        /// Список пар request
        /// </summary>
        private List<LoadHisrotyTick> _historyTicksRequest = new List<LoadHisrotyTick>();

        /// <summary>
        /// Для хранения ответов запроса истории с биржи
        /// </summary>
        private string _responsTmp;

        /// <summary>
        /// https://github.com/ftexchange/ftx
        /// </summary>
        /// <param name="exchange"></param>
        public DataFtx(FtxClass exchange) => _exchange = exchange;

        /// <summary>
        /// Reads the market list, keeps the "result" member, re-serializes its entries into a JSON
        /// array and maps each market to a Security; returns null on an empty response, an
        /// unexpected shape or any exception.
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            try
            {
                var resp = GET(_exchange.RestUrl, "/api/markets");
                // The raw response text is handed to AddError before parsing, so every market list
                // response goes through the exchange object.
                _exchange.AddError(resp);
                // ExpandoObjectConverter turns JSON objects into ExpandoObject, so the members can
                // be enumerated as key/value pairs below.
                var respSt = JsonConvert.DeserializeObject<ExpandoObject>(resp, new ExpandoObjectConverter());

                if (respSt == null)
                {
                    _exchange.AddError("GetTickers()/Ответ запроса пустой");
                    return null;
                }

                dynamic valueWork = null;
                if (respSt is ExpandoObject)
                {
                    foreach (var keyNameValue in respSt)
                    {
                        // Only a "result" that deserialized to an object is used; any other shape
                        // leaves valueWork null and the method returns null.
                        if (keyNameValue.Key == "result" && keyNameValue.Value != null)
                        {
                            if (keyNameValue.Value is ExpandoObject)
                            {
                                // The whole key/value pair is kept, which is why later code reads
                                // valueWork.Value.
                                valueWork = keyNameValue;
                            }
                        }
                    }
                }

                if (valueWork == null)
                {
                    _exchange.AddError("GetTickers()/Ответ запроса пустой");
                    return null;
                }

                // Builds a JSON array by hand: each entry's value is serialized and followed by a
                // comma, so two entries give "[{...},{...},]" and the Replace below turns that
                // into "[{...},{...}]"; with no entries the text stays "[]" and an empty list is
                // returned.
                resp = "[";
                foreach (var valueTickers in valueWork.Value)
                {
                    resp += $"{JsonConvert.SerializeObject(valueTickers.Value)},";
                }
                resp += "]";

                var respAnsw = resp.Replace(",]", "]");
                var allPairsTicksOrderBook = JsonConvert.DeserializeObject<List<OrderBookFtxItem>>(respAnsw);

                // Markets whose type is "future" get isLocked true. sizeIncrement is cast to int
                // for lot size, so an increment of 0.001 becomes 0. Bid and ask are cast to int
                // for the depth fields (123.9 becomes 123) but keep full precision in BestBid and
                // BestOffer. Last and the price limits are zero, OpenInterest is 1.
                return (from pair in allPairsTicksOrderBook
                    let isLocked = pair.type == "future"
                    let last = 0
                    let bid = Convert.ToDecimal(pair.bid)
                    let ask = Convert.ToDecimal(pair.ask)
                    let steplistTicks = Convert.ToDecimal(pair.sizeIncrement)
                    let steppriceTicks = Convert.ToDecimal(pair.priceIncrement)
                    let priceMaxTicks = 0
                    let priceMinTicks = 0
                    let name = pair.name
                    let volToDay = Convert.ToDecimal(pair.volumeUsd24h)
                    let security = new Security(pair.name, pair.name, pair.baseCurrency, Convert.ToDecimal(steppriceTicks), (int)steplistTicks, _classCode, isLocked)
                    {
                        BidDepth = (int)bid,
                        OfferDepth = (int)ask,
                        Last = last,
                        StepPrice = Convert.ToDecimal(steppriceTicks),
                        LotSize = (int)steplistTicks,
                        MinPriceStep = Convert.ToDecimal(steppriceTicks),
                        SecurityPriceMax = priceMaxTicks,
                        SecurityPriceMin = priceMinTicks,
                        BestBid = bid,
                        BestOffer = ask,
                        SecurityDescription = name,
                        Volume = volToDay,
                        OpenInterest = 1,
                        VolToDay = volToDay,
                        QuoteBasis = "Price"
                    }
                    select security as ISecurity).ToList();
            }
            catch (Exception e)
            {
                _exchange.AddError($"GetTickers()/{e.Message}/{e.StackTrace}");
                return null;
            }
        }

        /// <summary>
        /// Получение тикеров по валюте инструмента и типу
        /// </summary>
        /// <param name="currency">Тип валюты BTC, USDT</param>
        /// <param name="type">Тип "future" или "spot"</param>
        /// <returns></returns>
        public List<ISecurity> GetTickers(string currency, string type)
        {
            try
            {
                var pairList = GetTickers();
                // Keeps markets whose BaseAsset ends with the currency and whose IsLocked equals
                // (type == "future"), so any type other than "future" selects the non-future
                // markets; if the inner call returns null, Where throws, the error is logged and
                // null is returned.
                return pairList.Where(item => item.BaseAsset.EndsWith(currency)).Where(pair => pair.IsLocked == (type == "future")).ToList();
            }
            catch (Exception e)
            {
                _exchange.AddError($"GetTicker()/{e.Message}/{e.StackTrace}");
            }

            return null;
        }

        /// <summary>
        /// Котировки за период для получение историии для создания свечного ТF
        /// </summary>
        /// <param name="symbol">Инструмент</param>
        /// <param name="timeFrame"></param>
        /// <param name="dateStart"></param>
        /// <param name="dateEnd"></param>
        /// <returns></returns>
        public BelbeNor.Models.TimeFrameTransformModel.Candles GetHistoricalDataToDl(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd)
        {
            // Maps the timeframe label to a resolution in seconds; unknown labels fall back to 300
            // (five minutes), and matching is case-sensitive, so "1h" is not "1H".
            var timeFr = timeFrame switch
            {
                "1m"  => 60,
                "5m"  => 300,
                "15m" => 900,
                "30m" => 1800,
                "1H"  => 3600,
                "4H"  => 14400,
                "1D"  => 86400,
                _     => 300
            };

            try
            {
                const int limit = 500;
                // The market name is base and quote currency joined with no separator; at most 500
                // candles come back, so with 5-minute candles one call covers 500 × 300 s, about
                // 41.7 hours.
                var resp = GET(_exchange.RestUrl, $"/api/markets/{symbol.BaseCurrency + symbol.QuoteCurrency}/candles?resolution={timeFr}&limit={limit}&start_time={DateToUnixTime(dateStart)}&end_time={DateToUnixTime(dateEnd)}");
                // A response starting with 'O' or containing "error" counts as failure; an empty
                // response, which GET returns on failure, makes resp[0] throw, and the catch below
                // returns empty Candles.
                if (resp[0] == 'O' || resp.Contains("error"))
                {
                    _exchange.AddError($"GetHistoricalDataToDlLoad()/{resp}");
                    return new BelbeNor.Models.TimeFrameTransformModel.Candles();
                } 
                return JsonConvert.DeserializeObject<BelbeNor.Models.TimeFrameTransformModel.Candles>(resp);
            }
            catch (Exception e)
            {
                _exchange.AddError($"GetHistoricalDataToDlLoad()/{e.Message}/{e.StackTrace}");
                return new BelbeNor.Models.TimeFrameTransformModel.Candles();
            }
        }

        /// <summary>
        /// Получение historical данных по тикеру начиная с текущей даты
        /// </summary>
        /// <param name="pair"></param>
        public void GetHistoricalData(LoadHisrotyTick pair)
        {
            // The work runs as a fire-and-forget task, so the method returns at once, callers
            // cannot await completion and exceptions inside are only logged.
            _ = Task.Run(() =>
            {
                try
                {
                    var timeFrame = pair.TimeFrame switch
                    {
                        "1m"  => 60,
                        "5m"  => 300,
                        "15m" => 900,
                        "30m" => 1800,
                        "1H"  => 3600,
                        "4H"  => 14400,
                        "1D"  => 86400,
                        _     => 300
                    };

                    // Known labels are kept and unknown ones become "5m", matching the 300-second
                    // fallback above, so the label passed on agrees with the requested resolution.
                    var typeTimeFrame = pair.TimeFrame switch
                    {
                        "1m"  => pair.TimeFrame,
                        "5m"  => pair.TimeFrame,
                        "15m" => pair.TimeFrame,
                        "30m" => pair.TimeFrame,
                        "1H"  => pair.TimeFrame,
                        "4H"  => pair.TimeFrame,
                        "1D"  => pair.TimeFrame,
                        _     => "5m"
                    };

                    const int limit = 500;
                    // This first request has no start or end time and is used for the most recent
                    // candles.
                    var resp = GET(_exchange.RestUrl, $"/api/markets/{pair.Security.Name}/candles?resolution={timeFrame}&limit={limit}");
                    if (resp[0] == 'O' || resp.Contains("error"))
                    {
                        _exchange.AddError($"GetHistoricalData()/{resp}/{pair.Security.Name}");
                        return;
                    }
                    UpdateHistory(pair, resp, typeTimeFrame, timeFrame);

                    // Paging starts at TimeStart, read as Unix seconds, and each pass moves
                    // forward by timeFrame × limit seconds; for "1H" that is 3600 × 500 =
                    // 1,800,000 s, about 20.8 days per page, until time passes TimeEnd. A failed
                    // page ends the loop, but pages already assigned stay.
                    var time = UnixTimeStampToDateTime(_exchange.TimeStart);
                    while (time <= _exchange.TimeEnd)
                    {
                        resp = GET(_exchange.RestUrl, $"/api/markets/{pair.Security.Name}/candles?resolution={timeFrame}&limit={limit}&start_time={DateToUnixTime(time)}&end_time={DateToUnixTime(_exchange.TimeEnd)}");
                        if (resp[0] == 'O' || resp.Contains("error"))
                        {
                            _exchange.AddError($"GetHistoricalData()/{resp}/{pair.Security.Name}");
                            break;
                        }
                        UpdateHistory(pair, resp, typeTimeFrame, timeFrame);
                        time += new TimeSpan(0, 0, 0, timeFrame * limit);
                    }
                    // Removal from the pending list happens only after paging ends; an exception
                    // skips it.
                    _ = _historyTicksRequest.Remove(pair);
                }
                catch (Exception ex)
                {
                    _exchange.AddError($"GetHistoricalData()/{ex.Message}/{ex.StackTrace}");
                }

            });
        }

        /// <summary>
        /// Обновление истории котировок https://docs.ftx.com/#historical-prices
        /// </summary>
        private void UpdateHistory(LoadHisrotyTick pair, string resp, string typeTimeFrame, int timeFrame)
        {
            try
            {
                // Responses of 17 characters or fewer are rejected as carrying no candles and
                // logged.
                if (resp.Length <= 17)
                {
                    _exchange.AddError($"GetHistoricalData()/Запрос истории вернул не корректное значение, улетел в текущий период {pair.Security.Code} {timeFrame}");
                    return;
                }

                // A response identical to the previous one is skipped. The field starts as null,
                // not "", so the comparison still runs on the first call. It is per instance and
                // shared by all background tasks of this object.
                if (_responsTmp != "" && _responsTmp == resp) return;
                _responsTmp = resp;

                dynamic d = JsonConvert.DeserializeObject(resp);
                // One Candle object is reused and overwritten for every item; AssignHistoryCandle
                // receives the values as separate arguments, not this object.
                var candle = new Candle();

                foreach (var item in d.result)
                {
                    var opene = Convert.ToDouble(item.open);
                    var high = Convert.ToDouble(item.high);
                    var low = Convert.ToDouble(item.low);
                    var closee = Convert.ToDouble(item.close);
                    var volume = Convert.ToDecimal(item.volume);

                    // Average of open, high, low and close, e.g. 10, 12, 8 and 10 give 10; bas
                    // goes to AssignHistoryCandle and basVaR to candle.Value.
                    var bas = (closee + opene + high + low) / 4;
                    var basVaR = (decimal)((closee + opene + high + low) / 4);

                    candle.OpenInterest = 1;
                    candle.Open = Convert.ToDecimal(opene);
                    candle.High = Convert.ToDecimal(high);
                    candle.Low = Convert.ToDecimal(low);

                    candle.Close = Convert.ToDecimal(closee);
                    candle.Volume = volume;
                    // Volume is cut to four decimals by splitting its text on ','. This only takes
                    // effect where the current culture uses a comma separator, e.g. "1,234567"
                    // becomes "1,2345"; with a period separator nothing is split and the volume is
                    // unchanged.
                    var sVolume = $"{candle.Volume}".Split(',');
                    candle.Volume = sVolume.Length > 1 && sVolume[1].Length > 4 ? Convert.ToDecimal(sVolume[0] + "," + sVolume[1].Substring(0, 4)) : candle.Volume;
                    candle.Value = basVaR;
                    candle.VolumeIsLots = true;

                    pair.Security.ClassCode = _classCode;
                    // The candle time arrives in milliseconds and is divided by 1000 to get Unix
                    // seconds.
                    var time = UnixTimeStampToDateTime((double)item.time / 1000);
                    candle.Time = time;
                    candle.SecCode = pair.Security.Name;

                    // When an unknown label was replaced by "5m", this check fails on the first
                    // candle and the whole response is dropped.
                    if (!typeTimeFrame.Contains(pair.TimeFrame))
                    {
                        _exchange.AddError($"GetHistoricalData()/Запрошенный период ТФ не равен полученному={pair.Security.Name} {typeTimeFrame}/{pair.TimeFrame}");
                        return;
                    }
                    // The candle time is passed as both start and end, and the TimeSpan is built
                    // from the same ticks.
                    AssignHistoryCandle(pair.Security.Name, pair.Security.ToString(), time, time, opene.ToDecimal(), high.ToDecimal(), low.ToDecimal(), closee.ToDecimal(), volume, bas.ToDecimal(), 0, 1, false, new TimeSpan(candle.Time.Ticks), _exchange.Name, typeTimeFrame);
                }
            }
            catch (Exception ex)
            {
                _exchange.AddError($"GetHistoricalData()/{ex.Message}/{ex.StackTrace}\n{resp}");
            }
        }

        /// <summary>
        /// Метод отправляющий запросы
        /// </summary>
        /// <param name="Url">Адрес запроса</param>
        /// <param name="Data">Строка запроса</param>
        /// <returns></returns>
        private string GET(string Url, string Data)
        {
            // The lock is static, so unsigned requests from every DataFtx instance are serialised;
            // while one caller sleeps on the rate limit, the others wait on the lock.
            try
            {
                var resp = String.Empty;
                lock (_lock)
                {
                    while (true)
                    {
                        // Empty keys make SendRequest send an unsigned request.
                        resp = SendRequest(ApiMethod.GET, Data, "", "");
                        // The retry has no upper bound: it repeats, sleeping TimeError between
                        // tries, until the rate-limit text is gone.
                        if (!resp.Contains("Request too many requests")) break;
                        Thread.Sleep(_exchange.TimeError);
                        _exchange.AddError($"GET()/Request too many requests SLEP {_exchange.TimeError}");
                    }
                }
                return resp;
            }
            catch (Exception e)
            {
                _exchange.AddError($"GET()/{e.Message}/{e.StackTrace}");
                return "";
            }
        }

        /// <summary>
        /// Получение информации по выбранному аккаунту
        /// </summary>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            try
            {
                // This signed call goes straight to SendRequest, not GET, so it takes no lock and
                // does no rate-limit retry; any "error" text gives an empty list, while an
                // exception gives null.
                var resp = SendRequest(ApiMethod.GET, "/api/positions", pubKey, secKey);
                if (resp.Contains("error")) return new List<SecPosition>();

                var resOut = JsonConvert.DeserializeObject<dynamic>(resp);

                var positions = new List<SecPosition>();
                foreach (var pos in resOut.result)
                {
                    // Each position has its own try, so a bad entry is logged and skipped while
                    // the rest are still returned.
                    try
                    {
                        // ValueCurrent and ValueCurrentUsd both come from cost; Value and ValueUsd
                        // both come from entryPrice.
                        var freeP = Convert.ToDecimal(pos.cost);
                        var freeBal = Convert.ToDecimal(pos.cost);
                        var currentBal = Convert.ToDecimal(pos.entryPrice);

                        // Held as dynamic, so the property assignments below are bound at run
                        // time.
                        dynamic d = new SecPosition();
                        d.ValueCurrent = freeP;
                        d.ValueCurrentUsd = freeBal;
                        d.Value = currentBal;
                        d.ValueUsd = currentBal;
                        d.UnRealisedPNL = Convert.ToDecimal(pos.unrealizedPnl);
                        // The position's future name gets "_SPOT_USD" appended to form the
                        // security code.
                        d.SecCode = pos.future + "_SPOT_USD";
                        d.ClientCode = pos.type;
                        d.SettleAsset = pos.settleAsset;

                        positions.Add(d);
                    }
                    catch (Exception error)
                    {
                        _exchange.AddError($"GetMyShare()/{error.Message}");
                    }
                }

                return positions;
            }
            catch (Exception e)
            {
                _exchange.AddError($"GetMyShare()/{e.Message}");

                return null;
            }
        }

        /// <summary>
        /// Отправка http запросов
        /// </summary>
        /// <param name="httpMethod">Метод запроса</param>
        /// <param name="endpoint">Endpoint</param>
        /// <param name="pubKey">Публичный ключ</param>
        /// <param name="secKey">Секретный ключ</param>
        /// <returns></returns>
        public string SendRequest(ApiMethod httpMethod, string endpoint, string pubKey, string secKey)
        {
            try
            {
                // The last character of RestUrl is dropped before the endpoint is appended, so a
                // base ending in "/" plus "/api/markets" gives a single slash; when both keys are
                // empty the request is sent unsigned.
                var urlNew = _exchange.RestUrl.Remove(_exchange.RestUrl.Length - 1) + endpoint;
                var request = (HttpWebRequest)WebRequest.Create(urlNew);

                // ReSharper disable once SimplifyConditionalTernaryExpression
                if (pubKey == "" && secKey == "") return SendRequestSimple(request, httpMethod.ToString()) ? ReadResponse(request) : "";

                // Timestamp in milliseconds since the Unix epoch, from Asg.Time.CurrentTime; the
                // same value goes in the header and in the signed text.
                var ts = (long)(Asg.Time.CurrentTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                request.Headers.Add("FTX-KEY", pubKey);
                request.Headers.Add("FTX-TS", ts.ToString());
                using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secKey));
                // The signature is HMAC-SHA256, keyed with the UTF-8 secret, over ts + method +
                // endpoint, e.g. ts + "GET" + "/api/positions"; the endpoint includes any query
                // string, and the hash is written as lowercase hex.
                request.Headers.Add("FTX-SIGN", ByteArrayToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(ts + httpMethod.ToString() + endpoint))));

                request.Method = httpMethod.ToString();

                using var response = (HttpWebResponse)request.GetResponse();
                var reader = new StreamReader(response.GetResponseStream() ?? throw new NullReferenceException());
                return reader.ReadToEnd();
            }
            catch (Exception e)
            {
                _exchange.AddError($"SendRequest()/{e.Message}");
                return "";
            }
        }

        /// <summary>
        /// Reads the full body of an unsigned request once it has been sent.
        /// </summary>
        private static string ReadResponse(HttpWebRequest request)
        {
            using var response = (HttpWebResponse)request.GetResponse();
            using var reader = new StreamReader(response.GetResponseStream() ?? throw new NullReferenceException());
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Writes two lowercase hex digits per byte, e.g. {0x0A, 0xFF} gives "0aff".
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            var hex = new StringBuilder(ba.Length * 2);
            foreach (var b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Синхронизированный Nonce
        /// </summary>
        private string Nonce
        {
            // The counter is static and increments under the same lock as GET, so values are
            // unique across all instances in the process.
            get
            {
                lock (_lock)
                {
                    _nonce++;
                    return _nonce.ToString();
                }
            }
        }

        /// <summary>
        /// Актуализация данных Тикера
        /// </summary>
        /// <param name="typeRequest">Тип события Требует обновления</param>
        /// <param name="history">Тикер</param>
        /// <param name="result">Тело ответа</param>
        /// <param name="curTime">Время события</param>
        public override void Update(string typeRequest, LoadHisrotyTick history, string result, DateTime curTime)
        {
            // typeRequest, result and curTime are ignored; each update starts a new background
            // history load for the ticker.
            GetHistoricalData(history);
        }

        /// <summary>
        /// Static, so one lock is shared by every instance for both GET and Nonce.
        /// </summary>
        private static readonly object _lock = new object();

        private DateTime _epoch = new DateTime(1970, 1, 1);
        private static int _nonce;
    }
}
