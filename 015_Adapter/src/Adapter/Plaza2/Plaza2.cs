namespace Adapter.Plaza2
{
    using System.Linq;

    public class Plaza2 : AbstractTerminal
    {
        public Plaza2 StaticPlaza2;
        internal string PathSaveSettings;
        private Adapter.Plaza2.Settings.HistoryPlaza2 _history;
        internal Adapter.Plaza2.Settings.SettingPlaza2 _setting;
        internal Data _data;
        private System.Threading.Thread _cGateThread;
        private System.Threading.Thread _cGateThreadFutOptTrade;
        private System.Threading.Thread _cGateThreadDeal;
        private System.Threading.Thread _cGateThreadOrdersLog;
        private System.Collections.Generic.List<Adapter.Plaza2.Model.CgateItem> _useCgateItem;
        internal bool CriticalError;
        private bool _isExit;
        private bool _isConnect;
        private bool _addAdditionalLogOfTrasaction;
        internal System.Collections.Generic.List<BelbeNor.Table.IOrdersLog> listOrdersLogScaner1;
        internal System.Collections.Generic.List<BelbeNor.Table.IOrdersLog> listOrdersLogScaner2;
        private System.Collections.Generic.List<BelbeNor.Table.IOrdersLog> listOrdersLogScaner;
        private int indexOrdersLog;
        private int scanerOrdersLogCheck;
        public int EndIndexScaner;
        private int maxCountColForScaner;
        private int minCountColForScaner;
        private long _lastnubmerDealOnOrdersLog;
        private System.Collections.Generic.List<Adapter.Plaza2.Model.CGate.FortsOrdlogRepl.Table14FortsOrdlogOrdersLogModel> list;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Plaza2(string path)
        {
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
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void OnExit()
        {
            // The exit flag is set before Disconnect so that anything checking _isExit while
            // disconnecting already sees the shutdown.
            this._isExit = true;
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
            this._setting.Save(this.PathSaveSettings);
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
            // The argument must be a User or the cast throws. If the user is not in the list,
            // nothing is removed and no error is raised.
            this._setting.Users.Remove((Adapter.Plaza2.Settings.User)setiing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void AddTerminalSetting(BelbeNor.Terminals.ITerminalInfo setiing)
        {
            // The argument must be a User or the cast throws. Duplicates are not checked, so the
            // same user can be added twice.
            this._setting.Users.Add((Adapter.Plaza2.Settings.User)setiing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ExecutePartialOrders(DralaTec.Model.BaseRobotModel brmodel)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckReconnect()
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Connect()
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Disconnect()
        {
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
            // Cast throws InvalidCastException if any order does not implement IOrders. The
            // returned list is a snapshot.
            return this._data.ExTable.Orders.Cast<BelbeNor.Table.IOrders>().ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IOrders> GetOrders(string clientCode, string instrument)
        {
            // Both client code and symbol must match exactly, using ordinal, case-sensitive string
            // equality. The result is a new list, so later changes to Orders do not show in it.
            return this._data.ExTable.Orders.Where(qwe => qwe.ClientCode == clientCode && qwe.Symbol == instrument).Cast<BelbeNor.Table.IOrders>().ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.IList<BelbeNor.Table.IStop> GetStops()
        {
            // This is a cast, not a copy. The caller gets the live stop collection, and the cast
            // throws InvalidCastException if StopCommands does not implement IList<IStop>.
            return (System.Collections.Generic.IList<BelbeNor.Table.IStop>)this._data.ExTable.StopCommands;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.IList<BelbeNor.Table.IStop> GetStops(string clientCode, string account)
        {
            return null;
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
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetDealTradeList(DralaTec.Model.BaseRobotModel brm)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void GetPositionFromTradeList(DralaTec.Model.BaseRobotModel brm)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SubScribeTickAndQuote(DralaTec.Model.BaseRobotModel brm)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.ISecurity> GetTableCurrentParam()
        {
            // Futures come first, then shares, in one new list. Both tables must hold ISecurity
            // items or Cast throws while the list is built.
            return this._data.ExTable.Futures.Cast<BelbeNor.Table.ISecurity>().Concat(this._data.ExTable.Shares.Cast<BelbeNor.Table.ISecurity>()).ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.ITick> GetTableAllTradesOrTick()
        {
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
            // This is a snapshot of the deals table, and every item must implement IDeals.
            return this._data.ExTable.Deals.Cast<BelbeNor.Table.IDeals>().ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.ISecurity> GetTableOptions()
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IMoneyShares> GetTableLimitMoneyShares()
        {
            // Share rows are exposed as money rows. Each item must also implement IMoneyShares or
            // the enumeration throws.
            return this._data.ExTable.Shares.Cast<BelbeNor.Table.IMoneyShares>().ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IPositionShares> GetTablePositionShares()
        {
            // The same share rows are viewed as positions, so each item must implement
            // IPositionShares.
            return this._data.ExTable.Shares.Cast<BelbeNor.Table.IPositionShares>().ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IMoneyFutures> GetTableLimitMoneyFurures()
        {
            // Futures rows are exposed as money rows and must implement IMoneyFutures.
            return this._data.ExTable.Futures.Cast<BelbeNor.Table.IMoneyFutures>().ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override System.Collections.Generic.List<BelbeNor.Table.IPositionFutures> GetTablePositionFutures()
        {
            // Futures rows are viewed as positions and must implement IPositionFutures.
            return this._data.ExTable.Futures.Cast<BelbeNor.Table.IPositionFutures>().ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string TransactionOrder(Adapter.Model.ParamOfTransactionModel paramOfTransaction, DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ExecuteUserConnector(string path)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool SetTransactionsPerSecond(DralaTec.Model.OrderAndStopOrderModels.TradesOpen trade, Adapter.Model.ParamOfTransactionModel paramOfTransaction)
        {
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
            // The key is upper-cased before lookup, so the lookup ignores the caller's casing. A
            // null isinId throws here before any lookup.
            string key = isinId.ToUpper();
            BelbeNor.Table.ISecurity security;
            if ((security = this._data.ExTable.Security[key]) == null)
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
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool AddSecurity(System.Collections.Generic.List<BelbeNor.Table.ISecurity> securityTable, BelbeNor.Table.ISecurity secItem)
        {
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
