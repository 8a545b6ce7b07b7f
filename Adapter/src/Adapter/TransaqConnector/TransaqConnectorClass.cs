/*
 * Adapts a server connector to the program's terminal interface. It keeps a list of connection
 * settings, connects by sending a connect command through OConn, and records the real connection
 * state only when SetServerStatus reports it. Robot requests enter through SendTransaction, become
 * parameter models sent by TransactionOrder, and the server reply decides whether the robot's
 * order or stop model gets a transaction number or is cancelled. Polling calls
 * (GetStatusAndBalanceOrder, SetDealTradeList) then match the robot's orders by number to rows of
 * the DataProvider tables and copy status, balance and deals back into the robot's trades.
 */
using Adapter.Model;
using Adapter.TransaqConnector.Logik;
using Adapter.TransaqConnector.Model;
using Adapter.TransaqConnector.Settings;
using DralaTec.Model;
using DralaTec.Model.OrderAndStopOrderModels;
using BelbeNor;
using BelbeNor.CommonSettings.Terminals;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Terminals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Adapter.TransaqConnector
{
    /// <summary>
    /// After construction, StaticTrCon, _level1 and _level2 all refer to this same instance.
    /// </summary>
    public class TransaqConnectorClass : AbstractTerminal, ITerminal
    {
        /// <summary>
        /// Holds the connector tables (securities, orders, stops, deals, ticks, money limits and
        /// positions) and the command builder; every table getter and every lookup by number reads
        /// from it.
        /// </summary>
        internal Data DataProvider;
        public TransaqConnectorClass StaticTrCon;
        internal string PathSaveSettings;
        /// <summary>
        /// Takes command strings and returns the server's reply string, which IsSuccess parses;
        /// Createsubscribe and Unsubscribe are called per connection setting.
        /// </summary>
        public ITxmlConnector OConn;
        private string _apDir; //application directory

        /// <summary>
        /// Set by Connecting and cleared by SetServerStatus, so it stays true from the connect
        /// command until the server_status reply.
        /// </summary>
        public bool BConnecting;
        public bool BDisconnecting;
        /// <summary>
        /// Changed only by SetServerStatus (from the server's answer) and by Disconnect, never by a
        /// successful connect command alone.
        /// </summary>
        public bool BConnected;
        private ChoiceTransactionTrCon choiceTransactionTrCon;
        internal TrConSettingModel commonSetting;

        /// <summary>
        /// Settings passed through Connecting; Disconnect unsubscribes and clears them, and
        /// SetServerStatus pushes the connection state to each of them.
        /// </summary>
        private List<TrConItem> _useTrItems;
        private DateTime _lastCheckTime;
        private bool _addAdditionalLogOfTrasaction;
        private bool IsSendMessageHisoryNotLoad;
        private int _counter;
        private DateTime _startTime;
        private DateTime _endTime;

        /// <summary>
        /// Разбор ответов в таблицы коннектора
        /// </summary>
        internal Translator translator;

        /// <summary>
        /// Инструменты и котировки (уровни 1 и 2) и список инструментов отдает сам коннектор
        /// </summary>
        internal TransaqConnectorClass _level1, _level2;
        /// <summary>
        /// Refers to the same Data object as DataProvider.
        /// </summary>
        internal Data ObjProvider;
        private HistoricalDataProcessing _historycalDataProcessing;
        private HistoricalDataProcessing dataGetter;

        /// <summary>
        /// Уровень логов библиотеки коннектора (1 - ошибки, 2 - и статусы команд, 3 - и отладка)
        /// </summary>
        public int CmbxLevelLogs { get; set; } = 1;

        /// <summary>
        /// Запросы на выставление стоп-заявок по позиции
        /// </summary>
        public List<ParamOfTransactionModel> FlagForChangePosition { get; } = new List<ParamOfTransactionModel>();

        /// <summary>
        /// Only the directory part of the given path is kept, as _apDir; Connecting later hands it
        /// to Createsubscribe, with an empty string used if it is null.
        /// </summary>
        public TransaqConnectorClass(string path)
        {
            // For a path such as C:\app\robot.exe this leaves C:\app; for a root path
            // GetDirectoryName returns null.
            path = System.IO.Path.GetDirectoryName(path);
            _apDir = path;
            var dll = _apDir + @"/libs/txmlconnector64.dll";

            StaticTrCon = this;

            OConn = new TXmlConnector2();//Подключаем оболку
            DataProvider = new Data(this);
            ObjProvider = DataProvider;
            _level1 = this;
            _level2 = this;
            translator = new Translator(this);
            choiceTransactionTrCon = new ChoiceTransactionTrCon();
            _useTrItems = new List<TrConItem>();
            GetSymbolsSupplyData();
            _historycalDataProcessing = new HistoricalDataProcessing();
            dataGetter = _historycalDataProcessing;

            // The rows go into one static object shared by all instances; AddRow assigns by key,
            // so building a second connector overwrites the same seven rows instead of adding
            // duplicates.
            Commentary.BlBl.AddRow("LastPrice", "LastPrice");
            Commentary.BlBl.AddRow("LastPrice -1", "LastPrice -1 ");
            Commentary.BlBl.AddRow("cci", "cci");
            Commentary.BlBl.AddRow("cci -1", "cci -1 ");
            Commentary.BlBl.AddRow("ra", "ra");
            Commentary.BlBl.AddRow("ra -1", "ra -1 ");
            Commentary.BlBl.AddRow("spred", "spred");
        }

        /// <summary>
        /// Получить настройки подключения к терминалу
        /// </summary>
        /// <returns></returns>
        public override List<ITerminalInfo> GetTerminalSetting()
        {
            // Returns a new list, so removing from the result leaves ListTerminalInfo untouched,
            // though the setting objects themselves are shared.
            return ListTerminalInfo.ToList();
        }

        /// <summary>
        /// Удаляет настройки подключения  к терминалу
        /// </summary>
        /// <param name="setiing"></param>
        public override void DelTerminalSetting(ITerminalInfo setiing)
        {
            // A setting not in the list is ignored by Remove.
            ListTerminalInfo.Remove(setiing);
        }

        /// <summary>
        /// Добавляет навую запись настроек для подлючения к терминалу
        /// </summary>
        /// <param name="setiing"></param>
        public override void AddTerminalSetting(ITerminalInfo setiing)
        {
            // The Contains check keeps the same entry from appearing twice, for example when
            // LoadSettings adds items already present.
            if (!ListTerminalInfo.Contains(setiing))
                ListTerminalInfo.Add(setiing);
        }

        public override void ExecutePartialOrders(BaseRobotModel brmodel)
        {
        }

        /// <summary>
        /// Подключение по настройке, выбранной в таблице терминалов (иначе по первой); сервер отвечает о подключении через server_status
        /// </summary>
        public override bool Connect()
        {
            // OrderBy sorts false before true and is stable, so the selected setting comes first
            // and the rest keep their order. Example: settings [A, B, C] with B selected give keys
            // [true, false, true], so B is used; with nothing selected, or a selection that is not
            // in the list, A is used. If there is no TrConItem at all, no command is sent and
            // false is returned.
            var settingTrCon = ListTerminalInfo.OfType<TrConItem>().OrderBy(item => item != _selectedItem).FirstOrDefault();
            // True only means the server accepted the connect command; the connection itself is
            // confirmed later through SetServerStatus.
            return settingTrCon != null && Connecting(settingTrCon);
        }

        TrConItem _selectedItem;

        /// <summary>
        /// Подключение, выбранное в таблице терминалов
        /// </summary>
        public bool Connect(TrConItem item)
        {
            // The selection stays in _selectedItem, so later Connect and Reconnect calls reuse
            // this setting.
            _selectedItem = item;
            return Connect();
        }

        /// <summary>
        /// Время последнего подключения к TrCon
        /// </summary>
        public DateTime LastConnectTrCon { get; set; }

        /// <summary>
        /// Перепоздключение к серверу
        /// </summary>
        public void Reconnect()
        {
            // Disconnect clears _useTrItems and the flags first, so Connect starts again from the
            // selected (or first) setting with a fresh handler.
            Disconnect();
            Connect();
        }

        /// <summary>
        /// Подключение к терилам 
        /// </summary>
        /// <returns></returns>
        public override bool GetConnecTerminalToServer(BaseRobotModel brm)
        {
            // Only BConnected is checked, so while a connect is still waiting for server_status a
            // call here sends another connect command.
            return BConnected || Connect();
        }

        /// <summary>
        /// Each call gives the setting a new DataHandler, replacing any earlier one. The setting is
        /// added to _useTrItems before the command is sent, so Disconnect unsubscribes it even if
        /// the server rejects the connect.
        /// </summary>
        private bool Connecting(TrConItem settingTrCon)
        {
            settingTrCon._connectorName = settingTrCon.Name;
            settingTrCon.Handler = new DataHandler(this, settingTrCon);
            if (!_useTrItems.Contains(settingTrCon))
                _useTrItems.Add(settingTrCon);
            BConnecting = true;
            // Records the local time of the attempt, not of a confirmed connection.
            LastConnectTrCon = DateTime.Now;
            OConn.Createsubscribe(_apDir ?? "", settingTrCon, CmbxLevelLogs);
            return IsSuccess(OConn.SendCommand(DataProvider.TransaqCommand.Connect(settingTrCon.Login, settingTrCon.Password,
                settingTrCon.IP, settingTrCon.Port)));
        }

        /// <summary>
        /// Ответ сервера на команду: result success="true"; текст ошибки уходит в сообщения коннектора
        /// </summary>
        private bool IsSuccess(string reply)
        {
            // A null or empty reply counts as failure and is itself used as the message; any other
            // reply must be well-formed XML, since XElement.Parse throws otherwise. Example: a
            // result element with success="false" and a message child "Bad login" returns false
            // and reports "Bad login"; a result with success="true" returns true with no message.
            var result = string.IsNullOrEmpty(reply) ? null : XElement.Parse(reply);
            if (result?.Attribute("success")?.Value == "true")
                return true;
            // Falls back to the raw reply when the reply has no message element.
            TerminalMessage(this, new MessageEventArgs { Message = result?.Element("message")?.Value ?? reply });
            return false;
        }

        /// <summary>
        /// Состояние подключения из ответа server_status
        /// </summary>
        internal void SetServerStatus(string connected, string message)
        {
            // Only the exact string "true" counts as connected; null or any other value marks the
            // terminal and every used setting as disconnected and reports the message.
            BConnecting = false;
            BConnected = connected == "true";
            _useTrItems.ForEach(item => item.IsConnect = BConnected);
            IsConnect = BConnected;
            if (!BConnected)
                TerminalMessage(this, new MessageEventArgs { Message = message });
        }

        /// <summary>
        /// Изменились котировки, заявки, сделки или позиции
        /// </summary>
        internal void TablesChanged()
        {
            ChangeTables();
        }

        public override void Disconnect()
        {
            // The reply to the disconnect command is ignored; local state is cleared whatever the
            // server answers, and BDisconnecting is true only while this method runs.
            BDisconnecting = true;
            OConn.SendCommand(DataProvider.TransaqCommand.Disconnect());
            // Each used setting is marked disconnected and unsubscribed before the list is
            // emptied, so the next Connecting adds it again.
            foreach (var item in _useTrItems)
            {
                item.IsConnect = false;
                OConn.Unsubscribe(item);
            }
            _useTrItems.Clear();
            BConnected = false;
            IsConnect = false;
            BDisconnecting = false;
        }

        /// <summary>
        /// Команда серверу; true, если сервер ее принял
        /// </summary>
        public bool Reflect(string command, string type)
        {
            // The type argument is not used; the result is only whether the server's reply says
            // success="true".
            return IsSuccess(OConn.SendCommand(command));
        }

        public override ISecurity GetSecurity(string instrument, string classCode)
        {
            // A null or empty classCode matches any class, so when several classes share a seccode
            // the first one in the table wins.
            return DataProvider.CurrentParamModelTrConList.FirstOrDefault(s =>
                s.Seccode == instrument && (string.IsNullOrEmpty(classCode) || s.ClassCode == classCode));
        }

        public override List<IOrders> GetOrders()
        {
            return DataProvider.OrdersList.ToList();
        }

        public override List<IOrders> GetOrders(string clientCode, string instrument)
        {
            // Filters by client code and symbol together and returns a new list, unlike
            // GetTableOrders, which returns the live table.
            return DataProvider.OrdersList.Where(o => o.ClientCode == clientCode && o.Symbol == instrument).ToList();
        }

        public override IList<IStop> GetStops()
        {
            return DataProvider.StopsList.ToList();
        }

        public override IList<IStop> GetStops(string clientCode, string account)
        {
            // Filters by client code and account together; a stop matching only one of them is
            // left out.
            return DataProvider.StopsList.Where(s => s.ClientCode == clientCode && s.Account == account).ToList();
        }

        public List<AccountsPair> GetPairClienCodesAccount()
        {
            // Each client code is used as both account and client code, in the same way as
            // GetAccount.
            return DataProvider.GetClientCode().Select(c => new AccountsPair { Account = c, ClientCode = c }).ToList();
        }

        public IList<string> GetClienCodes()
        {
            return DataProvider.GetClientCode();
        }

        public string GetAccount(string clientCode)
        {
            // у коннектора счет и код клиента совпадают
            return clientCode;
        }

        /// <summary>
        /// Подключения коннектора в файл настроек (PathSaveSettings - папка настроек)
        /// </summary>
        public override void SaveSettings()
        {
            // Only TrConItem entries are written, so settings of other ITerminalInfo types in
            // ListTerminalInfo are not saved.
            XmlHistory.SetXmlData(XmlHistory.FilenameTrConItemSetting, ListTerminalInfo.OfType<TrConItem>().ToList(), PathSaveSettings);
        }

        public override void LoadSettings()
        {
            // A null result or data of another type leaves the list unchanged; each loaded item
            // goes through AddTerminalSetting and its duplicate check.
            if (XmlHistory.GetXmlData(XmlHistory.FilenameTrConItemSetting, PathSaveSettings) is List<TrConItem> items)
                items.ForEach(AddTerminalSetting);
        }

        /// <summary>
        /// Номер транзакции, принятой сервером; null, если сервер ее не принял
        /// </summary>
        public override string TransactionOrder(Adapter.Model.ParamOfTransactionModel paramOfTransaction, DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade)
        {
            // The reply is parsed twice, once by IsSuccess and again here to read transactionid
            // from the root. Example: a result with success="true" and transactionid="123" returns
            // "123"; a success reply without that attribute returns null, just like a rejection.
            var reply = choiceTransactionTrCon.GetTrasaction(this, paramOfTransaction);
            return IsSuccess(reply) ? XElement.Parse(reply).Attribute("transactionid")?.Value : null;
        }

        public override void ExecuteUserConnector(string path)
        {
        }

        public override bool SetTransactionsPerSecond(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, Adapter.Model.ParamOfTransactionModel paramOfTransaction)
        {
            // Always returns true; no per-second count is kept here.
            return true;
        }

        /// <summary>
        /// Заявка робота (или ее снятие) уходит на сервер; заявка сделки робота получает номер транзакции
        /// </summary>
        public override void SendTransaction(BaseRobotModel brm, InnerClassForTranslateParam inn)
        {
            // A null command becomes an empty string, which matches none of the prefixes below and
            // so goes down the order path as a closing order.
            var command = inn.NameSignalOrCommand ?? "";
            // The robot's trade is found by its position; it is null when inn.Pos is null or no
            // trade holds that position, and then nothing is recorded on a model after sending.
            var trade = inn.Pos == null ? null : brm.TradeList.FirstOrDefault(t => t.PositionTrade == inn.Pos);
            // снятие заявки или стоп-заявки: стоп-заявка снимается командой снятия стоп-заявки
            if (command.StartsWith("Kill"))
            {
                // Any command starting with KillStop is sent as a stop-order kill and any other
                // Kill command as an order kill.
                var isStopKill = command.StartsWith("KillStop");
                // The four named commands take the number from the trade's matching model; other
                // Kill commands fall back to inn.StopOrder or inn.Order. Example:
                // KillStopOrderClose uses CloseStopOrderTradeModel.Number with the stop-kill
                // request type. When no number is found, no command is sent.
                var kill = command == DralaTec.Config.Cfg.EnumTypeCommand.KillOrderOpen.ToString() ? trade?.OpenTradeModel?.Number
                    : command == DralaTec.Config.Cfg.EnumTypeCommand.KillOrderClose.ToString() ? trade?.CloseTradeModel?.Number
                    : command == DralaTec.Config.Cfg.EnumTypeCommand.KillStopOrderOpen.ToString() ? trade?.OpenStopOrderTradeModel?.Number
                    : command == DralaTec.Config.Cfg.EnumTypeCommand.KillStopOrderClose.ToString() ? trade?.CloseStopOrderTradeModel?.Number
                    : isStopKill ? inn.StopOrder?.Number : inn.Order?.Number;
                if (kill != null)
                    TransactionOrder(new Adapter.Model.ParamOfTransactionModel { TypeOrder = isStopKill ? Adapter.Config.ConfigTermins.TypeRequestForTransactionKillStopOrder : Adapter.Config.ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = kill, Bot = brm }, trade);
                return;
            }
            // Only Buy and Short prefixes mean opening; any other command, such as Sell, is
            // treated as closing and uses the close models.
            var isOpen = command.StartsWith("Buy") || command.StartsWith("Short");
            var order = trade == null ? null : isOpen ? trade.OpenTradeModel : trade.CloseTradeModel;
            // стоп-заявка робота уходит стоп-заявкой сервера (цена активации - цена стопа)
            var isStop = inn.TypeOrders == BelbeNor.Config.CfgBelbeNor.EnumTypeOrders.Stop || inn.TypeOrders == BelbeNor.Config.CfgBelbeNor.EnumTypeOrders.StopMarket;
            // A stop model is chosen only for a stop request that has a robot trade; for plain
            // orders it stays null.
            var stop = trade == null || !isStop ? null : isOpen ? trade.OpenStopOrderTradeModel : trade.CloseStopOrderTradeModel;
            var number = TransactionOrder(new Adapter.Model.ParamOfTransactionModel
            {
                TypeOrder = isStop ? Adapter.Config.ConfigTermins.TypeRequestForTransactionStopLimit : Adapter.Config.ConfigTermins.TypeRequestForTransactionOrder,
                PriceStop = inn.StopOrderPrice,
                IsMarketOrder = inn.TypeOrders == BelbeNor.Config.CfgBelbeNor.EnumTypeOrders.Market ? Adapter.Config.ConfigTermins.Market : Adapter.Config.ConfigTermins.Limit,
                Account = inn.Account ?? brm.Account,
                ClientCode = inn.ClientCode ?? brm.ClientCode,
                Symbol = inn.Symbol,
                ClassCode = inn.ClassCode,
                Operation = inn.Operation == Adapter.Config.ConfigTermins.Buy ? 'B' : 'S',
                Price = isStop ? inn.StopFilled : inn.OrderPrice,
                Quantity = inn.Lot,
                Comment = inn.Comment,
                Bot = brm
            }, trade);
            // For a stop request the number is stored even when it is null; a rejection marks the
            // stop Cancel, and for an opening stop the trade's StatusOpen becomes Cancel too,
            // while a rejected closing stop leaves StatusClose as it was.
            if (stop != null)
            {
                stop.Number = number;
                stop.Status = number == null ? Adapter.Config.ConfigTermins.Cancel : Adapter.Config.ConfigTermins.Active;
                if (number == null && isOpen) trade.StatusOpen = stop.Status;
                return;
            }
            // A stop request without a stop model, or an order without a robot trade, has already
            // been sent and records nothing further.
            if (order == null || isStop) return;
            // A rejected plain order gets no number and is passed to CancelUnsent together with
            // its trade.
            if (number == null)
            {
                // сервер заявку не принял (result success="false")
                CancelUnsent(trade, order);
                return;
            }
            // The stored transaction number is what GetOrder later matches against the order
            // table's Number.
            order.Number = number;
            order.Status = Adapter.Config.ConfigTermins.Active;
        }

        /// <summary>
        /// Заявка таблицы заявок по номеру транзакции (номер заявки робота)
        /// </summary>
        private IOrders GetOrder(DralaTec.Model.OrderAndStopOrderModels.OrderTradeModel model)
        {
            // A null model or a model without a number gives null, so callers can pass any of a
            // trade's order models unchecked.
            return model?.Number == null ? null : DataProvider.OrdersList.FirstOrDefault(o => o.Number == model.Number);
        }

        /// <summary>
        /// Статус стоп-заявки робота из таблицы стоп-заявок; заявка, выставленная сработавшей стоп-заявкой
        /// (номер заявки биржи в строке стоп-заявки), - заявка робота от стоп-заявки
        /// </summary>
        private void SetStopOrder(StopOrderTradeModel stopModel, DralaTec.Model.OrderAndStopOrderModels.OrderTradeModel model)
        {
            // The stop row is found by the robot's stop number; its status is copied, and the
            // order whose Id equals the stop's NumberOrder (the order placed when the stop fired)
            // gives its Number to both the order-from-stop model and NumberLinkedOrder.
            var stop = stopModel?.Number == null ? null : DataProvider.StopsList.FirstOrDefault(s => s.Number == stopModel.Number);
            if (stop == null) return;
            stopModel.Status = stop.Status;
            var order = DataProvider.OrdersList.FirstOrDefault(o => o.Id == stop.NumberOrder);
            if (order != null) model.Number = stopModel.NumberLinkedOrder = order.Number;
        }

        /// <summary>
        /// Статус и остаток заявки робота из таблицы заявок
        /// </summary>
        private IOrders SetOrder(DralaTec.Model.OrderAndStopOrderModels.OrderTradeModel model)
        {
            // Copies Status and Balance into the robot's model and returns the row, so callers can
            // choose between the plain order and the order from a stop.
            var order = GetOrder(model);
            if (order == null) return null;
            model.Status = order.Status;
            model.Balance = order.Balance;
            return order;
        }

        /// <summary>
        /// Сделки заявок робота в его сделках (сделка несет номер заявки биржи)
        /// </summary>
        public override void SetDealTradeList(BaseRobotModel brm)
        {
            // All four order models of each trade are searched, so deals of an order placed by a
            // fired stop are collected too; SetTradePrices runs after the deals are added.
            foreach (var trade in brm.TradeList)
            {
                SetDeals(trade, GetOrder(trade.OpenTradeModel), Adapter.Config.ConfigTermins.OpenPos);
                SetDeals(trade, GetOrder(trade.OpenOrderFromStopOrderTradeModel), Adapter.Config.ConfigTermins.OpenPos);
                SetDeals(trade, GetOrder(trade.CloseTradeModel), Adapter.Config.ConfigTermins.ClosePos);
                SetDeals(trade, GetOrder(trade.CloseOrderFromStopOrderTradeModel), Adapter.Config.ConfigTermins.ClosePos);
                SetTradePrices(trade);
            }
        }

        private void SetDeals(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, IOrders order, string direction)
        {
            if (order == null) return;
            // Deals are matched by the order's Id, not its transaction number, and deals whose
            // NumberTrade is already in trade.Deals are skipped. ToList finishes the filter, which
            // reads trade.Deals, before the loop adds to it. Example: the table holds deals 1 and
            // 2 for the order and the trade already has 1, so only 2 is added.
            foreach (var deal in DataProvider.DealsList.Where(d => d.Order == order.Id && trade.Deals.All(t => t.NumberDeal != d.NumberTrade)).ToList())
            {
                var item = new DealsOpenClose
                {
                    Direction = direction, NumberDeal = deal.NumberTrade, DateDeal = deal.DateTrade, NumberOrderDeal = deal.Order,
                    SeccodeDeal = deal.Symbol, OperationDeal = deal.Operation, PriceDeal = deal.Price, QuantityDeal = deal.Quantity,
                    VolumeDeal = deal.Volume, CommentDeal = deal.Comment
                };
                // The same object goes into both lists, so a later change to it shows in both.
                trade.Deals.Add(item);
                trade.DealsForRowDetails.Add(item);
            }
        }

        /// <summary>
        /// Статус и остаток заявок и стоп-заявок сделок робота из таблиц заявок и стоп-заявок; заявка сделки -
        /// ее заявка или заявка ее сработавшей стоп-заявки (исполненная из них)
        /// </summary>
        public override void GetStatusAndBalanceOrder(BaseRobotModel brm)
        {
            foreach (var trade in brm.TradeList)
            {
                // Stop models are handled first so that the order-from-stop models get their
                // numbers before SetOrder looks them up below.
                SetStopOrder(trade.OpenStopOrderTradeModel, trade.OpenOrderFromStopOrderTradeModel);
                SetStopOrder(trade.CloseStopOrderTradeModel, trade.CloseOrderFromStopOrderTradeModel);
                // OrderBy on "status is not Performed" puts a performed order first; otherwise the
                // first non-null in array order wins. Example: plain open order Active and order
                // from stop Performed gives the order from stop; both Active gives the plain
                // order.
                var open = new[] { SetOrder(trade.OpenTradeModel), SetOrder(trade.OpenOrderFromStopOrderTradeModel) }
                    .Where(o => o != null).OrderBy(o => o.Status != Adapter.Config.ConfigTermins.Performed).FirstOrDefault();
                if (open != null)
                {
                    trade.StatusOpen = open.Status;
                    trade.OpenBalance = open.Balance;
                    trade.OpenNubmer = open.Number;
                }
                var close = new[] { SetOrder(trade.CloseTradeModel), SetOrder(trade.CloseOrderFromStopOrderTradeModel) }
                    .Where(o => o != null).OrderBy(o => o.Status != Adapter.Config.ConfigTermins.Performed).FirstOrDefault();
                // исполненная заявка закрытия закрыла позицию: другой работающий выход сделки (тейк-профит или стоп-заявка) снимается
                if (close?.Status == Adapter.Config.ConfigTermins.Performed)
                {
                    // The statuses checked here were copied just above by SetOrder and
                    // SetStopOrder. Example: a closing take-profit order is Performed while the
                    // closing stop is still Active, so a stop-kill is sent; the exit that was
                    // performed is no longer Active and is left alone.
                    if (trade.CloseTradeModel?.Status == Adapter.Config.ConfigTermins.Active)
                        TransactionOrder(new Adapter.Model.ParamOfTransactionModel { TypeOrder = Adapter.Config.ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = trade.CloseTradeModel.Number, Bot = brm }, trade);
                    if (trade.CloseStopOrderTradeModel?.Status == Adapter.Config.ConfigTermins.Active)
                        TransactionOrder(new Adapter.Model.ParamOfTransactionModel { TypeOrder = Adapter.Config.ConfigTermins.TypeRequestForTransactionKillStopOrder, OrderNumberForKill = trade.CloseStopOrderTradeModel.Number, Bot = brm }, trade);
                }
                if (close != null)
                {
                    // The trade shows the chosen order's status, balance and number, and is left
                    // unchanged when no closing order was found in the table.
                    trade.StatusClose = close.Status;
                    trade.CloseBalance = close.Balance;
                    trade.CloseNubmer = close.Number;
                }
            }
        }

        /// <summary>
        /// Позиция робота по его сделкам
        /// </summary>
        public override void GetPositionFromTradeList(BaseRobotModel brm)
        {
            // Delegates to SetRobotPosition with the same robot.
            SetRobotPosition(brm);
        }

        /// <summary>
        /// Подписка на техущие котировки
        /// </summary>
        /// <param name="sec"></param>
        private void SubScribeQuote(ISecurity sec)
        {
            // One command per security, built from its seccode and class code.
            OConn.SendCommand(DataProvider.TransaqCommand.SubscribeQuotations(sec.Seccode, sec.ClassCode));
        }

        /// <summary>
        /// Подписка на котировки сразу нескольких инструментов
        /// </summary>
        ///<param name="secs"></param>
        private void SubScribeManyQuote(List<ISecurity> secs)
        {
            OConn.SendCommand(DataProvider.TransaqCommand.SubscribeManyQuotations(secs));
        }

        /// <summary>
        /// Подпись в истории
        /// </summary>
        /// <param name="sec"></param>
        /// <param name="timeFrame">таймфрейм подписки</param>
        /// <param name="typeTimeFrame">tick/sec/min</param>
        private void SubScribeHistory(ISecurity sec, int timeFrame, int subscribeTimeFrame, string typeTimeFrame)
        {

        }

        public void SubScribeTicks(List<ISecurity> secs)
        {
        }

        private void SubScribeTick(ISecurity sec)
        {

        }

        public override void SubScribeTickAndQuote(BaseRobotModel brm)
        {
            // The main instrument is looked up with the robot's TypeClassCode, the linked
            // instruments with their own class codes; any that are not in the securities table are
            // skipped without a message.
            Sibscribes(brm, brm.Instrument);
            // и связанные инструменты робота (рыночные ноги парного робота)
            foreach (var finInfo in brm.FinInfoBaseInstruments.ColFinInfoFromScript)
            {
                var sec = GetSecurity(finInfo.Seccode, finInfo.ClassCode);
                if (sec != null)
                    SubScribeQuote(sec);
            }
        }

        private void Sibscribes(BaseRobotModel brm, string symbol)
        {
            var sec = GetSecurity(symbol, brm.TypeClassCode);
            if (sec != null)
                SubScribeQuote(sec);
        }

        public void SubSccribeManyQoute(List<ISecurity> secs)
        {
           
        }

        /// <summary>
        /// This and the table getters below return DataProvider's own lists, not copies, so a
        /// caller changing them changes the connector tables.
        /// </summary>
        public override List<ISecurity> GetTableCurrentParam()
        {
            return DataProvider.CurrentParamModelTrConList;
        }

        public override List<ITick> GetTableAllTradesOrTick()
        {
            return DataProvider.TickList;
        }

        public override List<IOrders> GetTableOrders()
        {
            return DataProvider.OrdersList;
        }

        public override List<IStop> GetTableStopOrders()
        {
            return DataProvider.StopsList;
        }

        public override List<IDeals> GetTableDeals()
        {
            return DataProvider.DealsList;
        }

        public override List<ISecurity> GetTableOptions()
        {
            // Options are the securities whose SecType is exactly "OPT", returned as a new list.
            return DataProvider.CurrentParamModelTrConList.Where(s => s.SecType == "OPT").ToList();
        }

        public override List<IMoneyShares> GetTableLimitMoneyShares()
        {
            return DataProvider.LimitMoneySharesList;
        }

        public override List<IPositionShares> GetTablePositionShares()
        {
            return DataProvider.PositionSharesList;
        }

        public override List<IMoneyFutures> GetTableLimitMoneyFurures()
        {
            return DataProvider.LimitMoneyFuturesList;
        }

        public override List<IPositionFutures> GetTablePositionFutures()
        {
            return DataProvider.PositionFuturesList;
        }

        private int DiffTime { get; set; } = 0;

        /// <summary>
        /// Время сервера
        /// </summary>
        private DateTime TestTime { get; set; }

        private DateTime LastTime { get; set; }

        private void SetLastTime(string msg, DateTime time)
        {

        }

        public override DateTime GetServerTime()
        {
            // The local clock shifted by DiffTime seconds; with its initial 0 this is simply the
            // local time.
            return DateTime.Now.AddSeconds(DiffTime);
        }

        /// <summary>
        /// This and the Add methods below return true without touching the table or the item.
        /// </summary>
        public override bool AddSecurity(List<ISecurity> securityTable, ISecurity secItem)
        {
            return true;
        }

        public override bool CheckAddSecurityToAll(ISecurity secItem)
        {
            return true;
        }

        public override bool AddPositionShare(List<IPositionShares> positionSharesTable, IPositionShares posItem)
        {
            return true;
        }

        public override bool AddPositionFuture(List<IPositionFutures> positionFutureTable, IPositionFutures posItem)
        {
            return true;
        }

        public override bool AddMoneyShare(List<IMoneyShares> moneyShareTable, IMoneyShares moneyTiem)
        {
            return true;
        }

        public override bool AddMoneyFuture(List<IMoneyFutures> moneyFutureTable, IMoneyFutures moneyItem)
        {
            return true;
        }

        public override bool AddOrder(List<IOrders> orderTable, IOrders orderItem)
        {
            return true;
        }

        public override bool AddDeal(List<IDeals> dealTable, IDeals dealItem)
        {
            return true;
        }

        public override bool AddStop(List<IStop> stopTable, IStop stopItem)
        {
            return true;
        }
    
        /// <summary>
        /// Возвращает все возможные ТФами с которыми можно работать в программе
        /// </summary>
        /// <returns></returns>
        public override List<string> GetTimeFramesSupplyData()
        {
            return null;
        }

        public override Candles GetHistoryData(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd, int deep, ForeignInstrumentModel instr = null)
        {
            return null;
        }

        public Candles GetHistoricalDataToDl(AvalibleInstrumentsModel symbol, string timeFrame, DateTime dateStart, DateTime dateEnd)
        {
            return null;
        }

        public override void GetSymbolsSupplyData()
        {
        }
    }
}

namespace Adapter.TransaqConnector
{
    /// <summary>
    /// Обработка исторических данных коннектора (запросы истории идут через GetHistoryData)
    /// </summary>
    internal class HistoricalDataProcessing
    {
    }

    /// <summary>
    /// Строки комментария к графику робота: ключ и подпись
    /// </summary>
    internal static class Commentary
    {
        /// <summary>
        /// A single static instance shared by every connector; each constructor writes its rows
        /// here.
        /// </summary>
        public static readonly CommentaryRows BlBl = new CommentaryRows();
    }

    internal class CommentaryRows
    {
        /// <summary>
        /// Keyed by the row key, with the caption as value.
        /// </summary>
        public Dictionary<string, string> Rows { get; } = new Dictionary<string, string>();

        public void AddRow(string key, string caption)
        {
            // The indexer overwrites an existing key, so calling AddRow("cci", "cci") twice leaves
            // one entry instead of throwing.
            Rows[key] = caption;
        }
    }
}
