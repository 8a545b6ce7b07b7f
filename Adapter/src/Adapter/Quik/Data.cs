/*
 * Keeps terminal data in memory: securities, all-trades ticks, futures and share positions, money
 * limits, orders, stop orders, deals and Glass entries, plus transaction-number maps and a
 * rejection flag. Both constructors create the same empty lists, while the securities list and
 * OptionDataList stay null until assigned. Properties hand out the stored list instances directly,
 * so callers that add or remove items change the shared store, and setters replace the reference
 * wholesale.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Adapter.Providers.QuikIo;
using DralaTec.Model;
using BelbeNor;
using BelbeNor.Table;
using NDde;
using NDde.Server;
using System.Runtime.CompilerServices;

using Adapter.Model.Tables;
using QuikSharp;
using Security = Adapter.Quik.Model.Tables.CurrentParamQuikModel;
using IPosition = Adapter.Model.Tables.PositionSharesModel;
using Orders = Adapter.Quik.Model.Tables.OrderModel;
using Deals = Adapter.Quik.Model.Tables.DealModel;
using Stop = Adapter.Quik.Model.Tables.StopOrderModel;
using SecurityToQUIK = Adapter.Quik.Model.Tables.CurrentParamQuikModel;
using Adapter.Model;
using QuikSharp.DataStructures;
using Trade = Adapter.Quik.Model.Tables.AllTradesModels;

namespace Adapter.Quik
{
    internal class Data : BelbeNor.ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Not created by either constructor, so CurrentList is null until set, and callers must
        /// assign it before enumerating.
        /// </summary>
        private List<ISecurity> _currentList;

        /// <summary>
        /// Each list field here is exposed unchanged through the property of matching name.
        /// </summary>
        private List<ITick> _allTrades;

        private List<IPositionFutures> _positionFuturesList;
        private List<IPositionShares> _positionSharesList;


        private List<IMoneyShares> _limitMoneySharesList;
        private List<IMoneyFutures> _limitMoneyFuturesList;

        private List<IOrders> _ordersList;
        private List<IStop> _stopOrderList;
        private List<IDeals> _dealList;
        private List<Glass> _glassess;

        /// <summary>
        /// Starts at zero and is stored without range checks; nothing in this class ties it to the
        /// AllTrades count.
        /// </summary>
        private int _indexRowAllTrades;
        #endregion

        #region Public Properties

        /// <summary>
        /// Public field left null by both constructors.
        /// </summary>
        public ObservableCollection<OptionDataModel> OptionDataList;

        public List<BelbeNor.Table.Glass> Glassess
        {
            get { return _glassess; }
            set { _glassess = value; }
        }

        /// <summary>
        /// The getter returns the live list; a set replaces the instance, so references obtained
        /// earlier keep pointing at the old list.
        /// </summary>
        public List<IStop> StopOrderList
        {
            get { return _stopOrderList; }
            set { _stopOrderList = value; }
        }

        public List<IDeals> DealList
        {
            get { return _dealList; }
            set { _dealList = value; }
        }

        public List<IPositionFutures> PositionFuturesList
        {
            get { return _positionFuturesList; }
            set { _positionFuturesList = value; }
        }

        public List<IPositionShares> PositionSharesList
        {
            get { return _positionSharesList; }
            set { _positionSharesList = value; }
        }

        public List<IMoneyShares> LimitMoneySharesList
        {
            get { return _limitMoneySharesList; }
            set { _limitMoneySharesList = value; }
        }

        public List<IMoneyFutures> LimitMoneyFuturesList
        {
            get { return _limitMoneyFuturesList; }
            set { _limitMoneyFuturesList = value; }
        }

        public List<IOrders> OrdersList
        {
            get { return _ordersList; }
            set { _ordersList = value; }
        }

        public int IndexRowAllTrades
        {
            get { return _indexRowAllTrades; }
            set
            {
                _indexRowAllTrades = value;
            }
        }

        public List<ITick> AllTrades
        {
            get { return _allTrades; }
            set { _allTrades = value; }
        }

        public List<ISecurity> CurrentList
        {
            get { return _currentList; }
            set { _currentList = value; }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Initializes the same lists as the parameterless constructor; a new list has to be added
        /// to both, or one construction path will leave it null.
        /// </summary>
        public Data(QuikClass staticQuik)
        {
            #region init
            _allTrades = new List<ITick>();
            _positionFuturesList = new List<IPositionFutures>();
            _positionSharesList = new List<IPositionShares>();

            _limitMoneySharesList = new List<IMoneyShares>();
            _limitMoneyFuturesList = new List<IMoneyFutures>();
            _ordersList = new List<IOrders>();
            _stopOrderList = new List<IStop>();
            _dealList = new List<IDeals>();
            _glassess = new List<Glass>();
            #endregion
        }
        public Data()
        {
            #region init
            _allTrades = new List<ITick>();
            _positionFuturesList = new List<IPositionFutures>();
            _positionSharesList = new List<IPositionShares>();

            _limitMoneySharesList = new List<IMoneyShares>();
            _limitMoneyFuturesList = new List<IMoneyFutures>();
            _ordersList = new List<IOrders>();
            _stopOrderList = new List<IStop>();
            _dealList = new List<IDeals>();
            _glassess = new List<Glass>();
            #endregion
        }




        #endregion

        #region Public Methods


        /// <summary>
        /// Typed as object and not assigned here, so users must set it and cast it; T2QItems below
        /// works the same way.
        /// </summary>
        public object ddeServer;

        public object T2QItems;

        /// <summary>
        /// Номер транзакции терминала 2 (3) -> индекс транзакции в DataProvider._lstParamOfTransaction
        /// </summary>
        public Dictionary<uint, int> DicTransact2 = new Dictionary<uint, int>();
        /// <summary>
        /// Keyed by the uint terminal transaction number: Add with an existing key throws
        /// ArgumentException, whereas assigning through the indexer overwrites the stored index.
        /// </summary>
        public Dictionary<uint, int> DicTransact3 = new Dictionary<uint, int>();

        /// <summary>
        /// Транзакция отклонена: инструменты задаются заново
        /// </summary>
        public bool NextSetSecurity;

        #endregion
    }

}
