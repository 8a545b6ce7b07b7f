/*
 * Groups the trade P&L rows of a robot report by a chosen period and binds per-period sums to a
 * chart. The period can be hour of day, day of week, month of year, week, month, quarter or year.
 * Public CalcPeriod(brm) sets the period label strings, stores the model and runs the private
 * CalcPeriod for the combo box's current item, with hour as the default. The private overload
 * rebuilds _periods from the rows, using p[0].DataTime as the time and p[5].Value as the P&L. It
 * then refills and reselects the combo box with its SelectionChanged handler detached, so
 * selecting from code does not start another calculation. User selections reach the same overload
 * through that handler.
 */
using DralaTec.Model;
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

#endregion

namespace ModulSolution.View.HistoryTest.AnalyzeUc
{
    /// <summary>
    ///     Логика взаимодействия для UcPeriodProfit.xaml
    /// </summary>
    public partial class UcPeriodProfit : UserControl
    {
        /// <summary>
        /// Period names act as combo box items, as display text and as selectors matched by exact
        /// string equality in the private CalcPeriod.
        /// </summary>
        private string _periodHour;
        private string _periodDayOfWeek;
        private string _periodmonthOfYear;
        private string _periodWeek;
        private string _periodMonth;
        private string _periodQuartly;
        private string _periodYear;

        #region Волатильность

        private string _periodHourVolatitlity;
        private string _periodDayOfWeekVolatitlity;
        private string _periodMonthOfYearVolatitlity;
        private string _periodWeekVolatitlity;
        private string _periodMonthVolatitlity;
        private string _periodQuartlyVolatitlity;
        private string _periodYearVolatitlity;
        private string _periodWeekVolatitlityPoint;
        private string _periodMonthVolatitlityPoint;
        private string _periodQuartlyVolatitlityPoint;
        private string _periodYearVolatitlityPoint;

        #endregion

        /// <summary>
        /// Combo box items in display order. The index of a name in this list is used to restore
        /// the selection.
        /// </summary>
        private List<string> _listPeriod;
        /// <summary>
        /// Chart points for the current period, replaced on every calculation.
        /// </summary>
        private List<PeriodChart> _periods;
        private string _periodSumProfitLoss;
        private string _periodVolatitlity;
        /// <summary>
        /// Name of the period that was selected when the data was last bound.
        /// </summary>
        private string _curPeriod;
        /// <summary>
        /// Model kept so that selection changes can recalculate without being passed it again.
        /// </summary>
        private BaseRobotModel _brm;

        public UcPeriodProfit()
        {
            InitializeComponent();
        }

        public void CalcPeriod(BaseRobotModel brm)
        {
            #region Названия свойств

            _periodHour = "Hour of day";
            _periodDayOfWeek = "Day of week";
            _periodmonthOfYear = "Month of year";
            _periodWeek = "Week";
            _periodMonth = "Month";
            _periodQuartly = "Quarter";
            _periodYear = "Year";

            _listPeriod = new List<string>
            {
                _periodHour,
                _periodDayOfWeek,
                _periodmonthOfYear,
                _periodWeek,
                _periodMonth,
                _periodQuartly,
                _periodYear
            };

            _periodSumProfitLoss = "Sum, $";
            _periodVolatitlity = "Average Range, $";
            _periodHourVolatitlity = "Average bar range, $";
            _periodDayOfWeekVolatitlity = _periodHourVolatitlity;
            _periodMonthOfYearVolatitlity = _periodHourVolatitlity;
            _periodWeekVolatitlity = "Average Range, $";
            _periodMonthVolatitlity = "Average Range, $";
            _periodQuartlyVolatitlity = "Average Range, $";
            _periodYearVolatitlity = "Average Range, $";


            _periodWeekVolatitlityPoint = "Average Range, pp";
            _periodMonthVolatitlityPoint = "Average Range, pp";
            _periodQuartlyVolatitlityPoint = "Average Range, pp";
            _periodYearVolatitlityPoint = "Average Range, pp";

            #endregion

            // Reset before the null checks, so an early return leaves the chart bound to the
            // previous list.
            _periods = new List<PeriodChart>();
            _brm = brm;

            if (brm == null) return;
            if (brm.Report.Выборка.Count <= 0) return;

            // SelectedIndex is -1 before the first binding fills the combo box, which falls back
            // to hour of day.
            CalcPeriod(CmbxPeriod.SelectedIndex == -1 ? _periodHour : CmbxPeriod.SelectedItem.ToString());
        }

