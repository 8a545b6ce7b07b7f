/*
 * Connects the program to the exchange over a CGate connection. Market and account data come in
 * through replication streams, and orders and cancels go out through a publisher. Connect picks
 * the connection items in use and starts a background thread that runs Start. Start opens the
 * connection, the stream listeners and the publisher, then loops on Process and TickAndOrdersLog
 * until _isExit is set by Disconnect or OnExit. OnStreamMessage writes stream rows into the shared
 * Data object while holding a lock on it. The robot-facing methods read the same tables under that
 * lock and fill in the robot's trade models.
 */
namespace Adapter.Plaza2
{
    using System.Linq;

    /// <summary>
    /// The connection thread and the callers share one Data object. Locking on _data guards the
    /// stream writes against the robot reads that also take that lock.
    /// </summary>
    public class Plaza2 : AbstractTerminal
    {
        /// <summary>
        /// Тип терминала в настройках подключения (CgateItem.TypeTerminal)
        /// </summary>
        public const string NamePlaza2 = "Plaza2";

        /// <summary>
        /// Потоки репликации, которые читает коннектор, если в настройках их нет
        /// </summary>
        private static readonly string[] DefaultStreams = { "FORTS_FUTINFO_REPL", "FORTS_FUTTRADE_REPL", "FORTS_POS_REPL", "FORTS_PART_REPL", "FORTS_ORDLOG_REPL" };

