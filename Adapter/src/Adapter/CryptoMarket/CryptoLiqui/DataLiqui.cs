using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using Adapter.CryptoMarket.CryptoExmo.Models;
using Adapter.CryptoMarket.CryptoBitfinex.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Adapter.Model;
using Adapter.Model.CryptoProxy;
using Adapter.Model.CryptoLiqui;
using Adapter.PKL;
using System.Threading;
using DralaTec;

namespace Adapter.CryptoMarket.CryptoLiqui
{ 
	public class DataLiqui : CryptoApiClient
    {
        private LiquiClass _exchange;

        private string _classCode;
        private string _publicApiUrl;

        public string _instr;
        public List<LoadHisrotyTick> DataLoadHisrotyTicks { get; set; }

        private double nonce;
        private int Deep;
        private static long _nounce;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public DataLiqui(LiquiClass exchange)
        {
            _exchange = exchange;

        }

        /// <summary>
        /// Преображается формат тикета BTC_USDT в BTC.USDT
        /// </summary>
        /// <param name="pair"> Форматируемый тикет валюты</param>
        public override string ToSymbol(string pair)
        {
            pair = pair.Split('.')[0];
            pair = pair.Split('_').Aggregate((pair1, pair2) => pair1 + '.' + pair2);
            return pair;
        }

        /// <summary>
        /// Преобразует формат тикета BTC.USDT в BTC_USDT
        /// </summary>
        /// <param name="symbol"> Форматируемый тикет валюты</param>
        public override string ToPair(string symbol)
        {
            symbol = symbol.ToLower();
            symbol = symbol.Split('.').Aggregate((symbol1, symbol2) => symbol1 + '_' + symbol2);
            symbol = symbol.Split('_')[0].ToUpper() + '_' + symbol.Split('_')[1];
            return symbol;
        }

        /// <summary>
        /// Получение списка тикеров, известных бирже
        /// </summary>
        public List<ISecurity> GetTickers()
        {
            var response = Requester.GetPublicResponse(_publicApiUrl);
            if (response == null) return null;

            var json = JObject.Parse(response);

            var secCollection = (from tickers in json
                                 let symbol = tickers.Key
                                 select new LoadHisrotyPairs() { Symbol = symbol }
                                     into security
                                     where _exchange.PairsInfo.TryGetValue(security.Symbol, out double value)
                                     select security).Cast<ISecurity>().ToList();
            return secCollection;
        }

        /// <summary>
        /// Получение общирной информации по запрошенной укитированной паре 
        /// </summary>
        public void UpdateSecuritiesInfo(LoadHisrotyTick pair, bool useProxy)
        {
            var response = Requester.GetPublicResponse(_publicApiUrl + "/ticker/" + pair._instr);
            if (response == null) return;

            UpdateSecuritiesInfoM(response, pair);
        }

        /// <summary>
        ///Обновление секьюрити
        /// </summary>
        public void UpdateSecuritiesInfoM(string resp, LoadHisrotyTick pair)
        {
            var json = JObject.Parse(resp);
            if (json.First == null || json.First.First == null || json.First.First["error"] != null)
            {
#if DEBUG
                Console.WriteLine("Error on query request client  get securitys");
#endif
            }
            else
            {
                pair.Close = (decimal)(double)json.First.First["last"];
                pair.Min = (decimal)(double)json.First.First["low"];
                pair.Max = (decimal)(double)json.First.First["high"];
                pair.Volume = (decimal)(double)json.First.First["vol_cur"];
                pair.MinStepPrice = (decimal)(double)json.First.First["priceStep"];
                pair.Percent = (decimal)(double)json.First.First["priceStepPercent"];
                pair.Bids = (double)json.First.First["buy"];
                pair.Offers = (double)json.First.First["sell"];
                pair.Bidsize = (decimal)(double)json.First.First["amountStep"];
            }
        }

