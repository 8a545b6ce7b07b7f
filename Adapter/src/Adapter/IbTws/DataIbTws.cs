/*
 * Holds the broker-side collections for one terminal (accounts, orders, stops, deals, futures and
 * share positions, money limits and known securities) as lists behind plain get/set properties.
 * Each backing list starts out empty when the object is built, so reading a property gives an
 * empty list rather than null until a setter replaces it. Other code reads these lists directly.
 * For example, the history loader searches CurrentList by Symbol when its own securities list has
 * no match.
 */
using System.Collections.Generic;
using Adapter.IbTws.Model;
using IBApi;
using BelbeNor;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;

namespace Adapter.IbTws
{
    class DataIbTws : ViewModelBase
    {
        public int DownLoaderHisoricalInt
        {
            get;
            set;
        }
      public int DownLoaderHisoricalIntEnd 
        {
            get;
            set;
        }

        public DataIbTws(IbTwsClass ibTws)
        {
        }

        public List<string> AccountList
        {
            get { return _accountList; }
            set { _accountList = value; }
        }

        /// <summary>
        /// The setter swaps the list reference, so a caller that kept the old list keeps reading
        /// the old contents and does not see the new one.
        /// </summary>
        public List<IStop> StopOrderList
        {
            get
            {
                return _stopOrderList;
            }
            set
            {
                _stopOrderList = value;
            }
        }

        public List<IDeals> DealList
        {
            get
            {
                return _dealList;
            }
            set
            {
                _dealList = value;
            }
        }

        public List<IPositionFutures> PositionFuturesList
        {
            get
            {
                return _positionFuturesList;
            }
            set
            {
                _positionFuturesList = value;
            }
        }

        public List<IPositionShares> PositionSharesList
        {
            get
            {
                return _positionSharesList;
            }
            set
            {
                _positionSharesList = value;
            }
        }

        public List<IMoneyShares> LimitMoneySharesList
        {
            get
            {
                return _limitMoneySharesList;
            }
            set
            {
                _limitMoneySharesList = value;
            }
        }

        public List<IMoneyFutures> LimitMoneyFuturesList
        {
            get
            {
                return _limitMoneyFuturesList;
            }
            set
            {
                _limitMoneyFuturesList = value;
            }
        }

        public List<IOrders> OrdersList
        {
            get
            {
                return _ordersList;
            }
            set
            {
                _ordersList = value;
            }
        }

        /// <summary>
        /// QouteSubscribe.IsLoadHistory searches this list by Symbol when its own Securities list
        /// has no entry for the requested instrument.
        /// </summary>
        public List<ISecurity> CurrentList
        {
            get
            {
                return _currentList;
            }
            set
            {
                _currentList = value;
            }
        }

        /// <summary>
        /// Unlike the other lists, this field has no initializer, so it stays null until something
        /// assigns it.
        /// </summary>
        public List<ICandle> DownLoaderCandle;


        /// <summary>
        /// This public field is created empty with the object, so callers can add to it without
        /// checking for null.
        /// </summary>
        public List<IbTwsItem> IbTwsItems = new List<IbTwsItem>();


        private int wa;
        private int wb;


        /// <summary>
        /// These initializers run before the constructor body, so every property getter above
        /// returns an empty list from the start.
        /// </summary>
        private List<ISecurity> _currentList = new List<ISecurity>();
        private List<IPositionFutures> _positionFuturesList = new List<IPositionFutures>();
        private List<IPositionShares> _positionSharesList = new List<IPositionShares>();
        private List<IMoneyShares> _limitMoneySharesList = new List<IMoneyShares>();
        private List<IMoneyFutures> _limitMoneyFuturesList = new List<IMoneyFutures>();
        private List<IOrders> _ordersList = new List<IOrders>();
        private List<IStop> _stopOrderList = new List<IStop>();
        private List<IDeals> _dealList = new List<IDeals>();
        private List<string> _accountList = new List<string>();
    }
}