        /// <summary>
        /// The constructor sets this to the instance itself.
        /// </summary>
        public Plaza2 StaticPlaza2;
        /// <summary>
        /// Comes from the constructor. LoadSettings and SaveSettings both read and write settings
        /// at this path.
        /// </summary>
        internal string PathSaveSettings;
        private Adapter.Plaza2.Settings.HistoryPlaza2 _history;
        /// <summary>
        /// LoadSettings replaces this whole object. It holds the connection items (Users), the
        /// stream choices (StreamsCGate) and the server time shift.
        /// </summary>
        internal Adapter.Plaza2.Settings.SettingPlaza2 _setting;
        /// <summary>
        /// Tables filled from the replication streams. The connection thread writes them inside
        /// OnStreamMessage while holding a lock on this object.
        /// </summary>
        internal Data _data;
        /// <summary>
        /// The thread that runs Start. CheckReconnect tests whether it is alive, and Disconnect
        /// waits for it to end.
        /// </summary>
        private System.Threading.Thread _cGateThread;
        private System.Threading.Thread _cGateThreadFutOptTrade;
        private System.Threading.Thread _cGateThreadDeal;
        private System.Threading.Thread _cGateThreadOrdersLog;
        /// <summary>
        /// Connect rebuilds this list. Start uses only its first item, which is the selected item
        /// whenever that item is in use.
        /// </summary>
        private System.Collections.Generic.List<Adapter.Plaza2.Model.CgateItem> _useCgateItem;
        /// <summary>
        /// Connect(item) sets this. Connect then sorts this item to the front of _useCgateItem.
        /// </summary>
        private Adapter.Plaza2.Model.CgateItem _selectedItem;
        internal bool CriticalError;
        /// <summary>
        /// The stop flag for the loop in Start. Connect clears it, and Disconnect and OnExit set
        /// it.
        /// </summary>
        private bool _isExit;
        /// <summary>
        /// Set together with item.IsConnect and IsConnect, all from the publisher's state.
        /// </summary>
        private bool _isConnect;
        private bool _addAdditionalLogOfTrasaction;
        internal System.Collections.Generic.List<BelbeNor.Table.IOrdersLog> listOrdersLogScaner1;
        internal System.Collections.Generic.List<BelbeNor.Table.IOrdersLog> listOrdersLogScaner2;
        /// <summary>
        /// Grows as TickAndOrdersLog appends order log rows. GetOrdersLogPlaza2 hands out this same
        /// list.
        /// </summary>
        private System.Collections.Generic.List<BelbeNor.Table.IOrdersLog> listOrdersLogScaner;
        /// <summary>
        /// How many rows of the Data order log table have already been copied, which is also the
        /// index of the next row to copy.
        /// </summary>
        private int indexOrdersLog;
        private int scanerOrdersLogCheck;
        /// <summary>
        /// The scanner list count after the last TickAndOrdersLog call.
        /// </summary>
        public int EndIndexScaner;
        private int maxCountColForScaner;
        private int minCountColForScaner;
        /// <summary>
        /// The highest IdDeal seen so far among the copied order log rows.
        /// </summary>
        private long _lastnubmerDealOnOrdersLog;
        /// <summary>
        /// A second copy of every order log row that TickAndOrdersLog takes.
        /// </summary>
        private System.Collections.Generic.List<Adapter.Plaza2.Model.CGate.FortsOrdlogRepl.Table14FortsOrdlogOrdersLogModel> list;
        /// <summary>
        /// Start assigns this when it opens the publisher and clears it before closing the
        /// publisher. TransactionOrder reads it once into a local variable.
        /// </summary>
        private ru.micexrts.cgate.Publisher _publisher;
        /// <summary>
        /// Raised with Interlocked.Increment in TransactionOrder, so the first transaction gets 1
        /// and ids stay unique across threads.
        /// </summary>
        private int _transId;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Plaza2(string path)
        {
            StaticPlaza2 = this;
            IdSettingUser = 2;
            NameTerminalServer.Add(NamePlaza2);
            PathSaveSettings = path;
            _history = new Adapter.Plaza2.Settings.HistoryPlaza2();
            _data = new Data();
            _useCgateItem = new System.Collections.Generic.List<Adapter.Plaza2.Model.CgateItem>();
            listOrdersLogScaner = new System.Collections.Generic.List<BelbeNor.Table.IOrdersLog>();
            list = new System.Collections.Generic.List<Adapter.Plaza2.Model.CGate.FortsOrdlogRepl.Table14FortsOrdlogOrdersLogModel>();
            // Must come last. LoadSettings reads PathSaveSettings and _history, which are both set
            // above.
            LoadSettings();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Adapter.Plaza2.Settings.SettingPlaza2 GetSetting()
        {
            return this._setting;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.ObjectModel.ObservableCollection<Adapter.Plaza2.Model.CGate.StreamCGateModel> GetStreamsCGate()
        {
            // Returns the settings' own collection. Observers of it see changes made through this
            // reference.
            return this._setting.StreamsCGate;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Data GetData()
        {
            return this._data;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Start()
        {
            // First throws on an empty list. Connect never starts this thread when the list is
            // empty, so there is always an item here.
            var item = this._useCgateItem.First();
            // Only streams marked IsUse are read. If none are marked, for example on fresh
            // settings, the five default streams are read instead.
            var streams = this._setting.StreamsCGate.Where(stream => stream.IsUse).Select(stream => stream.Name).ToList();
            if (streams.Count == 0)
                streams.AddRange(DefaultStreams);
            // The order log stream is removed unless the item enables it. This applies to the
            // configured list and the default list alike.
            if (!item.IsUseOrdersLog)
                streams.Remove("FORTS_ORDLOG_REPL");
            // The using block disposes the connection only after the loop has ended and the
            // listeners and publisher are closed.
            using (var connection = new ru.micexrts.cgate.Connection(item.Path))
            {
                // Each callback captures its own stream name, so OnStreamMessage knows which table
                // a message belongs to.
                var listeners = streams.Select(stream => new ru.micexrts.cgate.Listener(connection, "p2repl://" + stream,
                    (conn, listener, msg) => this.OnStreamMessage(stream, listener, msg))).ToList();
                // The publisher shares the connection with the listeners, so the same Process call
                // serves both.
                var publisher = new ru.micexrts.cgate.Publisher(connection, "p2mq://FORTS_SRV;category=FORTS_MSG;name=srvlink");
                // ответы биржи на сообщения публикатора (NeedReply) приходят слушателю его ответов
                listeners.Add(new ru.micexrts.cgate.Listener(connection, "p2mqreply://;ref=srvlink", (conn, listener, msg) => this.OnStreamMessage(null, listener, msg)));
                while (!this._isExit)
                {
                    // While the connection is not active, the loop only tries to open it. It waits
                    // a second after each failed try, and continue skips the listener and
                    // publisher steps.
                    if (connection.State != ru.micexrts.cgate.State.Active)
                    {
                        connection.Open("");
                        if (connection.State != ru.micexrts.cgate.State.Active)
                            System.Threading.Thread.Sleep(1000);
                        continue;
                    }
                    // Only listeners in the Closed state are reopened. Listeners that are opening
                    // or active are left as they are.
                    foreach (var listener in listeners.Where(listener => listener.State == ru.micexrts.cgate.State.Closed))
                        listener.Open("");
                    if (publisher.State != ru.micexrts.cgate.State.Active)
                    {
                        // _publisher is assigned even if Open did not make the publisher active.
                        // TransactionOrder checks the state again before it posts.
                        publisher.Open("");
                        this._publisher = publisher;
                    }
                    // Connected means the publisher is active. A stream listener that is down does
                    // not clear the flag.
                    this._isConnect = item.IsConnect = this.IsConnect = publisher.State == ru.micexrts.cgate.State.Active;
                    // Lets the connection deliver its pending messages to the listener callbacks
                    // on this thread.
                    connection.Process(100);
                    // Runs right after Process on the same thread, so the new order log rows reach
                    // the scanner list once per loop.
                    this.TickAndOrdersLog();
                }
                // On exit, _publisher is cleared before the publisher is closed, so
                // TransactionOrder then sees null and reports no connection.
                listeners.ForEach(listener => listener.Close());
                this._publisher = null;
                publisher.Close();
                this._isConnect = item.IsConnect = this.IsConnect = false;
            }
        }

        /// <summary>
        /// Сообщение потока: схема при открытии, строки таблиц, переход в онлайн
        /// </summary>
        private int OnStreamMessage(string stream, ru.micexrts.cgate.Listener listener, ru.micexrts.cgate.message.Message msg)
        {
            // Returns 0 for every message. The reply listener passes a null stream name.
            switch (msg.Type)
            {
                // Open: the listener's scheme, when it has one, is stored for its stream before
                // any rows arrive.
                case ru.micexrts.cgate.message.MessageType.Open:
                    if (listener.Scheme != null)
                        this._data.SetScheme(stream, listener.Scheme);
                    break;
                // Rows are added under a lock on _data. Only the trade and position streams then
                // refresh the robots' tables.
                case ru.micexrts.cgate.message.MessageType.StreamData:
                    // таблицы читают и потоки роботов (GetStatusAndBalanceOrder, SetDealTradeList)
                    lock (this._data)
                        this._data.AddStreamData(stream, (ru.micexrts.cgate.message.StreamDataMessage)msg);
                    // свои заявки, сделки и позиции меняют таблицы роботов
                    if (stream == "FORTS_FUTTRADE_REPL" || stream == "FORTS_POS_REPL")
                        this.ChangeTables();
                    break;
                // A reply to a published message carries its UserId, which TransactionOrder set to
                // the transaction id. Code 0 means the exchange accepted the order, and nothing
                // more is done.
                case ru.micexrts.cgate.message.MessageType.Data:
                    // ответ на заявку (UserId - номер транзакции): код не 0 - биржа заявку отвергла
                    var reply = (ru.micexrts.cgate.message.DataMessage)msg;
                    if (System.Convert.ToInt32(reply["code"]) == 0)
                        break;
                    // The id is passed as a string, the same form TransactionOrder returns and
                    // SendTransaction stores in order.Number.
                    this.Refuse(reply.UserId.ToString());
                    this.TerminalMessage(this, new MessageEventArgs { Message = "Plaza2: заявка " + reply.UserId + " отвергнута: " + reply["message"] });
                    this.ChangeTables();
                    break;
                // Once the stream is online, Data's server time is used to measure the shift that
                // GetServerTime adds.
                case ru.micexrts.cgate.message.MessageType.P2ReplOnline:
                    this._data.IsOnline = true;
                    this.SetServerTime();
                    break;
                case ru.micexrts.cgate.message.MessageType.Close:
                    this._data.IsOnline = false;
                    break;
            }
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void OnExit()
        {
            // The exit flag is set before Disconnect so that anything checking _isExit while
            // disconnecting already sees the shutdown.
            this._isExit = true;
            // Disconnect waits for the connection thread to end, except when this runs on that
            // thread.
            this.Disconnect();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SaveSettings()
        {
            // Settings are written to PathSaveSettings, which must be set before this call.
            this._setting.Save(this.PathSaveSettings);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LoadSettings()
        {
            // If Load returns null, default settings are used. The connection items are then
            // loaded on their own and replace whatever Users the settings held, or become an empty
            // list.
            this._setting = this._history.Load(this.PathSaveSettings) ?? new Adapter.Plaza2.Settings.SettingPlaza2();
            this._setting.Users = this._history.LoadCgateItems(this.PathSaveSettings) ?? new System.Collections.Generic.List<Adapter.Plaza2.Model.CgateItem>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Terminals.ITerminalInfo> GetTerminalSetting()
        {
            // This is a new list, so adding to or removing from it does not change the settings.
            // Use AddTerminalSetting and DelTerminalSetting to change them.
            return this._setting.Users.Cast<BelbeNor.Terminals.ITerminalInfo>().ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DelTerminalSetting(BelbeNor.Terminals.ITerminalInfo setiing)
        {
            // The argument must be a CgateItem or the cast throws. If it is not in the list,
            // nothing is removed and no error is raised.
            this._setting.Users.Remove((Adapter.Plaza2.Model.CgateItem)setiing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void AddTerminalSetting(BelbeNor.Terminals.ITerminalInfo setiing)
        {
            // The argument must be a CgateItem or the cast throws. Duplicates are not checked, so
            // the same connection can be added twice.
            this._setting.Users.Add((Adapter.Plaza2.Model.CgateItem)setiing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ExecutePartialOrders(DralaTec.Model.BaseRobotModel brmodel)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckReconnect()
        {
            // Поток подключения жив, или его можно запустить снова
            if (this._cGateThread != null && this._cGateThread.IsAlive)
                return true;
            // Starts a fresh connection thread. Returns false, and reports a message, when no
            // connection item is in use.
            return this.Connect();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Connect()
        {
            // Подключения из настроек, которые используются
            this._useCgateItem = this._setting.Users.Concat(this.ListTerminalInfo.OfType<Adapter.Plaza2.Model.CgateItem>())
                .Where(item => item.IsUse).Distinct().OrderBy(item => item != this._selectedItem).ToList();
            // The list holds the IsUse items of Users and of ListTerminalInfo, with duplicates
            // removed by Distinct and the selected item sorted first. False sorts before true, and
            // OrderBy is stable, so A, B, C with B selected gives B, A, C. With none in use, no
            // thread starts.
            if (this._useCgateItem.Count == 0)
            {
                this.TerminalMessage(this, new MessageEventArgs { Message = "Plaza2: нет подключений в настройках" });
                return false;
            }
            // Cleared before the new thread starts. Otherwise, after an earlier Disconnect, the
            // new loop would end at once.
            this._isExit = false;
            // A background thread, so it does not keep the process alive by itself.
            this._cGateThread = new System.Threading.Thread(this.Start) { IsBackground = true, Name = NamePlaza2 };
            this._cGateThread.Start();
            return true;
        }

        /// <summary>
        /// Подключение, выбранное в таблице терминалов: поток подключается по его адресу
        /// </summary>
        public bool Connect(Adapter.Plaza2.Model.CgateItem item)
        {
            // The choice only takes effect if the item is marked IsUse and appears in Users or
            // ListTerminalInfo.
            this._selectedItem = item;
            return this.Connect();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Disconnect()
        {
            this._isExit = true;
            // Join waits until Start has closed everything. It is skipped on the connection thread
            // itself, because a thread that joins itself would block forever.
            if (this._cGateThread != null && this._cGateThread != System.Threading.Thread.CurrentThread)
                this._cGateThread.Join();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override BelbeNor.Table.ISecurity GetSecurity(string instrument, string classCode)
        {
            return this._data.GetSecurity(instrument, classCode);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetSeccodeByIsin(int isinId)
        {
            return this._data.GetSeccodeByIsin(isinId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IOrders> GetOrders()
        {
            // The returned list is a snapshot.
            return this._data.OrdersList.ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IOrders> GetOrders(string clientCode, string instrument)
        {
            // Both client code and symbol must match exactly, using ordinal, case-sensitive string
            // equality. The result is a new list, so later changes to Orders do not show in it.
            return this._data.OrdersList.Where(qwe => qwe.ClientCode == clientCode && qwe.Symbol == instrument).ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.IList<BelbeNor.Table.IStop> GetStops()
        {
            // This is not a copy. The caller gets the live stop collection.
            return this._data.StopOrderList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.IList<BelbeNor.Table.IStop> GetStops(string clientCode, string account)
        {
            // A new list of stops whose client code and account both match exactly.
            return this._data.StopOrderList.Where(stop => stop.ClientCode == clientCode && stop.Account == account).ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.Generic.List<BelbeNor.Table.AccountsPair> GetPairClienCodesAccount()
        {
            // Returns the live pair list. Changes the caller makes show up in GetAccount and
            // GetClienCodes.
            return this._data.AccountsPair;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.Generic.IList<string> GetClienCodes()
        {
            // This is a snapshot of client codes in list order. Duplicates are kept.
            return this._data.AccountsPair.Select(pair => pair.ClientCode).ToList();
        }

        /// <summary>
        /// Счет и тип счета по коду клиента (из клиентов фирмы, заявок и позиций потоков; потоки пополняют их в своем потоке)
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> FirmDictionary
        {
            // Copied under the lock so the stream thread cannot change the pairs mid-copy.
            // ToDictionary throws if two pairs share a client code or if a client code is null.
            get { lock (this._data) return this._data.AccountsPair.ToDictionary(pair => pair.ClientCode, pair => pair.Account); }
        }

        public System.Collections.Generic.Dictionary<string, string> KindAccounts
        {
            // Same copy as FirmDictionary, mapping each client code to its account type
            // (TypeClass).
            get { lock (this._data) return this._data.AccountsPair.ToDictionary(pair => pair.ClientCode, pair => pair.TypeClass); }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetAccount(string clientCode)
        {
            BelbeNor.Table.AccountsPair account;
            // Returns an empty string, never null, when the client code is null or empty or has no
            // pair. If several pairs share a client code, the first one in the list wins.
            if (string.IsNullOrEmpty(clientCode) || (account = this._data.AccountsPair.FirstOrDefault(pair => pair.ClientCode == clientCode)) == null)
                return "";
            else
                return account.Account;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SendTransaction(DralaTec.Model.BaseRobotModel brm, DralaTec.Model.InnerClassForTranslateParam inn)
        {
            // A null command becomes empty, so no prefix matches and it is sent as a plain order.
            var command = inn.NameSignalOrCommand ?? "";
            // The robot's trade for this position. It is null when there is no Pos or no trade
            // holds it.
            var trade = inn.Pos == null ? null : brm.TradeList.FirstOrDefault(t => t.PositionTrade == inn.Pos);
            // Commands starting with Buy or Short target the opening order model. Any other
            // command, for example one starting with Sell, targets the closing one.
            var isOpen = command.StartsWith("Buy") || command.StartsWith("Short");
            var order = trade == null ? null : isOpen ? trade.OpenTradeModel : trade.CloseTradeModel;
            // The cancel target is the opening order's number for KillOrderOpen and the closing
            // order's number for KillOrderClose. Any other Kill command cancels inn.Order. With no
            // number, nothing is sent.
            if (command.StartsWith("Kill"))
            {
                // снятие заявки робота или заявки открытия/закрытия сделки
                var kill = command == DralaTec.Config.Cfg.EnumTypeCommand.KillOrderOpen.ToString() ? trade?.OpenTradeModel?.Number
                    : command == DralaTec.Config.Cfg.EnumTypeCommand.KillOrderClose.ToString() ? trade?.CloseTradeModel?.Number
                    : inn.Order?.Number;
                if (kill != null)
                    this.TransactionOrder(new Adapter.Model.ParamOfTransactionModel { TypeOrder = Adapter.Config.ConfigTermins.TypeRequestForTransactionKillOrder, OrderNumberForKill = kill, Bot = brm }, trade);
                return;
            }
            // Stop and StopMarket orders are not sent at all. The matching stop model of the trade
            // is set to Cancel, and an opening stop also sets StatusOpen.
            if (inn.TypeOrders == BelbeNor.Config.CfgBelbeNor.EnumTypeOrders.Stop || inn.TypeOrders == BelbeNor.Config.CfgBelbeNor.EnumTypeOrders.StopMarket)
            {
                // биржа не принимает стоп-заявок: стоп-заявка робота не уходит заявкой без цены (по рынку), она снята
                this.TerminalMessage(this, new MessageEventArgs { Message = "Plaza2: стоп-заявка не поддерживается биржей " + inn.Symbol + " " + inn.ClientCode });
                var stop = trade == null ? null : isOpen ? trade.OpenStopOrderTradeModel : trade.CloseStopOrderTradeModel;
                if (stop != null) stop.Status = Adapter.Config.ConfigTermins.Cancel;
                if (stop != null && isOpen) trade.StatusOpen = stop.Status;
                return;
            }
            // Account and client code fall back to the robot's own values. Only an operation equal
            // to Buy gives 'B', and every other value gives 'S'.
            var number = this.TransactionOrder(new Adapter.Model.ParamOfTransactionModel
            {
                TypeOrder = Adapter.Config.ConfigTermins.TypeRequestForTransactionOrder,
                IsMarketOrder = inn.TypeOrders == BelbeNor.Config.CfgBelbeNor.EnumTypeOrders.Market ? Adapter.Config.ConfigTermins.Market : Adapter.Config.ConfigTermins.Limit,
                Account = inn.Account ?? brm.Account,
                ClientCode = inn.ClientCode ?? brm.ClientCode,
                Symbol = inn.Symbol,
                ClassCode = inn.ClassCode,
                Operation = inn.Operation == Adapter.Config.ConfigTermins.Buy ? 'B' : 'S',
                Price = inn.OrderPrice,
                Quantity = inn.Lot,
                Comment = inn.Comment,
                Bot = brm
            }, trade);
            // Without an order model in a trade, the returned number is not stored anywhere.
            if (order == null) return;
            // A null number means TransactionOrder sent nothing. The trade and its order model go
            // to CancelUnsent.
            if (number == null)
            {
                // заявка не ушла на биржу (нет подключения)
                CancelUnsent(trade, order);
                return;
            }
            // This is the transaction id from TransactionOrder, not an exchange order number. The
            // robot's order is later matched by exchange number or by transaction (ext_id).
            order.Number = number;
            order.Status = Adapter.Config.ConfigTermins.Active;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool GetConnecTerminalToServer(DralaTec.Model.BaseRobotModel brm)
        {
            // With no data object yet this reports connected (true). Callers cannot tell "not
            // started" from "connected".
            if (this._data != null)
                return this._data.MarketDataServerConnected();
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void GetStatusAndBalanceOrder(DralaTec.Model.BaseRobotModel brm)
        {
            // Заявка робота находится по номеру заявки биржи или по номеру транзакции (ext_id)
            lock (this._data)
                this.SetRobotOrdersByNumberOrTransaction(brm, this._data.OrdersList);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetDealTradeList(DralaTec.Model.BaseRobotModel brm)
        {
            // The lock is held across all trades, so the deal table cannot change while the
            // robot's deal lists are updated.
            lock (this._data)
            foreach (var trade in brm.TradeList)
            {
                // Deals for the opening order are tagged OpenPos and those for the closing order
                // ClosePos. Trade prices are then set from the trade's deals.
                this.SetDeals(trade, trade.OpenTradeModel, Adapter.Config.ConfigTermins.OpenPos);
                this.SetDeals(trade, trade.CloseTradeModel, Adapter.Config.ConfigTermins.ClosePos);
                SetTradePrices(trade);
            }
        }

        /// <summary>
        /// Adds each deal of the model's order that trade.Deals does not yet hold, comparing trade
        /// numbers, so repeated calls add each deal once.
        /// </summary>
        private void SetDeals(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, DralaTec.Model.OrderAndStopOrderModels.OrderTradeModel model, string direction)
        {
            // An order without a number cannot have deals yet.
            if (model?.Number == null) return;
            // ToList finishes the filter before anything is added to trade.Deals, which the filter
            // itself reads.
            foreach (var deal in this._data.DealList.Where(d => d.Order == model.Number && trade.Deals.All(t => t.NumberDeal != d.NumberTrade)).ToList())
            {
                var item = new DralaTec.Model.DealsOpenClose
                {
                    Direction = direction, NumberDeal = deal.NumberTrade, DateDeal = deal.DateTrade, NumberOrderDeal = deal.Order,
                    SeccodeDeal = deal.Symbol, OperationDeal = deal.Operation, PriceDeal = deal.Price, QuantityDeal = deal.Quantity,
                    VolumeDeal = deal.Volume, CommentDeal = deal.Comment
                };
                // The same object goes into both lists, so a change to one entry shows in both.
                trade.Deals.Add(item);
                trade.DealsForRowDetails.Add(item);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void GetPositionFromTradeList(DralaTec.Model.BaseRobotModel brm)
        {
            SetRobotPosition(brm);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SubScribeTickAndQuote(DralaTec.Model.BaseRobotModel brm)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.ISecurity> GetTableCurrentParam()
        {
            // The instruments of the FORTS_FUTINFO_REPL stream, in one new list.
            return this._data.CurrentList.ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.ITick> GetTableAllTradesOrTick()
        {
            // Returns null, not an empty list, so callers must check for null.
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IOrders> GetTableOrders()
        {
            return this.GetOrders();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IStop> GetTableStopOrders()
        {
            // A second cast, to List<IStop>. It throws if the collection behind GetStops is any
            // other IList implementation.
            return (System.Collections.Generic.List<BelbeNor.Table.IStop>)this.GetStops();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IDeals> GetTableDeals()
        {
            // This is a snapshot of the deals table.
            return this._data.DealList.ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.ISecurity> GetTableOptions()
        {
            // Returns null, not an empty list.
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IMoneyShares> GetTableLimitMoneyShares()
        {
            // Snapshot copy of the Data table.
            return this._data.LimitMoneySharesList.ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IPositionShares> GetTablePositionShares()
        {
            // Snapshot copy of the Data table.
            return this._data.PositionSharesList.ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IMoneyFutures> GetTableLimitMoneyFurures()
        {
            // Snapshot copy of the Data table.
            return this._data.LimitMoneyFuturesList.ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IPositionFutures> GetTablePositionFutures()
        {
            // Positions of the FORTS_POS_REPL stream, in one new list.
            return this._data.PositionFuturesList.ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string TransactionOrder(Adapter.Model.ParamOfTransactionModel paramOfTransaction, DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade)
        {
            // Заявка и снятие уходят сообщениями FutAddOrder/FutDelOrder через публикатор
            // подключения; номер транзакции (ext_id) возвращается в журнале заявок
            var p = paramOfTransaction;
            // Read once, so a concurrent clear in Start's shutdown cannot change the publisher
            // between the check and Post.
            var publisher = this._publisher;
            // Returns null when there is no active publisher. SendTransaction treats null as an
            // order that was not sent.
            if (publisher == null || publisher.State != ru.micexrts.cgate.State.Active)
            {
                this.TerminalMessage(this, new MessageEventArgs { Message = "Plaza2: нет подключения для заявки " + p.Symbol + " " + p.ClientCode });
                return null;
            }
            // The id is written back into the caller's parameter object as well as returned.
            p.TrandId = System.Threading.Interlocked.Increment(ref this._transId);
            ru.micexrts.cgate.message.DataMessage msg;
            if (p.TypeOrder == Adapter.Config.ConfigTermins.TypeRequestForTransactionKillOrder)
            {
                msg = publisher.NewMessage(ru.micexrts.cgate.MessageKeyType.KeyName, "FutDelOrder");
                // long.Parse throws if the number to cancel is not a whole number.
                msg["order_id"] = long.Parse(p.OrderNumberForKill);
            }
            else
            {
                msg = publisher.NewMessage(ru.micexrts.cgate.MessageKeyType.KeyName, "FutAddOrder");
                msg["client_code"] = p.ClientCode;
                // код инструмента - как в таблице инструментов коннектора (у робота он заглавными)
                msg["isin"] = this._data.CurrentList.FirstOrDefault(s => string.Equals(s.Seccode, p.Symbol, System.StringComparison.OrdinalIgnoreCase))?.Seccode ?? p.Symbol;
                // Buy maps to 1 and every other operation to 2. Market maps to type 2 and anything
                // else to 1.
                msg["dir"] = p.Operation == 'B' ? 1 : 2;
                msg["type"] = p.IsMarketOrder == Adapter.Config.ConfigTermins.Market ? 2 : 1;
                // The quantity is sent as an int.
                msg["amount"] = (int)p.Quantity;
                // Invariant culture keeps '.' as the decimal separator whatever the machine's
                // locale.
                msg["price"] = p.Price.ToString(System.Globalization.CultureInfo.InvariantCulture);
                msg["comment"] = p.Comment;
                // The transaction id goes out as ext_id so that later order rows can be matched to
                // the robot's order.
                msg["ext_id"] = p.TrandId;
            }
            // UserId returns on the exchange's reply, and OnStreamMessage uses it to refuse the
            // matching order.
            msg.UserId = (uint)p.TrandId;
            // Serializes posts from several robot threads on the one publisher.
            lock (publisher)
                publisher.Post(msg, ru.micexrts.cgate.PublishFlag.NeedReply);
            return p.TrandId.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ExecuteUserConnector(string path)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool SetTransactionsPerSecond(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, Adapter.Model.ParamOfTransactionModel paramOfTransaction)
        {
            // Always allows the transaction. No rate is counted here.
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.DateTime GetServerTime()
        {
            // Local clock plus the whole-second shift stored by SetServerTime. Until that shift is
            // set, this is the local time moved by whatever value the settings hold.
            return System.DateTime.Now.AddSeconds((double)this._setting.ShiftServerTime);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetServerTime()
        {
            // Local time is read once so the shift is measured against a single instant.
            System.DateTime now = System.DateTime.Now;
            // The shift is truncated toward zero to whole seconds, so the sub-second part is lost.
            // For example, server 10:00:05.7 and local 10:00:00.2 give 5.5 s, stored as 5. With
            // the server 5.5 s behind, the result is -5, not -6.
            this._setting.ShiftServerTime = (int)(this._data.ServerTime - now).TotalSeconds;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BelbeNor.Table.ISecurity GetSeccodeByIsinId(string isinId)
        {
            // The key is upper-cased before the lookup by ISIN, so the caller's casing does not
            // matter for upper-case codes. A null isinId throws here before any lookup.
            string key = isinId.ToUpper();
            BelbeNor.Table.ISecurity security;
            // The first instrument with that ISIN wins. The result is null when none matches.
            if ((security = this._data.CurrentList.FirstOrDefault(s => s.Isin == key)) == null)
                return null;
            return security;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.Generic.List<BelbeNor.Table.IOrdersLog> GetOrdersLogPlaza2()
        {
            // Returns the field itself, not a copy, so the scanner reads the same list this class
            // holds.
            return this.listOrdersLogScaner;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TickAndOrdersLog()
        {
            // Новые строки журнала заявок (поток FORTS_ORDLOG_REPL) переходят в журнал сканера
            var rows = this._data.ListTable14FortsOrdlogOrdersLogModel;
            // The index persists between calls, so each appended row is copied once. With 10 rows
            // and an index of 7, rows 7 to 9 are copied and the index ends at 10.
            for (; this.indexOrdersLog < rows.Count; this.indexOrdersLog++)
            {
                var row = rows[this.indexOrdersLog];
                this.list.Add(row);
                this.listOrdersLogScaner.Add(row);
                // Keeps the largest deal id among the copied rows.
                if (row.IdDeal > this._lastnubmerDealOnOrdersLog)
                    this._lastnubmerDealOnOrdersLog = row.IdDeal;
            }
            // Set after every call, even when no rows were added.
            this.EndIndexScaner = this.listOrdersLogScaner.Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddSecurity(System.Collections.Generic.List<BelbeNor.Table.ISecurity> securityTable, BelbeNor.Table.ISecurity secItem)
        {
            // Returns true without touching the table or the item.
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool CheckAddSecurityToAll(BelbeNor.Table.ISecurity secItem)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddPositionShare(System.Collections.Generic.List<BelbeNor.Table.IPositionShares> positionSharesTable, BelbeNor.Table.IPositionShares posItem)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddPositionFuture(System.Collections.Generic.List<BelbeNor.Table.IPositionFutures> positionFutureTable, BelbeNor.Table.IPositionFutures posItem)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddMoneyShare(System.Collections.Generic.List<BelbeNor.Table.IMoneyShares> moneyShareTable, BelbeNor.Table.IMoneyShares moneyTiem)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddMoneyFuture(System.Collections.Generic.List<BelbeNor.Table.IMoneyFutures> moneyFutureTable, BelbeNor.Table.IMoneyFutures moneyItem)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddOrder(System.Collections.Generic.List<BelbeNor.Table.IOrders> orderTable, BelbeNor.Table.IOrders orderItem)
        {
            // Returns true without adding the order, like the other Add methods here.
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddDeal(System.Collections.Generic.List<BelbeNor.Table.IDeals> dealTable, BelbeNor.Table.IDeals dealItem)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddStop(System.Collections.Generic.List<BelbeNor.Table.IStop> stopTable, BelbeNor.Table.IStop stopItem)
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void GetSymbolsSupplyData()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<string> GetTimeFramesSupplyData()
        {
            // A new empty list is returned on every call, so callers may modify it freely.
            return new System.Collections.Generic.List<string>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override BelbeNor.Models.TimeFrameTransformModel.Candles GetHistoryData(BelbeNor.AvalibleInstrumentsModel symbol, string timeFrame, System.DateTime dateStart, System.DateTime dateEnd, int deep, BelbeNor.ForeignInstrumentModel instr = null)
        {
            // Returns an empty candle set, never null, whatever the symbol, time frame or date
            // range.
            return new BelbeNor.Models.TimeFrameTransformModel.Candles(false);
        }
    }
}
