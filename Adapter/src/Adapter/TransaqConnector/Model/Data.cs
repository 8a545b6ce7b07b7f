/*
 * Keeps one connection's terminal tables and sends requests through the connector passed in at
 * construction. The constructor fills every table with an empty collection and stores the
 * connector. After that, the List-typed tables are swapped whole through their properties, and
 * each assignment raises a change notification under the property's own name. The
 * ObservableCollection fields, by contrast, are public and changed in place. The account and
 * market lookups read those public fields directly, and DictionaryMarkets must be assigned before
 * the market lookups are used.
 */
namespace Adapter.TransaqConnector.Model
{
    using Adapter.Logic;
    using Adapter.TransaqConnector.Model.BaseTransaqCalss;
    using Adapter.TransaqConnector.Model.GetObjectXml;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using BelbeNor;
    using BelbeNor.Models.TimeFrameTransformModel;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>
    /// Holds the lists and collections the terminal shows, plus the command builder and the
    /// connector that sends requests.
    /// </summary>
    public class Data : ViewModelBase
    {
        /// <summary>
        /// Backing fields for the List-typed properties below; within this class each is written
        /// only through its property's setter, including in the constructor.
        /// </summary>
        private List<BelbeNor.Table.ITick> _tickList;
        public bool SendDownLoaderHistory;
        /// <summary>
        /// Public field set in the constructor; unlike the List tables, replacing it raises no
        /// notification.
        /// </summary>
        public BelbeNor.Models.TimeFrameTransformModel.Candles CandlesDd;
        private List<BelbeNor.Table.ISecurity> _currentParamModelTrConList;
        /// <summary>
        /// Plain public fields: reassigning one raises nothing, so existing bindings follow only
        /// the collection's own change events on the instance they already hold.
        /// </summary>
        public ObservableCollection<ClientAccount> ClietnAccountsList;
        public ObservableCollection<Quotations> QuotationsList;
        public ObservableCollection<AllTrades> AllTrade;
        private List<BelbeNor.Table.IOrders> _ordersList;
        private List<BelbeNor.Table.IDeals> _dealsList;
        private List<BelbeNor.Table.IStop> _stopsList;
        private List<BelbeNor.Table.IPositionFutures> _positionFuturesList;
        private List<BelbeNor.Table.IPositionShares> _positionSharesList;
        private List<BelbeNor.Table.IMoneyShares> _limitMoneySharesList;
        private List<BelbeNor.Table.IMoneyFutures> _limitMoneyFuturesList;
        /// <summary>
        /// Created in the constructor, but Transaq_Reflect builds its request through
        /// Transaq_ConnectorCommand, so this instance is not on that path.
        /// </summary>
        public TransaqCommands TransaqCommand;
        /// <summary>
        /// Not assigned anywhere in this class, so it stays null until set from outside; GetMarkets
        /// and GetMarket both read it.
        /// </summary>
        public Dictionary<int, string> DictionaryMarkets;
        /// <summary>
        /// DictionaryTimeFrame and TrConItemslist are likewise left null by the constructor.
        /// </summary>
        public Dictionary<int, string> DictionaryTimeFrame;
        public List<TrConItem> TrConItemslist;
        /// <summary>
        /// Connector given to the constructor and used only by Transaq_Reflect.
        /// </summary>
        private TransaqConnectorClass _trCon;

        /// <summary>
        /// Each List property hands out the live list. Adding to it or removing from it raises no
        /// notification, because List&lt;T&gt; has no change events; only assigning a new list
        /// through the setter does.
        /// </summary>
        public List<BelbeNor.Table.IPositionFutures> PositionFuturesList
        {
            get {
                return this._positionFuturesList;
            }
            set {
                // The empty list made here is replaced on the next line, so a null value is stored
                // as null.
                if (this._positionFuturesList == null)
                {
                    this._positionFuturesList = new List<BelbeNor.Table.IPositionFutures>();
                }
                this._positionFuturesList = value;
                // The event name matches the property name, so bindings to
                // PositionFuturesList itself are notified.
                RaisePropertyChanged("PositionFuturesList");
                return;
            }
        }

        /// <summary>
        /// Same setter pattern as PositionFuturesList: the notification fires on every assignment,
        /// even when the same list instance is assigned again.
        /// </summary>
        public List<BelbeNor.Table.IPositionShares> PositionSharesList
        {
            get {
                return this._positionSharesList;
            }
            set {
                if (this._positionSharesList == null)
                {
                    this._positionSharesList = new List<BelbeNor.Table.IPositionShares>();
                }
                this._positionSharesList = value;
                RaisePropertyChanged("PositionSharesList");
                return;
            }
        }

        public List<BelbeNor.Table.IMoneyShares> LimitMoneySharesList
        {
            get {
                return this._limitMoneySharesList;
            }
            set {
                if (this._limitMoneySharesList == null)
                {
                    this._limitMoneySharesList = new List<BelbeNor.Table.IMoneyShares>();
                }
                this._limitMoneySharesList = value;
                RaisePropertyChanged("LimitMoneySharesList");
                return;
            }
        }

