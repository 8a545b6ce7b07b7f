namespace ModulLevelCandle.View
{
    using ModulSolution.Model;
    using DralaTec.Model;
    using DralaTec.Model.OrderAndStopOrderModels;
    using DralaTec.Model.Statistics;
    using BelbeNor.BaseClass;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Threading;

    public partial class RobotWindow
    {
        /// <summary>
        /// The raise property changed info.
        /// </summary>
        /// <param name="propertyName">
        /// The property name.
        /// </param>
        protected void RaisePropertyChangedInfo(string propertyName)
        {
            // The handler is copied to a local first so a subscriber removed on another thread
            // between the null check and the call cannot cause a null reference.
            var handler = this.PropertyChangedInfo;
            handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Gets or sets the personal logs.</summary>
        public ObservableCollection<PersonalLog> PersonalLogs
        {
            // Created lazily on first read, so this getter never returns null and callers can Add
            // without a check.
            get => this._personalLogs ?? (this._personalLogs = new ObservableCollection<PersonalLog>());
            set
            {
                // Assigning the same collection again raises no change notification.
                if (Equals(this._personalLogs, value))
                {
                    return;
                }

                this._personalLogs = value;
                this.RaisePropertyChangedInfo("PersonalLogs");
            }
        }

        /// <summary>Gets or sets the common logs.</summary>
        public ObservableCollection<PersonalLog> CommonLogs
        {
            // Created lazily on first read; the constructor relies on this when it checks Count
            // before copying the strategy's common logs.
            get => this._commonLogs ?? (this._commonLogs = new ObservableCollection<PersonalLog>());
            set
            {
                if (Equals(this._commonLogs, value))
                {
                    return;
                }

                this._commonLogs = value;
                this.RaisePropertyChangedInfo("CommonLogs");
            }
        }

        /// <summary>Gets or sets the deals.</summary>
        public ObservableCollection<StatisticDeals> Deals
        {
            // Created lazily on first read, so this getter never returns null.
            get => this._deals ?? (this._deals = new ObservableCollection<StatisticDeals>());
            set
            {
                if (Equals(this._deals, value))
                {
                    return;
                }

                this._deals = value;
                this.RaisePropertyChangedInfo("Deals");
            }
        }

        /// <summary>Gets or sets the orders.</summary>
        public ObservableCollection<TradesOpen> Orders
        {
            // Created lazily on first read, so this getter never returns null.
            get => this._orders ?? (this._orders = new ObservableCollection<TradesOpen>());
            set
            {
                if (Equals(this._orders, value))
                {
                    return;
                }

                this._orders = value;
                this.RaisePropertyChangedInfo("Orders");
            }
        }

        #region AddStaticData

        #region Events
        /// <summary>
        /// The _current_ add on statistic data.
        /// </summary>
        /// <param name="TradesList">
        /// The trades list.
        /// </param>
        private void Add_OnAddTradesOpen(List<TradesOpen> TradesList)
        {
            // Robot events can be raised off the UI thread; ObservableCollection bound to controls
            // must only be changed on the dispatcher thread, so the call is marshalled there when
            // needed.
            if (this._dispatcher.CheckAccess())
            {
                this.StaticData_OnAdd(TradesList);
            }
            else
            {
                // BeginInvoke queues the update and returns at once, so the raising thread is not
                // blocked, and the collection changes after this method has returned.
                this._dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        this.StaticData_OnAdd(TradesList);
                    }));
            }
        }

        /// <summary>
        /// The robot window_ on add new deal.
        /// </summary>
        /// <param name="deal">
        /// The deal.
        /// </param>
        private void Add_OnAddNewDeal(IStatisticDeal deal)
        {
            // Same marshalling as for orders: deals reach the bound collection only on the
            // dispatcher thread.
            if (this._dispatcher.CheckAccess())
            {
                this.StaticData_OnAddNewDeal(deal);
            }
            else
            {
                this._dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        this.StaticData_OnAddNewDeal(deal);
                    }),
                    DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// The robot window_ on add new log.
        /// </summary>
        /// <param name="log">
        /// The log.
        /// </param>
        private void Add_OnLog(PersonalLog log)
        {
            // Same marshalling as for orders, applied to the selected robot's personal log.
            if (this._dispatcher.CheckAccess())
            {
                this.StaticData_OnAddNewLog(log);
            }
            else
            {
                this._dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        this.StaticData_OnAddNewLog(log);
                    }));
            }
        }

        /// <summary>
        /// The robot window_ on add common log.
        /// </summary>
        /// <param name="log">
        /// The log.
        /// </param>
        private void Add_OnCommonLog(PersonalLog log)
        {
            // Common logs come from every robot, not only the selected one, so this handler can be
            // reached from many threads at once.
            if (this._dispatcher.CheckAccess())
            {
                this.StaticData_OnAddNewCommonLog(log);
            }
            else
            {
                this._dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        this.StaticData_OnAddNewCommonLog(log);
                    }),
                    DispatcherPriority.Normal);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The static data_ on add.
        /// </summary>
        /// <param name="tradesList">
        /// The tradelist.
        /// </param>
        private void StaticData_OnAdd(List<TradesOpen> tradesList)
        {
            // The incoming list is the robot's full order set, so the view is rebuilt from scratch
            // rather than appended to; an empty list leaves the view empty.
            this.Orders.Clear();
            for (int i = 0; i < tradesList.Count; i++)
            {
                this.Orders.Add(tradesList[i]);
            }
        }

        /// <summary>
        /// The static data_ on add new deal.
        /// </summary>
        /// <param name="deal">
        /// The deal.
        /// </param>
        private void StaticData_OnAddNewDeal(IStatisticDeal deal)
        {
            // The "as" cast yields null for any other IStatisticDeal implementation, and that null
            // is still added to the collection.
            this.Deals.Add(deal as StatisticDeals);
        }

        /// <summary>
        /// The static data_ on add new log.
        /// </summary>
        /// <param name="log">
        /// The log.
        /// </param>
        private void StaticData_OnAddNewLog(PersonalLog log)
        {
            // Newest entries go to the top, so the log reads in reverse time order.
            this.PersonalLogs.Insert(0, log);
        }

        /// <summary>
        /// The static data_ on add new common log.
        /// </summary>
        /// <param name="log">
        /// The log.
        /// </param>
        private void StaticData_OnAddNewCommonLog(PersonalLog log)
        {
            // Newest common entries go to the top as well.
            this.CommonLogs.Insert(0, log);
            // The counter shows the count kept on the strategy item, not this window's copy, so
            // the two can differ if the strategy list is changed elsewhere.
            this.TxblCountCommonLogs.Text = ((ModulSolution.Model.StratetgyItem)this._stratetgy?.Stratetgy).CommonLogs.Count().ToString();
        }
        #endregion

        #endregion
    }
}