        /// <summary>
        /// Сервер время , UInt64  unix time 
        /// </summary>
        public void GetServerTime()
        {
            var rest = Requester.GetPublicResponse(_publicApiUrl);

            //Если запрос на сервер был неуспешным, возвращается null
            if (rest == null)
            {
#if DEBUG
                Console.WriteLine($"GetServerTime() - Not ServerTime");
#endif
                return;
            }
            var obj = JObject.Parse(rest);
            var time = epoch.AddSeconds((UInt64)obj.First.First["server_time"]);
            _currentTime = time;

            if(CheckDifTime())
            {
                foreach (var s in _exchange.Pairs.Values)
                {
                    if(s != null)
                    {
                        s.StockTime = _currentTime;
                    }
                }
            }
        }

        private void SetTime(DateTime date)
        {
            _exchange.DataGetServerTime = date;
        }

        DateTime _lastTimeUpdate = DateTime.Now;
        List<double> _difTimeList = new List<double>();

        public bool CheckDifTime()
        {
            if(_exchange.TypeUsedTime == TypeDateTime.LocalTime)
            {
                return true;
            }

            double difBetweenTimeServers = (DateTime.Now - _lastTimeUpdate).TotalSeconds;

            bool isLess = _difTimeList.All(l => l > difBetweenTimeServers) && _exchange.TypeUsedTime == TypeDateTime.ServerTime;

            if(isLess)
            {
                _difTimeList.Clear();
                _difTimeList.Add(difBetweenTimeServers);
            }

            return isLess;
        }

        /// <summary>
        /// Получение списка тиков по необходимой закладке 
        /// </summary>
        /// <param name="pair"> Пара с обновлёнными данными которую необходимо проверить </param>
        /// <param name="deep"> Определённое количество обновленных тиков которое необходимо запросить </param>
        public void GetTiks(LoadHisrotyTick pair, int deep, bool useProxy)
        {
#if DEBUG
            Console.WriteLine($"{_exchange.Title} - {pair._namePair} - {Thread.CurrentThread.ManagedThreadId}: GetTrade");
#endif
            string endpoint = $"/api/trades/{pair._instr}";
            try
            {
                using (var wb = new WebClient())
                {
                    endpoint = _publicApiUrl + endpoint + "?limit=" + deep;
                    byte[] resp = wb.DownloadData(endpoint);
                    string responseInString = Encoding.UTF8.GetString(resp);
                    UpdateTick(responseInString, pair);
                    Interlocked.Decrement(ref WebRequestExchange._countRESTMessages);
                }
            }
            catch (WebException e)
            {
                if (e.Response == null)
                {
                    OnError(_exchange, "Oшибка при создании запроса на получение тиков: " + e.Message);
                    return;
                }
                using (StreamReader r = new StreamReader(e.Response.GetResponseStream()))
                {
                    string jsonError = r.ReadToEnd();
                    OnError(_exchange, "Oшибка при создании запроса на получение тиков: " + jsonError);
                }
            }
        }