        public List<BelbeNor.Table.IMoneyFutures> LimitMoneyFuturesList
        {
            get {
                return this._limitMoneyFuturesList;
            }
            set {
                if (this._limitMoneyFuturesList == null)
                {
                    this._limitMoneyFuturesList = new List<BelbeNor.Table.IMoneyFutures>();
                }
                this._limitMoneyFuturesList = value;
                RaisePropertyChanged("LimitMoneyFuturesList");
                return;
            }
        }

        public List<BelbeNor.Table.IDeals> DealsList
        {
            get {
                return this._dealsList;
            }
            set {
                if (this._dealsList == null)
                {
                    this._dealsList = new List<BelbeNor.Table.IDeals>();
                }
                this._dealsList = value;
                // Raises "DealsList"; Stops and Orders likewise raise their own property names.
                RaisePropertyChanged("DealsList");
                return;
            }
        }

        public List<BelbeNor.Table.IStop> StopsList
        {
            get {
                return this._stopsList;
            }
            set {
                if (this._stopsList == null)
                {
                    this._stopsList = new List<BelbeNor.Table.IStop>();
                }
                this._stopsList = value;
                RaisePropertyChanged("StopsList");
                return;
            }
        }

        public List<BelbeNor.Table.IOrders> OrdersList
        {
            get {
                return this._ordersList;
            }
            set {
                if (this._ordersList == null)
                {
                    this._ordersList = new List<BelbeNor.Table.IOrders>();
                }
                this._ordersList = value;
                RaisePropertyChanged("OrdersList");
                return;
            }
        }

        public List<BelbeNor.Table.ITick> TickList
        {
            get {
                return this._tickList;
            }
            set {
                if (this._tickList == null)
                {
                    this._tickList = new List<BelbeNor.Table.ITick>();
                }
                this._tickList = value;
                RaisePropertyChanged("TickList");
                return;
            }
        }

        /// <summary>
        /// Like the other tables it is replaced whole, so a reader still holding the previous list
        /// keeps seeing the old rows after a new assignment.
        /// </summary>
        public List<BelbeNor.Table.ISecurity> CurrentParamModelTrConList
        {
            get {
                return this._currentParamModelTrConList;
            }
            set {
                if (this._currentParamModelTrConList == null)
                {
                    this._currentParamModelTrConList = new List<BelbeNor.Table.ISecurity>();
                }
                this._currentParamModelTrConList = value;
                RaisePropertyChanged("CurrentParamModelTrConList");
                return;
            }
        }

        /// <summary>
        /// trCon is stored as given with no check; a null connector surfaces only when
        /// Transaq_Reflect dereferences it.
        /// </summary>
        public Data(TransaqConnectorClass trCon)
        {
            // Every list is set through its property so each one raises its change notification
            // once at start.
            this.TickList = new List<BelbeNor.Table.ITick>();
            // 0x2710 is 10000.
            this.CandlesDd = new BelbeNor.Models.TimeFrameTransformModel.Candles(0x2710);
            this.CurrentParamModelTrConList = new List<BelbeNor.Table.ISecurity>();
            this.PositionFuturesList = new List<BelbeNor.Table.IPositionFutures>();
            this.PositionSharesList = new List<BelbeNor.Table.IPositionShares>();
            this.LimitMoneySharesList = new List<BelbeNor.Table.IMoneyShares>();
            this.LimitMoneyFuturesList = new List<BelbeNor.Table.IMoneyFutures>();
            this.DealsList = new List<BelbeNor.Table.IDeals>();
            this.StopsList = new List<BelbeNor.Table.IStop>();
            this.OrdersList = new List<BelbeNor.Table.IOrders>();
            // The three observable collections are assigned to plain fields, so these lines raise
            // no PropertyChanged, unlike the List assignments above.
            this.ClietnAccountsList = new ObservableCollection<ClientAccount>();
            this.QuotationsList = new ObservableCollection<Quotations>();
            this.AllTrade = new ObservableCollection<AllTrades>();
            this.TransaqCommand = new TransaqCommands();
            this._trCon = trCon;
        }

        /// <summary>
        /// Sends the reflect request over the connector; the result is whatever the connector's
        /// Reflect returns.
        /// </summary>
        public bool Transaq_Reflect() => _trCon.Reflect(Transaq_ConnectorCommand.Transaq_Reflect(), "mt_request");

        /// <summary>
        /// Returns client ids in the order of ClietnAccountsList; empty when no accounts have
        /// arrived.
        /// </summary>
        public List<string> GetClientCode()
        {
            // A new list is built on each call, so callers may change it without touching the
            // accounts; duplicate ids are kept, one per account.
            List<string> list = new List<string>();
            // Changing the collection during this loop throws InvalidOperationException, so this
            // must not run while ClietnAccountsList is being updated.
            foreach (ClientAccount current in this.ClietnAccountsList)
            {
                list.Add(current.Id_client);
            }
            return list;
        }

        public List<string> GetMarkets()
        {
            // Copies the values, so later changes to DictionaryMarkets do not affect the returned
            // list; throws if DictionaryMarkets is null.
            return new List<string>(DictionaryMarkets.Values);
        }

        /// <summary>
        /// Like GetMarkets, this throws NullReferenceException while DictionaryMarkets is still
        /// null, since nothing in this class assigns it.
        /// </summary>
        public string GetMarket(int key)
        {
            string str;
            // An unknown market key yields an empty string rather than an exception.
            return DictionaryMarkets.TryGetValue(key, out str) ? str : string.Empty;
        }
    }
}
