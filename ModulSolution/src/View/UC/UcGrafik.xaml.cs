/*
 * Hosts a DevExpress candle chart for one robot's instrument, fills it from the robot's compressed
 * candle list and overlays deal entry and exit markers. AddCandleToChart appends candles to the
 * shared list, binds the first window of up to 100 candles through GetChartData and fits the Y
 * axis to that window with UpdateYaxis. VisibleDealOnGrafik places markers by matching deal times
 * to positions in the same list. Mouse movement maps the cursor to a candle and shows its date and
 * time.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Charts;
using DralaTec.Model;
using DralaTec.Model.Statistics;
using BelbeNor.DealList;
using BelbeNor.DealList.StatistcHelp;
using BelbeNor.Enumerator;
using StyleAndControls.Style.UserControls;

#endregion

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Логика взаимодействия для UcGrafik.xaml
    /// </summary>
    public partial class UcGrafik : UserControl
    {
        /// <summary>
        /// Start index of the candle window shown on the chart; GetChartData and AddCandleToChart
        /// reset it to 0.
        /// </summary>
        int _start;

        /// <summary>
        /// Exclusive end of the window, at most 100 past _start and clipped to the candle count.
        /// </summary>
        int _end;

        int _visualPoint;

        /// <summary>
        /// Нижняя граница X
        /// </summary>
        int _oldXleft;

        /// <summary>
        /// Верхняя граница X
        /// </summary>
        int _oldXright;

        DevExpress.Xpf.Charts.XYDiagram2D _xy;

        /// <summary>
        /// Предыдущее наименование инструмента
        /// </summary>
        string _prevInstrument;

        /// <summary>
        /// Предыдущий таймфрейм
        /// </summary>
        int _prevTimeFrame;

        /// <summary>
        /// Предыдущий типа таймфрейма
        /// </summary>
        string _prevTypeTimeFrame;

        /// <summary>
        /// Candles shared by binding, deal lookup and cursor mapping; marker X values are indexes
        /// into this list.
        /// </summary>
        private List<BelbeNor.Models.TimeFrameTransformModel.CandleModel> _candleModelslist;

        private AxisX2D _axisX;

        private int _afterScroll;

        public UcGrafik()
        {
            InitializeComponent();
            // The diagram is cached so the mouse handler can convert control coordinates into
            // diagram coordinates.
            _xy = (XYDiagram2D)DvxChartCandle.Diagram;
            _xy.Scroll += xy_Scroll;
            _xy.Zoom += xy_Zoom;

            _candleModelslist = new List<BelbeNor.Models.TimeFrameTransformModel.CandleModel>();

            _axisX = ((XYDiagram2D) DvxChartCandle.Diagram).AxisX;
        }


        /// <summary>
        /// Добавить свечи на график для указанного инструмента
        /// </summary>
        /// <param name="brm"></param>
        public void AddCandleToChart(BaseRobotModel brm)
        {
            _start = 0;
            

            _prevInstrument = brm.Instrument;
            _prevTimeFrame = brm.Timeframe;
            _prevTypeTimeFrame = brm.TypeTimeframe;

            var uc = brm.FinInfoBaseInstruments.FinInfo.CandlesItemsCompress.Where(s => true).ToList();
            // Appends rather than replaces, so candles from an earlier call stay in the list.
            _candleModelslist.AddRange(uc);

            // Only the first window of up to 100 candles is bound as data, even when the list
            // holds more.
            DvxChartCandle.DataSource = GetChartData();

            long n = _candleModelslist.LongCount();

            _axisX.Range.MaxValue = 100;

            // Needs at least one candle: Min and Max over an empty window throw.
            UpdateYaxis();
             
            // The scrolling range covers every list index, from 0 to n - 1.
            _axisX.Range.ScrollingRange.SetMaxValue(n - 1);

            // Timeframes 1, 5, 15 and 20 anchor the visible range to the right end; all others
            // anchor it to the left.
            if (brm.Timeframe == 1 || brm.Timeframe == 5 ||
                brm.Timeframe == 15 || brm.Timeframe == 20)
            {
                _axisX.Range.Side = RangeSide.Right;
                _axisX.Range.Side = RangeSide.Right;
            }
            else
            {
                _axisX.Range.Side = RangeSide.Left;
                _axisX.Range.Side = RangeSide.Left;
            }
            _axisX.Alignment = AxisAlignment.Far;

        }


        /// <summary>
        /// Показать сделки на графике
        /// </summary>
        /// <param name="deal"></param>
        public void VisibleDealOnGrafik(StatisticDeals deal)
        {
            //Находим дату в наших свечах
            var d = deal.DateTimeEnter.Date;
            var t = deal.DateTimeEnter.TimeOfDay;

            // Quits without adding markers unless some candle falls on the entry date at or before
            // the entry time.
            bool b = _candleModelslist.Any(item => item.DateTime.Date == d && item.DateTime.TimeOfDay <= t);

            if (!b)
                return;

            // Only a candle whose time equals the entry time exactly is taken; when several match,
            // the last one wins.
            var number = _candleModelslist.FindLast(item => item.DateTime.Date == d && item.DateTime.TimeOfDay == t);

            var index = _candleModelslist.IndexOf(number);

            string type;

            if (deal.TypeDirection == BelbeNor.Config.CfgBelbeNor.TypeTorgShort)
                type = "\nSell";
            else
                type = "\nBuy";

            // The marker's X is the candle's list index, not its time, so it lines up with the
            // index-based X axis.
            var point = new SeriesPoint(index, deal.PriceEnter);

            ChartSource.DataPointStatic.Add(new ChartPoint(point, "Open Deal\nIndex: " + index + "\nPrice: "
            + deal.PriceEnter.ToString() + "\nTime: " + deal.DateTimeEnter.ToString() + type),
            deal.TypeDirection, deal.DateTimeEnter);

            // A year of 1 means the exit time still holds default(DateTime), i.e. the deal is
            // open, so only the entry marker is drawn.
            if (deal.DateTimeExit.Year == 1)
                return;

            //Находим дату закрытия в наших свечах
            var cd = deal.DateTimeExit.Date;
            var ct = deal.DateTimeExit.TimeOfDay;

            // The exit lookup skips the date check made for the entry and requires an exact time
            // match as well.
            number = _candleModelslist.FindLast(item => item.DateTime.Date == cd && item.DateTime.TimeOfDay == ct);

            index = _candleModelslist.IndexOf(number);

            var pointClose = new SeriesPoint(index, deal.PriceExit);

            ChartSource.DataPointStatic.Add(new ChartPoint(pointClose, "Close Deal\nIndex: " + index + "\nPrice: "
            + deal.PriceExit.ToString() + "\nTime: " + deal.DateTimeExit.ToString() + type),
            deal.TypeDirection, deal.DateTimeExit);




        }

        /// <summary>
        /// Обновить ось Y
        /// </summary>
        void UpdateYaxis()
        {
            _end = _start + 100;

            if (_end > _candleModelslist.Count)
                _end = _candleModelslist.Count;

            // Takes the window's candles, e.g. _start 0 with 60 candles gives _end 60 and 60
            // items.
            var enumeratble = _candleModelslist.ToList().GetRange(_start, _end - _start).ToList();

            var yMin = enumeratble.Min(x => x.Low);
            var yMax = enumeratble.Max(x => x.High);

            // Pads by a quarter of the span on each side, e.g. lows of 100 and highs of 140 give
            // delt 10 and a range of 90 to 150.
            var delt = (yMax - yMin)/4;

            var yAxes = ((XYDiagram2D) DvxChartCandle.Diagram).AxisY;
            yAxes.Range.MaxValue = yMax + delt;
            yAxes.Range.MinValue = yMin - delt;


        }

        private void xy_Scroll(object sender, XYDiagram2DScrollEventArgs e)
        {
        }

        /// <summary>
        /// Resets the window and the cached X bounds, then returns the first window as an array to
        /// use as the data source.
        /// </summary>
        object GetChartData()
        {
            _start = 0;
            _oldXleft = 0;
            _oldXright = 0;
            _visualPoint = 0;

            var list = _candleModelslist.ToList();

            _end = _start + 100;

            if (_end > list.LongCount())
                _end = (int)list.LongCount();

            return list.GetRange(_start, _end - _start).ToArray();


        }

        void xy_Zoom(object sender, XYDiagram2DZoomEventArgs e)
        {
        }

        private void CmbxTypeGrafik_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 shows the candle chart; any other choice collapses it.
            if (CmbxTypeGrafik.SelectedIndex == 0)
            {
                DvxChartCandle.Visibility = Visibility.Visible;
            }
            else
            {
                DvxChartCandle.Visibility = Visibility.Collapsed;
            }
        }

        private void DvxChartCandle_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {

                var visualPoint = _xy.PointToDiagram(e.GetPosition(DvxChartCandle));
                var left = visualPoint.X;

                // Within 40 units of the diagram's right edge the date and time boxes are cleared.
                if(left >_xy.Width - 40)
                {
                    TxbxDateCandle.Text = "";
                    TxbxTimeCandle.Text = "";
                    return;
                }

                // d is the cursor position as a percent of the control width and only filters out
                // positions outside 0 to 99.
                var d = (int)(left / DvxChartCandle.ActualWidth * 100);
                // Scales the cursor across the whole list, not the bound window, e.g. 1001 candles
                // with left at half the diagram width gives index 500.
                int point = (int)Math.Floor((_candleModelslist.Count - 1) * (left / _xy.Width));

                if (d < 0 || d >= 100)
                    return;

                var candle = _candleModelslist.ToList()[point];

                TxbxDateCandle.Text = candle.DateTime.ToShortDateString();
                TxbxTimeCandle.Text = candle.DateTime.ToLongTimeString();

            }
            catch (Exception ex)
            {
                // Any failure, such as an index outside the list, clears both boxes instead of
                // showing stale values.
                TxbxDateCandle.Text = "";
                TxbxTimeCandle.Text = "";
            }


        }
    }
}