        /// <summary>
        /// Обновление информации о тике
        /// </summary>
        /// <param name="resp"> Ответ от сервера полученный при обращении к apiURL!GetTick() </param>
        /// <param name="pair"> Обновления информации о паре </param>.
        void UpdateTick(string resp, LoadHisrotyTick pair)
        {
            var json = JObject.Parse(resp);

            if (json.First.First["error"] != null)
            {
#if DEBUG
                Console.WriteLine("UpdateTick DataGet" + json.First.First["error"]);
#endif
            }
            DateTime curTime = _currentTime;
            if (CheckDifTime())
             curTime = _exchange.DataRequestTime;
            SetTime(curTime);

            foreach (var d in json.First.First)
            {
                Trade trade = default(Trade);
                trade.time =  epoch.AddSeconds((double)d["timestamp"]);
                trade.amount = (float)Math.Round((double)d["amount"], 7);
                trade.price = (float)Math.Round((double)d["price"], _exchange.prescision);
                trade.volume = (float)Math.Round((float)Math.Round((double)d["amount"], 7) * (float)Math.Round((double)d["price"], 7), _exchange.prescision);
                trade.tradeId = (long)d["tid"];
                trade.direction = (string)d["type"] == "bid" ? Trade.TradeDir.Down : Trade.TradeDir.Up;
                trade.DateMessage = curTime;
               
                SetTime(epoch.AddSeconds((double)d["timestamp"]));
                var item = _exchange.Pairs[pair._namePair];
                if (item != null && item.Trades != null)
                {
                    var items = _exchange.Pairs[pair._namePair].Trades;
                    if (items != null && items.Any() && items.Count > 0 && (items.Last().tradeId < trade.tradeId))
                    {
                        item.Trades.Add(trade);
                        Monitor.Enter(pair.lockTrade);
                        pair.AddTick(trade);
                        Monitor.Exit(pair.lockTrade);
                        _exchange.SendTradeToAdapter(pair._namePair, trade);
                        if (item.Trades.Count > 10000)
                        {
                            item.Trades.RemoveRange(0, 100);
                        }
                    }
                    else
                    {
                        item.Trades = msgProcessor.GetTrades(pair._namePair) ?? new List<Trade>();
                        if (trade.time > DateTime.FromOADate(35796.0416666667) && _exchange.StartDownloadingData && (items == null || items.Count == 0 || items.Last().tradeId < trade.tradeId))
                        {
                            Monitor.Enter(pair.lockTrade);
                            pair.AddTick(trade);
                            Monitor.Exit(pair.lockTrade);

                            _exchange.SendTradeToAdapter(pair._namePair, trade);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Получение списка заявок, по запрошенной закладке 
        /// </summary>
        /// <param name="pair"> Пара с обновлёнными данными которую необходимо проверить </param>
        /// <param name="deep"> Определённое количество обновленных тиков которое необходимо запросить </param>
        public void GetOrderBook(LoadHisrotyTick pair, int deep, bool useProxy)
        {
            string endpoint = $"/api/depth/{pair._instr}";
            using (var wb = new WebClient())
            {
#if DEBUG
                Console.WriteLine($"{_exchange.Title} - {pair._namePair} - {Thread.CurrentThread.ManagedThreadId}: GetOrderBook");
#endif
                endpoint = endpoint + "?limit=" + deep;
               
                byte[] resp = wb.DownloadData(_publicApiUrl + endpoint);
                string responseInString = Encoding.UTF8.GetString(resp);
                DateTime curTime;
                if (CheckDifTime())
                    curTime = _exchange.DataRequestTime;
                else
                    curTime = _currentTime;
               
                UpdateOrderBook(responseInString, pair._namePair, curTime);
                Interlocked.Decrement(ref WebRequestExchange._countRESTMessages);
              
        }
        }

        /// <summary>
        /// Обновление стакана с заявками
        /// </summary>
        /// <param name="resp"> Ответ от сервера полученный при обращении к apiGet()!GetOrderBook()</param>
        /// <param name="pair"> Пара полями которой мы обновляем информацию </param>
        /// <param name="curTime"> Время в которое мы получаем информацию </param>
        public void UpdateOrderBook(string resp, string pair, DateTime curTime)
        {
            var json = JObject.Parse(resp);

            if (json.First == null || json.First.First == null || json.First.First["error"] != null)
            {
#if DEBUG
                Console.WriteLine("Ошибка при запросе JSON на обновление информации по тем, заявки (стакана), и тд.");
#endif
            }
            else
            {// parse buy orders
                foreach (var b in json.First.First["bids"])
                {
                    var order = new Order
                    {
                        time = curTime,
                        amount = (double)b.Last,
                        price = Math.Round((double)b.First, _exchange.prescision),
                        volume = Math.Round(Math.Round((double)b.First, _exchange.prescision) * Math.Round((double)b.Last, _exchange.prescision), _exchange.prescision),
                        direction = Order.Direction.Buy
                    };
                    _exchange.Orders[pair].AddOrder(order);
                }

                // parse sell orders
                foreach (var b in json.First.First["asks"])
                {
                    var order = new Order
                    {
                        time = curTime,
                        amount = (double)b.Last,
                        price = Math.Round((double)b.First, _exchange.prescision),
                        volume = Math.Round(Math.Round((double)b.First, _exchange.prescision) * Math.Round((double)b.Last, _exchange.prescision), _exchange.prescision),
                        direction = Order.Direction.Sell
                    };
                    _exchange.Orders[pair].AddOrder(order);
                }
            }
        }

        /// <summary>
        /// Получение списка свечей
        /// </summary>
        /// <param name="pair"> Пара с обновлёнными данными которую необходимо проверить </param>
        /// <param name="deep"> Определённое количество обновленных тиков которое необходимо запросить </param>
        public void GetHistoricalData(LoadHisrotyTick pair, int deep)
        {
            if (CheckDifTime())
                _exchange.SetFirstTime();

            var deltaTime = (long)(_currentTime - _exchange.DataRequestTime).TotalSeconds;
            long fromUnixTime = (long)(_exchange.DataRequestTime - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;

            string endpoint = $"/api/trades/{pair._instr}";
            string timeframe = ConvertedTimeTransaction(deltaTime);
#if DEBUG
            Console.WriteLine($"{_exchange.Title} - {pair._namePair} - {Thread.CurrentThread.ManagedThreadId}: " +
                $"GetHistoricalData");
#endif
            try
            {
                var wb = new WebClient();
                endpoint += "/" + fromUnixTime + "/" + timeframe + "?limit=" + deep;
                byte[] resp = wb.DownloadData(_publicApiUrl + endpoint);
                string responseInString = Encoding.UTF8.GetString(resp);
                List<Trade> trades = GetQuotesFromExchange(pair._namePair, Encoding.UTF8.GetString(resp)).ToList();
            }
            catch (WebException e)
            {
                if (e.Response == null)
                    return;
                using (StreamReader r = new StreamReader(e.Response.GetResponseStream()))
                { string jsonx = r.ReadToEnd(); }
            }
        }

        /// <summary>
        /// Передача ордера на сервер и принятие ответа
        /// </summary>
        /// <param name="trade"> Обновление состояния трейда </param>
        /// <param name="param"> Информация для заполнения пустых полей в трейде </param>
        public string PostNewOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            return NewOrderLiqui(trade, param);
        }

        /// <summary>
        /// Отмена ордера
        /// </summary>
        /// <param name="trade">Ордер, который нужно отменить</param>
        /// <param name="param">Параметры для отмены</param>
        public void CancelUserOrder(TradesOpen trade, ParamOfTransactionModel param)
        {
            trade.CancelCounter += 1;
            try
            {
                string endpoint = $@"https://yobit.net/tapi";
                string query = CancelOrder(trade); //нужный нам параметр в запросе
                byte[] payload;
                query = query + "&order_id=" + trade.NumberMarket;
                string parameters = query + "&nonce=" + GenerateTimeNonce();
                payload = Encoding.UTF8.GetBytes(parameters);

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(endpoint);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.Headers["key"] = _exchange.APIKey; // public key
                webRequest.ContentLength = payload.Length;
                webRequest.AllowWriteStreamBuffering = false;

                DoSign(ref webRequest, ref parameters, endpoint, _exchange.APIKey, _exchange.SecretKey);
                Stream stream = webRequest.GetRequestStream();
                stream.Write(payload, 0, payload.Length);
                stream.Close();

                using (var webRes = (HttpWebResponse)webRequest.GetResponse())
                {
                    StreamReader reader = new StreamReader(webRes.GetResponseStream(), Encoding.UTF8);
                    string JSONresult = reader.ReadToEnd();
                    var jresult = JObject.Parse(JSONresult);
                    if ((int)jresult.First.First == 1)
                    {
                        Trade msg = new Trade();
                        msg.time = _exchange.GetServerTime;
                        msg.tradeId = Int32.Parse(trade.NumberUser);
                        msg.DateMessage = DateTime.Now;
                        trade.statusOrder = StatusOrders.WaitCancel;
                    }
                }
            }
            catch (WebException wex)
            {
                if (wex.Message == "The remote server returned an error: (400) Bad Request.")
                {
                    SendLogMessage("Ошибка: Неверный ключ ", LogMessageType.Error);
                    SendLogMessage("Выполняется запрос на кол-во комиссионных", LogMessageType.System);
                }

                OrdersTransaction.SetOrderError(trade, EventOrderTransactionStatus.Rejecting, wex.Message);
            }
            catch (FormatException formatEx)
            {
                OrdersTransaction.SetOrderError(trade, EventOrderTransactionStatus.Rejecting);
                OnError(_exchange, $"CancelUserOrder: FormatException - {formatEx}");
            }
        }

        /// <summary>
        /// Обновление состояния ордера
        /// </summary>
        /// <param name="key"> ключ, необходимый стабильной передаче данных и получения ответа </param>
        /// <param name="secret"> секрет, необходимый стабильной передаче данных и получения ответа </param>
        /// <param name="limit"> запрашиваемый лимит   </param>
        public List<Orders> GetCancelOrders(string key, string secret, int limit)
        {
            var query = "active_orders";

            string resp = RequestPost(query, new Dictionary<string, string>(), key, secret);

            var orders = JObject.Parse(resp);

            string sideOfOrder;
            var ordersList = new List<Orders>();

            var jOrders = JArray.Parse((string)orders["return"].ToString());

            foreach (var o in jOrders)
            {
                Orders tempOrder = new Orders();

                var jOrder = o.First;

                switch ((int)jOrder["type"])
                {
                    case 1: sideOfOrder = "BUY"; break;
                    case 2: sideOfOrder = "SELL"; break;
                    default: { SendLogMessage($"Side {(string)jOrder["side"]} is nor recognized!", LogMessageType.Error); continue; }
                }

                ordersList.Add(tempOrder);
            }
            return ordersList;
        }

        /// <summary>
        /// Обновление состояния ордера
        /// </summary>
        /// <param name="key"> ключ, необходимый стабильной передаче данных и получения ответа </param>
        /// <param name="secret"> секрет, необходимый стабильной передаче данных и получения ответа </param>
        /// <param name="symbol"> символьный код выставленного ордера </param>
        public List<Orders> GetActiveOrders(string key, string secret, string symbol)
        {
            var query = "active_orders";

            string resp = RequestPost(query, new Dictionary<string, string>(), key, secret);

            var orders = JObject.Parse(resp);

            string sideOfOrder;
            var ordersList = new List<Orders>();

            foreach (var o in orders["return"].Children())
            {
                string pair = (string)o.First["pair"];

                switch ((int)o.First["type"])
                {
                    case 0: sideOfOrder = "BUY"; break;
                    case 1: sideOfOrder = "SELL"; break;
                    default: { SendLogMessage($"Side {(string)o.First["type"]} is not recognized!", LogMessageType.Error); return null; }
                }

                Orders tempOrder = new Orders();

                ordersList.Add(tempOrder);
            }
            return ordersList;
        }

        /// <summary>
        ///Получение всех сделок
        /// </summary>
        /// <param name="key"> ключ, необходимый стабильной передаче данных и получения ответа </param>
        /// <param name="secret"> секрет, необходимый стабильной передаче данных и получения ответа </param>
        /// <param name="symbols"> символьный код выставленного ордера </param>
        /// <param name="limit"> запрашиваемый лимит </param>
        public List<Deal> GetUserDeals(string key, string secret, string symbols, int limit)
        {
            var query =

                $"symbols={symbols}&" +
                $"timestamp={(int)(DateTime.UtcNow - epoch).TotalSeconds}&" +
                $"limit={limit}";

            var resp = RequestPost(query, new Dictionary<string, string>(), key, secret);
            return null;
        }

        /// <summary>
        /// Получение информации о запрошенной бирже
        /// </summary>
        /// <param name="pubKey"> Публичный ключ который записывается в заголовок запроса </param>
        /// <param name="secKey"> Секретрный ключ, который используется для подписи клиента </param>
        public List<SecPosition> GetAccountInfo(string pubKey, string secKey)
        {
            // Передача в заголовок запроса публичного ключа
            var response = Requester.GetPrivateResponse
            (
                pubKey,
                secKey
            );

            if (response == null) return null;

            var jResult = JObject.Parse(response);

            var accounts = new List<SecPosition>();

            return accounts;
        }

        #region Withdraw
        /// <summary>
        /// Получение данных о вводе-выводе валюты
        /// </summary>
        /// <param name="withdrawModel"> Модель, содержит данные для запроса</param>
        public WithdrawExmoModel Withdraw(CryptoWithdrawModel withdrawModel)
        {
            using (var wb = new WebClient())
            {
                var endpoint = $"{_publicApiUrl}/withdraw_crypt";
                var nonce = GenerateTimeNonce();
                var message = $"nonce={nonce}&currency={withdrawModel.Юcy}&amount"
                + $"={withdrawModel.Amount}&address={withdrawModel.Address}";

                var sign = HashSignature(message, withdrawModel.SecrKey);
                wb.Headers.Add("Sign", sign);
                var data = wb.UploadData(endpoint, Encoding.UTF8.GetBytes(message));
            }
            return null;
        }

        /// <summary>
        /// Получение кошолька, с которого будет списываться валюта
        /// </summary>
        /// <param name="withdrawModel">Модель, содержит данные для запроса</param>
        public void GetWallet(CryptoWithdrawModel withdrawModel)
        {
            using (var wb = new WebClient())
            {
                var endpoint = $"{_publicApiUrl}/deposit_address";
                var nonce = GenerateTimeNonce();
                var message = $"nonce={nonce}";
                var sign = HashSignature(message, withdrawModel.SecrKey);
                wb.Headers.Add("Sign", sign);
                var data = wb.UploadData(endpoint, Encoding.UTF8.GetBytes(message));
                var json = System.Text.Encoding.UTF8.GetString(data);
                var jArray = JArray.Parse(json);
                var wallet = jArray.FirstOrDefault(j => (string)j["currency"] == withdrawModel.Юcy);
                withdrawModel.Wallet = wallet != null ? (string)wallet["address"] : throw new Exception("Кошелек с нужной Валютой не найден");
            }
        }
        #endregion

        /// <summary>  
        ///Подпись запроса на сервер  
        /// </summary>
        /// <param name="wr"> Запрос на сервер </param>
        /// <param name="parameters"> Параметры запроса, которые добавляем в потом к запросу на сервер </param>
        /// <param name="endpoint"> Конечная точка по которой буде передаваться запрос </param>
        /// <param name="pubKey">  Публичный ключ, который записывается в заголовки запросов  </param>
        /// <param name="secKey">  Секретный ключ, используется для подписи  </param>
        public override void DoSign
        (
            ref HttpWebRequest wr,
            ref string parameters,
            string endpoint,
            string pubKey,
            string secKey
        )
        {
            var currentTime =GenerateTimeNonce();

            //Подписка
            var signature = HashSignature(parameters, secKey);

            //Запись в заголовки запроса сгенерированной цифровой подписи
            wr.Headers.Add("Sign", signature);
        }

        #region Update
        /// <summary>
        /// Обновление состояния заявки запрошенной с сервера
        /// </summary>
        /// <param name="typeRequest"> Тип запроса </param>
        /// <param name="history"> Структура с информацией о последнем обновленном состояния трейда </param>
        /// <param name="result"> Ответ от сервера </param>
        public override void Update
        (
            string typeRequest,
            LoadHisrotyTick history,
            string result,
            DateTime curTime
        )
        {
            switch (typeRequest)
            {
                case "GetUpdateTicker": //secs     // получение полей по конкретному ключу для обновления трейда 
                    UpdateSecuritiesInfoM(result, history);
                    break;
                case "GetUpdateTick"://trades
                    UpdateTick(result, history);
                    break;
                case "GetUpdateOrderBook"://depth
                    UpdateOrderBook(result, history._namePair, curTime);
                    break;
                case "NewState":
                    ConfigurationDataRequest(history);
                    break;
            }
        }
        #endregion
    }
}