        /// <summary>
        /// A name that matches no period leaves _periods empty, and that empty list is still bound.
        /// </summary>
        private void CalcPeriod(string period)
        {
            _periods = new List<PeriodChart>();

            if (_brm == null) return;

            var selection = _brm.Report.Выборка;
            var calendar = CultureInfo.CurrentCulture.Calendar;
            var format = CultureInfo.CurrentCulture.DateTimeFormat;

            // Adds one point. Value is the rounded sum, and Min and Max fall back to 0 for an
            // empty list, because Min/Max throw on empty input. For example, {12.5, -3.25, 4}
            // gives Value 13.25, ValueMin -3.25, ValueMax 12.5 and Count 3.
            Action<int, string, List<double>> addPeriod = (number, name, values) =>
                _periods.Add(new PeriodChart
                {
                    Period = number,
                    PeriodString = name,
                    Name = name,
                    Value = Math.Round(values.Sum(), 2),
                    ValueMin = values.Count > 0 ? values.Min() : 0,
                    ValueMax = values.Count > 0 ? values.Max() : 0,
                    Count = values.Count
                });

            //0 - dataTime
            //5 - p&l

            #region Часы в сутках

            if (period == _periodHour)
            {
                // Always produces 24 points, and hours without trades get Count 0.
                for (var i = 0; i < 24; i++)
                {
                    var curPeriod = i;
                    //p&l сделок в периоде
                    var periodPl = selection.Where(p => p[0].DataTime.Hour == curPeriod)
                        .Select(p => Convert.ToDouble(p[5].Value)).ToList();

                    addPeriod(i, i.ToString(), periodPl);
                }
            }

            #endregion

            #region Дни в неделе

            if (period == _periodDayOfWeek)
            {
                for (var i = 0; i < 7; i++)
                {
                    // (i + 1) % 7 starts the week on Monday: i = 0 gives Monday and i = 6 gives
                    // Sunday. Period stores i, not the DayOfWeek value.
                    var curDay = (DayOfWeek) ((i + 1) % 7);
                    var periodPl = selection.Where(p => p[0].DataTime.DayOfWeek == curDay)
                        .Select(p => Convert.ToDouble(p[5].Value)).ToList();

                    addPeriod(i, format.GetAbbreviatedDayName(curDay), periodPl);
                }
            }

            #endregion

            #region Месяцы в году

            if (period == _periodmonthOfYear)
            {
                // Always 12 points, with Period 1 to 12 and culture-specific abbreviated names.
                for (var i = 1; i <= 12; i++)
                {
                    var curMonth = i;
                    var periodPl = selection.Where(p => p[0].DataTime.Month == curMonth)
                        .Select(p => Convert.ToDouble(p[5].Value)).ToList();

                    addPeriod(i, format.GetAbbreviatedMonthName(i), periodPl);
                }
            }

            #endregion

            #region Недели

            if (period == _periodWeek)
            {
                // Key is year * 100 + week of year, where weeks start on Monday and week 1
                // contains 1 January. Key % 100 recovers the week and Key / 100 the year, so week
                // 5 is labelled "5.<year>". Only weeks that have trades get a point.
                foreach (var group in selection
                    .GroupBy(p => p[0].DataTime.Year*100 +
                                  calendar.GetWeekOfYear(p[0].DataTime, CalendarWeekRule.FirstDay,
                                      DayOfWeek.Monday))
                    .OrderBy(g => g.Key))
                {
                    addPeriod(group.Key, group.Key%100 + "." + group.Key/100,
                        group.Select(p => Convert.ToDouble(p[5].Value)).ToList());
                }
            }

            #endregion

            #region Месяцы

            // Key is year * 100 + month, sorted chronologically, and the label is month.year.
            // Months without trades are absent.
            if (period == _periodMonth)
            {
                foreach (var group in selection
                    .GroupBy(p => p[0].DataTime.Year*100 + p[0].DataTime.Month)
                    .OrderBy(g => g.Key))
                {
                    addPeriod(group.Key, group.Key%100 + "." + group.Key/100,
                        group.Select(p => Convert.ToDouble(p[5].Value)).ToList());
                }
            }

            #endregion

            #region Кварталы

            if (period == _periodQuartly)
            {
                // (Month - 1) / 3 + 1 maps months 1-3 to 1, 4-6 to 2, and so on, so month 8 gives
                // 7 / 3 + 1 = 3. Key is year * 10 + quarter and the label is quarter.year.
                foreach (var group in selection
                    .GroupBy(p => p[0].DataTime.Year*10 + (p[0].DataTime.Month - 1)/3 + 1)
                    .OrderBy(g => g.Key))
                {
                    addPeriod(group.Key, group.Key%10 + "." + group.Key/10,
                        group.Select(p => Convert.ToDouble(p[5].Value)).ToList());
                }
            }

            #endregion

            #region Годы

            if (period == _periodYear)
            {
                foreach (var group in selection
                    .GroupBy(p => p[0].DataTime.Year)
                    .OrderBy(g => g.Key))
                {
                    addPeriod(group.Key, group.Key.ToString(),
                        group.Select(p => Convert.ToDouble(p[5].Value)).ToList());
                }
            }

            #endregion

            //Записали в источник данных
            CmbxPeriod.SelectionChanged -= CmbxPeriod_SelectionChanged;

            // The current name is read before ItemsSource is replaced, then found again by
            // IndexOf. The handler is detached, so neither step re-enters CalcPeriod.
            _curPeriod = CmbxPeriod.SelectedIndex == -1 ? _periodHour : CmbxPeriod.SelectedItem.ToString();

            CmbxPeriod.ItemsSource = _listPeriod;

            if (!String.IsNullOrEmpty(_curPeriod))
                CmbxPeriod.SelectedIndex = _listPeriod.IndexOf(_curPeriod);

            // Sources are cleared before the new list is bound.
            ChartGreen.DataSource = null;
            CountLossSeries2D.DataSource = null;
            ChartGreen.DataSource = _periods;
            CountLossSeries2D.DataSource = _periods;

            // Tooltip shows the argument and the value with at most two decimals.
            ChartGreen.ToolTipPointPattern = "{A}: {V:0.##}, $";

            // Reattached only after the selection has been restored.
            CmbxPeriod.SelectionChanged += CmbxPeriod_SelectionChanged;
        }

        /// <summary>
        /// AddedItems is empty when the selection is cleared, and that case is ignored.
        /// </summary>
        private void CmbxPeriod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
                CalcPeriod(e.AddedItems[0].ToString());
        }

        /// <summary>
        /// Chart point. Period holds the hour, day index, month, or composite year key, and
        /// PeriodString and Name both hold the same label.
        /// </summary>
        private class PeriodChart
        {
            public string PeriodString { get; set; }
            public int Period { get; set; }
            public double Value { get; set; }
            public double ValueMin { get; set; }
            public double ValueMax { get; set; }
            public double Count { get; set; }
            public string Name { get; set; }
        }
    }
}
