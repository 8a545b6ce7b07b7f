/*
 * User control for the history test view. It shows order book, deals, orders, stops, trade tape,
 * log and order-log grids, each bound once to its own observable collection, plus candle charts.
 * UpdateOrdersLog adds order-log rows that belong to the robot's own orders. It remembers the
 * highest order number added so that later calls add only newer rows. UpdateChart passes fresh
 * signal candles to each chart once the robot's timeframe data has a later rebuild time, then
 * replots indicators. TmpOrderLog is the row model for the order-log grid.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using HistoryStorage.Model;
using ModulSolution.ClassBase;
using ModulSolution.Model;
using ModulSolution.View.Charts;
using DralaTec.Model;
using BelbeNor;
using BelbeNor.CommonSettings;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;
using BelbeNor.Table.Enums;
using BelbeNor.Table.TableModel;

namespace ModulSolution.View.UC.HistoryTest
{
    /// <summary>
    /// Логика взаимодействия для UcGlassWindow.xaml
    /// </summary>
    public partial class UcGlassWindow : UserControl
    {
        public UcGlassWindow()
        {
            InitializeComponent();
            // Field initializers run before this body, so every grid is bound to a live collection
            // here. Later changes to those collections reach the grids without rebinding.
            DtgdGlass.ItemsSource = Glass;
            DtgdDeals.ItemsSource = Deals;
            DtgdOrders.ItemsSource = Orders;
            DtgdStopOrders.ItemsSource = Stops;
            DtgdAllDeals.ItemsSource = DealsQsh;
            DtgdLog.ItemsSource = Logs;
            DtgdOrdersLog.ItemsSource = OrdersLogQsh;
            UcGrafikBase.WidthView = 200;
            TxbxCurPosRobot.Text = string.Empty;
        }

        private ObservableCollection<IGlassQuotation> Glass = new ObservableCollection<IGlassQuotation>();
        private ObservableCollection<CandleModel> DealsQsh = new ObservableCollection<CandleModel>();
        private ObservableCollection<TmpOrderLog> OrdersLogQsh = new ObservableCollection<TmpOrderLog>();
        private ObservableCollection<PersonalLog> Logs = new ObservableCollection<PersonalLog>();
        private ObservableCollection<IOrders> Orders = new ObservableCollection<IOrders>();
        private ObservableCollection<IDeals> Deals = new ObservableCollection<IDeals>();
        private ObservableCollection<IStop> Stops = new ObservableCollection<IStop>();
        /// <summary>
        /// Latest LastRebootingTime seen by UpdateChart, one value shared by all charts. Starting
        /// at MinValue lets the first real time pass the check.
        /// </summary>
        private DateTime _lastTick = DateTime.MinValue;
        private int _lastIndex;
        /// <summary>
        /// Highest OrderNo added to OrdersLogQsh so far. It starts at 0, so on the first call the
        /// robot's LastOrderLogNumber is the filter that matters.
        /// </summary>
        private int _lastIndexOrdersLog;

        /// <summary>
        /// Обновить лог заявок
        /// </summary>
        /// <param name="allTerminals"></param>
        /// <param name="periodTest">модель проигрывания тестов</param>
        /// <param name="brm">собстенно сам рибот</param>
        public void UpdateOrdersLog(AllTerminals allTerminals, PeriodTestModel periodTest, BaseRobotModel brm)
        {
            // Keeps rows of the robot's selected security inside the half-open test period
            // [PeriodStartHistory, PeriodEndtHistory) whose OrderNo is above both
            // _lastIndexOrdersLog and brm.LastOrderLogNumber, newest time first. Example: with
            // _lastIndexOrdersLog 12 and LastOrderLogNumber 8, only OrderNo 13 and up pass.
            var log = allTerminals.OrderLogWorkingProperty.GetAllRows().Cast<IOrderLog>().Where(_ => _.SecCode == brm.CodeSecBox.SelectSec.Seccode && _.Time >= periodTest.PeriodStartHistory && _.Time < periodTest.PeriodEndtHistory && _.OrderNo > _lastIndexOrdersLog && _.OrderNo > brm.LastOrderLogNumber).OrderByDescending(_ => _.Time);

            if (log != null)
                foreach (var orderLog in log)
                {
                    // Rows whose NumberOrder is not one of the robot's orders are skipped. They do
                    // not move _lastIndexOrdersLog, so they are checked again on the next call.
                    var order = brm.GetOrderByNumberOrNull(orderLog.NumberOrder);
                    if (order == null)
                    continue;
                    var tmpOrderLog = new TmpOrderLog();

                        tmpOrderLog.Flags = orderLog.Flags;
                        // FlagsEntry shows the current status of the robot's order, not a value
                        // from the log row.
                        tmpOrderLog.FlagsEntry = order.Status.ToString();
                        tmpOrderLog.DateTime = orderLog.Time;
                        tmpOrderLog.OrderId = orderLog.Id;
                        tmpOrderLog.Price = orderLog.Price;
                        tmpOrderLog.Amount = orderLog.Amount;
                        tmpOrderLog.AmountRest = orderLog.Balance;
                        tmpOrderLog.DealId = orderLog.DealId;
                        tmpOrderLog.DealPrice = orderLog.DealPrice;
                        tmpOrderLog.OI = orderLog.OI;

                    DtgdOrdersLog.AddRowWithOutLimitInBegin(tmpOrderLog, OrdersLogQsh, 100);

                    // Rows are ordered by time, not by OrderNo, so the maximum is taken explicitly
                    // rather than read from the last row.
                    if (_lastIndexOrdersLog < orderLog.OrderNo) 
                        _lastIndexOrdersLog = orderLog.OrderNo;
                }

        }/// <summary>
      /// обновление Графика встоке
      /// </summary>
      /// <param name="stratetgyItem"></param>
      /// <param name="brm"></param>
      /// <param name="mainSetting"></param>
        public void UpdateChart(StratetgyItem stratetgyItem, BaseRobotModel brm, MainSettingsModel mainSetting)
        {
            // Index i addresses both the chart list and mainSetting.RepeatAnalysis, so
            // RepeatAnalysis needs at least as many entries as there are charts.
            for (int i = 0; i < UcGrafikBase._individualEquipment.Count; i++)
            {
                // Last throws if TimeTfList has no enabled entry for this chart's timeframe. Among
                // several matches, the last one is used.
                var rebootingTime = brm.TimeTfList.Last(_ => _.Timeframe == mainSetting.RepeatAnalysis[i] && _.On);
                // A chart gets new signal candles only when its time is later than any time seen
                // before, including times from earlier charts in this same loop. Example: if chart
                // 0 sets _lastTick to 10:05, chart 1 with 10:05 is not refreshed.
                if (_lastTick < rebootingTime.LastRebootingTime)
                {
                    _lastTick = rebootingTime.LastRebootingTime;
                    var signalCandle = brm.TimeTfList;
                    // The whole TimeTfList is handed to the chart, not only the matching entry.
                    UcGrafikBase._individualEquipment[i].SetSignalCandle(signalCandle);
                }

                // Indicators are replotted on every call, whether or not the signal candles
                // changed.
                UcGrafikBase._individualEquipment[i].ChartCandle.IndicatorPlot(4, 20);
            }
        }

        /// <summary>
        /// Строка лога заявок для отображения
        /// </summary>
        private class TmpOrderLog : ViewModelBase
        {
            private string _flags;
            private string _flagsEntry;
            private DateTime _dateTime;
            private long _orderId;
            private int _price;
            private int _amount;
            private int _amountRest;
            private long _dealId;
            private int _dealPrice;
            private int _oI;

            public string Flags
            {
                get { return _flags; }
                set
                {
                    // Each setter returns early on an equal value, so PropertyChanged fires only
                    // on a real change and the bound grid cell updates only then.
                    if (_flags == value)
                        return;
                    _flags = value;
                    OnPropertyChanged(nameof(Flags));
                }
            }

            public string FlagsEntry
            {
                get { return _flagsEntry; }
                set
                {
                    if (_flagsEntry == value)
                        return;
                    _flagsEntry = value;
                    OnPropertyChanged(nameof(FlagsEntry));
                }
            }

            public DateTime DateTime
            {
                get { return _dateTime; }
                set
                {
                    if (_dateTime == value)
                        return;
                    _dateTime = value;
                    OnPropertyChanged(nameof(DateTime));
                }
            }

            public long OrderId
            {
                get { return _orderId; }
                set
                {
                    if (_orderId == value)
                        return;
                    _orderId = value;
                    OnPropertyChanged(nameof(OrderId));
                }
            }

            public int Price
            {
                get { return _price; }
                set
                {
                    if (_price == value)
                        return;
                    _price = value;
                    OnPropertyChanged(nameof(Price));
                }
            }

            public int Amount
            {
                get { return _amount; }
                set
                {
                    if (_amount == value)
                        return;
                    _amount = value;
                    OnPropertyChanged(nameof(Amount));
                }
            }

            public int AmountRest
            {
                get { return _amountRest; }
                set
                {
                    if (_amountRest == value)
                        return;
                    _amountRest = value;
                    OnPropertyChanged(nameof(AmountRest));
                }
            }

            public long DealId
            {
                get { return _dealId; }
                set
                {
                    if (_dealId == value)
                        return;
                    _dealId = value;
                    OnPropertyChanged(nameof(DealId));
                }
            }

            public int DealPrice
            {
                get { return _dealPrice; }
                set
                {
                    if (_dealPrice == value)
                        return;
                    _dealPrice = value;
                    OnPropertyChanged(nameof(DealPrice));
                }
            }

            public int OI
            {
                get { return _oI; }
                set
                {
                    if (_oI == value)
                        return;
                    _oI = value;
                    OnPropertyChanged(nameof(OI));
                }
            }

            public TmpOrderLog()
            {
                // Both strings start empty rather than null, so Flags and FlagsEntry never return
                // null from a fresh row.
                _flags = string.Empty;
                _flagsEntry = string.Empty;
                _dateTime = DateTime.MinValue;
            }
        }
    }
}
