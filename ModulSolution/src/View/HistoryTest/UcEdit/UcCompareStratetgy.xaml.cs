/*
 * Compares the deals of two strategy runs side by side in a grid and marks every field that
 * differs. A run comes either from loading a nested strategy by name through LogicModuls, whose
 * result arrives through its OnModelResultReceived event, or from a test run built from
 * UcForTesting settings, whose result arrives through a Statistic.GetStatistic callback. The
 * compareStep field decides where each result goes. The first result is kept in brm, and the
 * second goes to ResultCompare, which builds the paired rows. CompareSeetingTestAndBrm then sets
 * change flags on the deals of both models. LoadStratetgy must run before either button is used,
 * because it supplies the logic, the strategy and the test control that every later step reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec.Model;
using BelbeNor;
using DralaTec.Model.Statistics;

namespace ModulSolution.View.HistoryTest.UcEdit
{
    /// <summary>
    /// Interaction logic for UcCompareStratetgy.xaml
    /// </summary>
    public partial class UcDedug : UserControl
    {

        /// <summary>
        /// Parent strategy whose nested strategies fill both combo boxes. Its own name is removed
        /// from the second list only.
        /// </summary>
        private StratetgyItem _stratetgy;
        private LogicModuls _logic;
        /// <summary>
        /// Source of the settings model for test runs. Each call to UpdateSettingComboBox(false,
        /// true) supplies the OldData, NewData and RobotStatisticName passed to GetStatistic.
        /// </summary>
        private UcForTesting _ucForTesting;
        private string NameComareTest;
        /// <summary>
        /// Backs the first combo box. Indices 0 and 1 hold the two fixed entries, so a selected
        /// index of 2 or more names a nested strategy. For example, with nested A, B and C, index 3
        /// loads B.
        /// </summary>
        private List<string> _comapreNamesFirst;
        /// <summary>
        /// Names for the second combo box: every nested strategy except the current one. The
        /// combo's selected index is used directly as an index into this list.
        /// </summary>
        private List<string> _comapreNamesSecond;
        /// <summary>
        /// Routing state for incoming results. 0 means the first result comes from a loaded
        /// strategy, and 2 means it comes from a test run. 1 means the next result is the second
        /// one and goes to ResultCompare. 3 means the second result comes from a test after a
        /// strategy, so the indicator flag is cleared first. ResultCompare sets it back to 0.
        /// </summary>
        private int compareStep;
        /// <summary>
        /// Rows shown in DtgdRobot after a comparison. ResultCompare clears and refills this
        /// collection and then binds it as the grid's ItemsSource.
        /// </summary>
        private ObservableCollection<CompareBrmModel> colResultCompare;

        public UcDedug()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this before either button is clicked, because the handlers dereference _logic,
        /// _stratetgy and _ucForTesting. The result collection is replaced, so rows from an earlier
        /// comparison are not reused.
        /// </summary>
        public void LoadStratetgy(StratetgyItem stratetgy, LogicModuls logic, UcForTesting ucForTesting)
        {
            compareStep = 0;
            _logic = logic;
            _stratetgy = stratetgy;
            _ucForTesting = ucForTesting;
             // The marking step later reads BrmData[0] as the second run's model, so this is the
             // same collection the comparison writes flags into.
             DtgdRobot.DataContext = logic.BrmData;
            SetNameStratetgies();
            colResultCompare = new ObservableCollection<CompareBrmModel>();
        }

        /// <summary>
        /// Model of the first run, set by SecondComapre from DrawingAndCountIndicators.
        /// ResultCompare and the marking read it as the "First" side, so it must be set before a
        /// second result arrives. Locals named brm in the handlers below are different objects:
        /// settings models from UcForTesting.
        /// </summary>
        public BaseRobotModel brm { get; set; }

        /// <summary>
        /// Rebuilds both name lists from _stratetgy on every call, so the combo boxes always
        /// reflect the current nested strategies.
        /// </summary>
        private void SetNameStratetgies()
        {
            _comapreNamesFirst = new List<string>();
            _comapreNamesSecond = new List<string>();
            _comapreNamesFirst.Clear();
            _comapreNamesSecond.Clear();
            // Two fixed entries come before the strategy names. BtnCompare_Click treats index 0 as
            // "nothing chosen" and index 1 as "run the test".
            _comapreNamesFirst.Add("выберите стратегию.. ");
            _comapreNamesFirst.Add("тестирование");

            foreach (var item in _stratetgy.NestedStratetgyItems)
            {
                _comapreNamesFirst.Add(item.Name);
                _comapreNamesSecond.Add(item.Name);
            }

            // Remove drops only the first matching name and does nothing if the current strategy
            // is not among its nested items.
            _comapreNamesSecond.Remove(_stratetgy.Name);
            // The second combo gets a copy from ToList, while the first combo is bound to the list
            // itself.
            CmbxCompareStratetgySecond.ItemsSource = _comapreNamesSecond.ToList();
            CmbxCompareStratetgyFirst.ItemsSource = _comapreNamesFirst;
            compareStep = 0;
        }

        /// <summary>
        /// The second box's selection is read only when the first result arrives, in SecondComapre.
        /// A change made after clicking Compare therefore still affects which second run is
        /// started.
        /// </summary>
        private void CmbxCompareStratetgySecond_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Starts the first run of a comparison. Only the first box is read here; the second run is
        /// chosen later by SecondComapre.
        /// </summary>
        private void BtnCompare_Click(object sender, RoutedEventArgs e)
        {
            SetNameStratetgies();
            compareStep = 0;
            // Index 0 (the prompt) and -1 (no selection) start nothing.
            if (CmbxCompareStratetgyFirst.SelectedIndex > 0)
            {
                if (CmbxCompareStratetgyFirst.SelectedIndex != 1)
                {
                    // The handler is attached before LoadStategy, so the result is caught even if
                    // the event is raised during that call. SecondComapre detaches it again on
                    // arrival.
                    _logic.OnModelResultReceived += SecondComapre;
                    _logic.LoadStategy(
                        _comapreNamesFirst[CmbxCompareStratetgyFirst.SelectedIndex]);
                }
                else
                {
                    // This local is the test settings model, not the brm property.
                    var brm = _ucForTesting.UpdateSettingComboBox(false, true);
                    // Step 2 makes the callback's result go to SecondComapre case 2, which stores
                    // it as the first run.
                    compareStep = 2;
                    Statistic.SetFilter("yyyy-MM-dd HH:mm");
                    Statistic.UnAllocationHashSet();
                    // The callback reads compareStep when it runs, not when it is registered. A
                    // step changed in between therefore changes the routing.
                    Statistic.GetStatistic((success, result) =>
                        {
                            Statistic statistic = (Statistic)result;

                            if (compareStep == 1)
                            {
                                ResultCompare(statistic);
                            }
                            else
                            {
                                SecondComapre(statistic);
                            }
                        },
                        new[] { brm.OldData, brm.NewData },
                        true, brm.RobotStatisticName); 
                }
            }
        }

        /// <summary>
        /// Receives each run's result, both from the logic event and from GetStatistic callbacks,
        /// and uses compareStep to decide whether it is the first or the second run. For a first
        /// result, it stores brm and starts the second run, either a named strategy or a test. For
        /// a second result, it hands over to ResultCompare.
        /// </summary>
        public void SecondComapre(Statistic statistic)
        {
            // Detaches first, so each subscription serves exactly one result. Paths that expect
            // another event attach again below.
            _logic.OnModelResultReceived -= SecondComapre;
            switch (compareStep)
            {
                case 0:
                    // A null statistic, or a null model from DrawingAndCountIndicators, leaves brm
                    // null and starts no second run. compareStep keeps its value and no event
                    // handler stays attached.
                    brm = statistic != null ? Statistic.DrawingAndCountIndicators(statistic) : (BaseRobotModel)null;
                    if (brm != null)
                    {
                        // With nothing selected in the second box, the current test runs instead
                        // of loading a strategy by name.
                        if (CmbxCompareStratetgySecond.SelectedIndex >= 0)
                        {
                            // Step 1 sends the next result to case 1, which is the ResultCompare
                            // path.
                            compareStep = 1;
                            _logic.OnModelResultReceived += SecondComapre;
                            _logic.LoadStategy(
                                _comapreNamesSecond[CmbxCompareStratetgySecond.SelectedIndex]);
                        }
                        else
                        {
                            // Test settings for the second run; this local is separate from the
                            // brm property just assigned.
                            var brm = _ucForTesting.UpdateSettingComboBox(false, true);
                            // Step 3 makes the callback route through SecondComapre case 3, which
                            // clears the indicator flag and compares.
                            compareStep = 3;
                            Statistic.GetStatistic((success, result) =>
                            {
                                // The indicator flag is cleared before the result is routed.
                                DebugInStatActiv.SavedStatistic.CnowCountIndicators = false;
                                Statistic statistic1 = (Statistic)result;

                                if (compareStep == 1)
                                {
                                    ResultCompare(statistic1);
                                }
                                else
                                {
                                    SecondComapre(statistic1);
                                }
                            },
                            new[] { brm.OldData, brm.NewData },
                                true, brm.RobotStatisticName);
                        }
                    }
                    break;
                // The first run was a test, started by BtnCompare_Click or BtnFilter_Click.
                // Otherwise this case does what case 0 does, except in how a second test run is
                // routed.
                case 2:
                    brm = statistic != null ? Statistic.DrawingAndCountIndicators(statistic) : (BaseRobotModel)null;
                    if (brm != null)
                    {
                        if (CmbxCompareStratetgySecond.SelectedIndex >= 0)
                        {
                            compareStep = 1;
                            _logic.OnModelResultReceived += SecondComapre;
                            _logic.LoadStategy(
                                _comapreNamesSecond[CmbxCompareStratetgySecond.SelectedIndex]);
                        }
                        else
                        {
                            var brm = _ucForTesting.UpdateSettingComboBox(false, true);
                            // This callback calls ResultCompare directly, so the step value only
                            // matters if some other result arrives before the callback.
                            compareStep = 1;
                            Statistic.GetStatistic((success, result) =>
                            {
                                DebugInStatActiv.SavedStatistic.CnowCountIndicators = false;
                                Statistic statistic1 = (Statistic)result;
                                ResultCompare(statistic1);
                            },
                            new[] { brm.OldData, brm.NewData },
                                true, brm.RobotStatisticName);
                        }
                    }
                    break;
                // Second result from a named strategy.
                case 1:
                    ResultCompare(statistic);
                    break;
                // Second result from a test started in case 0. The flag is cleared here as well as
                // in the callback.
                case 3:
                    DebugInStatActiv.SavedStatistic.CnowCountIndicators = false;
                    ResultCompare(statistic);
                    break;
            }
        }

        /// <summary>
        /// Pairs the first run's deals (brm) with the second run's deals by position and fills the
        /// grid. The second model is taken from statistic.Robot as it is, unlike the first, which
        /// goes through DrawingAndCountIndicators.
        /// </summary>
        private void ResultCompare(Statistic statistic)
        {
            // Resetting to 0 makes the next Compare or Filter click start a fresh sequence.
            compareStep = 0;
            // When there is no second result, the grid and the previous rows stay untouched.
            var resultBrm = statistic != null ? (BaseRobotModel)statistic.Robot : (BaseRobotModel)null;
            if (resultBrm != null)
            {
                colResultCompare.Clear();
                // With equal counts, every row has both sides. Signal times are copied only for
                // the first side, because the row model has no Second properties for them.
                if (brm.Deals.Count == resultBrm.Deals.Count)
                {
                    for (int i = 0; i < resultBrm.Deals.Count; i++)
                    {
                        colResultCompare.Add(new CompareBrmModel()
                        {
                            TypeDirectionFirst = brm.Deals[i].TypeDirection, 
                            SymbolFirst = brm.Deals[i].Symbol, 
                            DateTimeEnterFirst = brm.Deals[i].DateTimeEnter, 
                            DateTimeSignalEnterFirst = brm.Deals[i].DateTimeSignalEnter,
                            BarEnterFirst = brm.Deals[i].BarEnter.SelectedBar, 
                            PriceEnterFirst = brm.Deals[i].PriceEnter, 
                            SignalEnterFirst = brm.Deals[i].SignalEnter, 
                            DateTimeExitFirst = brm.Deals[i].DateTimeExit, 
                            DateTimeSignalExitFirst = brm.Deals[i].DateTimeSignalExit, 
                            BarExitFirst = brm.Deals[i].BarExit.SelectedBar,
                            PriceExitFirst = brm.Deals[i].PriceExit,
                            SignalExitFirst = brm.Deals[i].SignalExit,
                            ProfitLossFirst = brm.Deals[i].ProfitLoss,

                            TypeDirectionSecond = resultBrm.Deals[i].TypeDirection,
                            SymbolSecond = resultBrm.Deals[i].Symbol,
                            DateTimeEnterSecond = resultBrm.Deals[i].DateTimeEnter,
                            BarEnterSecond = resultBrm.Deals[i].BarEnter.SelectedBar,
                            PriceEnterSecond = resultBrm.Deals[i].PriceEnter,
                            SignalEnterSecond = resultBrm.Deals[i].SignalEnter,
                            DateTimeExitSecond = resultBrm.Deals[i].DateTimeExit,
                            BarExitSecond = resultBrm.Deals[i].BarExit.SelectedBar,
                            PriceExitSecond = resultBrm.Deals[i].PriceExit,
                            SignalExitSecond = resultBrm.Deals[i].SignalExit,
                            ProfitLossSecond = resultBrm.Deals[i].ProfitLoss
                        });
                    }
                }
                else
                {
                    // With unequal counts, the shorter count is paired first and the longer run's
                    // extra deals follow. For example, 5 first deals and 7 second deals give 5
                    // paired rows, then rows 5 and 6 with only Second values.
                    var resultBrmIsMax = resultBrm.Deals.Count >brm.Deals.Count;
                    var b = resultBrmIsMax
                        ? brm.Deals.Count
                        : resultBrm.Deals.Count;
                    for (var i = 0; i < b; i++)
                    {
                        colResultCompare.Add(new CompareBrmModel()
                        {
                            TypeDirectionFirst = brm.Deals[i].TypeDirection,
                            SymbolFirst = brm.Deals[i].Symbol,
                            DateTimeEnterFirst = brm.Deals[i].DateTimeEnter,
                            DateTimeSignalEnterFirst = brm.Deals[i].DateTimeSignalEnter,
                            BarEnterFirst = brm.Deals[i].BarEnter.SelectedBar,
                            PriceEnterFirst = brm.Deals[i].PriceEnter,
                            SignalEnterFirst = brm.Deals[i].SignalEnter,
                            DateTimeExitFirst = brm.Deals[i].DateTimeExit,
                            DateTimeSignalExitFirst = brm.Deals[i].DateTimeSignalExit,
                            BarExitFirst = brm.Deals[i].BarExit.SelectedBar,
                            PriceExitFirst = brm.Deals[i].PriceExit,
                            SignalExitFirst = brm.Deals[i].SignalExit,
                            ProfitLossFirst = brm.Deals[i].ProfitLoss,

                            TypeDirectionSecond = resultBrm.Deals[i].TypeDirection,
                            SymbolSecond = resultBrm.Deals[i].Symbol,
                            DateTimeEnterSecond = resultBrm.Deals[i].DateTimeEnter,
                            BarEnterSecond = resultBrm.Deals[i].BarEnter.SelectedBar,
                            PriceEnterSecond = resultBrm.Deals[i].PriceEnter,
                            SignalEnterSecond = resultBrm.Deals[i].SignalEnter,
                            DateTimeExitSecond = resultBrm.Deals[i].DateTimeExit,
                            BarExitSecond = resultBrm.Deals[i].BarExit.SelectedBar,
                            PriceExitSecond = resultBrm.Deals[i].PriceExit,
                            SignalExitSecond = resultBrm.Deals[i].SignalExit,
                            ProfitLossSecond = resultBrm.Deals[i].ProfitLoss
                        });
                    }
                    if (resultBrmIsMax)
                    {
                        // Extra rows from the second run leave every First property at its
                        // default: null strings, 0, and DateTime.MinValue.
                        for (int i = brm.Deals.Count; i < resultBrm.Deals.Count; i++)
                        {
                            colResultCompare.Add(new CompareBrmModel()
                            {
                    
                                TypeDirectionSecond = resultBrm.Deals[i].TypeDirection,
                                SymbolSecond = resultBrm.Deals[i].Symbol,
                                DateTimeEnterSecond = resultBrm.Deals[i].DateTimeEnter,
                                BarEnterSecond = resultBrm.Deals[i].BarEnter.SelectedBar,
                                PriceEnterSecond = resultBrm.Deals[i].PriceEnter,
                                SignalEnterSecond = resultBrm.Deals[i].SignalEnter,
                                DateTimeExitSecond = resultBrm.Deals[i].DateTimeExit,
                                BarExitSecond = resultBrm.Deals[i].BarExit.SelectedBar,
                                PriceExitSecond = resultBrm.Deals[i].PriceExit,
                                SignalExitSecond = resultBrm.Deals[i].SignalExit,
                                ProfitLossSecond = resultBrm.Deals[i].ProfitLoss
                            });
                        }
                    }
                    else
                    {
                        // Extra rows from the first run leave every Second property at its
                        // default.
                        for (int i = resultBrm.Deals.Count; i < brm.Deals.Count; i++)
                        {
                            colResultCompare.Add(new CompareBrmModel()
                            {
                                TypeDirectionFirst = brm.Deals[i].TypeDirection,
                                SymbolFirst = brm.Deals[i].Symbol,
                                DateTimeEnterFirst = brm.Deals[i].DateTimeEnter,
                                DateTimeSignalEnterFirst = brm.Deals[i].DateTimeSignalEnter,
                                BarEnterFirst = brm.Deals[i].BarEnter.SelectedBar,
                                PriceEnterFirst = brm.Deals[i].PriceEnter,
                                SignalEnterFirst = brm.Deals[i].SignalEnter,
                                DateTimeExitFirst = brm.Deals[i].DateTimeExit,
                                DateTimeSignalExitFirst = brm.Deals[i].DateTimeSignalExit,
                                BarExitFirst = brm.Deals[i].BarExit.SelectedBar,
                                PriceExitFirst = brm.Deals[i].PriceExit,
                                SignalExitFirst = brm.Deals[i].SignalExit,
                                ProfitLossFirst = brm.Deals[i].ProfitLoss
                            });
                        }
                    }
                }
                // Must run after the grid is rebound, because the marking reads rows back through
                // DtgdRobot.Items.
                DtgdRobot.ItemsSource = colResultCompare;
                CompareSeetingTestAndBrm();
            }
        }

        /// <summary>
        /// Compares each row's First and Second values and sets the matching change flags to true
        /// on the deal with the same index in both models. Flags are only ever set here, never
        /// cleared. Both models must hold a deal at every index that is marked.
        /// </summary>
        private void CompareSeetingTestAndBrm()
        {
            // Every row is marked when the first run has a deal for each row; otherwise the
            // grid's column count is compared with the row count, and when it is not greater,
            // nothing is marked.
            if (brm.Deals.Count == colResultCompare.Count)
            {
                for (int i = 0; i < colResultCompare.Count; i++)
                {
                    var brmFirst = brm;
                    // The second side's flags go to the first model in the logic's BrmData, the
                    // collection bound as the grid's DataContext.
                    var brmSecond = (BaseRobotModel)_logic.BrmData[0];

                    // Rows are read back through the grid rather than from colResultCompare, which
                    // is why the grid must already be bound before this method runs.
                    var item = (CompareBrmModel)DtgdRobot.Items[i];
                    // Direction is the one field whose check flags both models inside a single
                    // block; the other fields use two identical checks that have the same effect.
                    if (item.TypeDirectionFirst != item.TypeDirectionSecond)
                    {
                        brmFirst.Deals[i].ChangeTypeDirection = true;
                        brmSecond.Deals[i].ChangeTypeDirection = true;
                    }
                    if (item.SymbolFirst != item.SymbolSecond) brmFirst.Deals[i].ChangeSymbol = true;
                    if (item.SymbolFirst != item.SymbolSecond) brmSecond.Deals[i].ChangeSymbol = true;

                    if (item.DateTimeEnterFirst != item.DateTimeEnterSecond) brmFirst.Deals[i].ChangeDateTimeEnter = true;
                    if (item.DateTimeEnterFirst != item.DateTimeEnterSecond) brmSecond.Deals[i].ChangeDateTimeEnter = true;

                    // Bars are compared as exact SelectedBar integers, so any difference flags
                    // IschangeBar on that deal's entry or exit bar.
                    if (item.BarEnterFirst != item.BarEnterSecond) brmFirst.Deals[i].BarEnter.IschangeBar = true;
                    if (item.BarEnterFirst != item.BarEnterSecond) brmSecond.Deals[i].BarEnter.IschangeBar = true;

                    // Prices are compared after rounding to 5 decimals. For example, 1.234561 and
                    // 1.234564 both round to 1.23456 and are not flagged, while 1.234561 and
                    // 1.234566 round to 1.23456 and 1.23457 and are flagged.
                    if (Math.Round(item.PriceEnterFirst, 5) != Math.Round(item.PriceEnterSecond, 5)) brmFirst.Deals[i].ChangePriceEnter = true;
                    if (Math.Round(item.PriceEnterFirst, 5) != Math.Round(item.PriceEnterSecond, 5)) brmSecond.Deals[i].ChangePriceEnter = true;

                    if (item.SignalEnterFirst != item.SignalEnterSecond) brmFirst.Deals[i].ChangeSignalEnter = true;
                    if (item.SignalEnterFirst != item.SignalEnterSecond) brmSecond.Deals[i].ChangeSignalEnter = true;

                    if (item.DateTimeExitFirst != item.DateTimeExitSecond) brmFirst.Deals[i].ChangeDateTimeExit = true;
                    if (item.DateTimeExitFirst != item.DateTimeExitSecond) brmSecond.Deals[i].ChangeDateTimeExit = true;

                    if (item.BarExitFirst != item.BarExitSecond) brmFirst.Deals[i].BarExit.IschangeBar = true;
                    if (item.BarExitFirst != item.BarExitSecond) brmSecond.Deals[i].BarExit.IschangeBar = true;

                    if (Math.Round(item.PriceExitFirst, 5) != Math.Round(item.PriceExitSecond, 5)) brmFirst.Deals[i].ChangePriceExit = true;
                    if (Math.Round(item.PriceExitFirst, 5) != Math.Round(item.PriceExitSecond, 5)) brmSecond.Deals[i].ChangePriceExit = true;

                    if (item.SignalExitFirst != item.SignalExitSecond) brmFirst.Deals[i].ChangeSignalExit = true;
                    if (item.SignalExitFirst != item.SignalExitSecond) brmSecond.Deals[i].ChangeSignalExit = true;

                    // Profit and loss uses the same 5-decimal rounding as the prices.
                    if (Math.Round(item.ProfitLossFirst, 5) != Math.Round(item.ProfitLossSecond, 5)) brmFirst.Deals[i].ChangeProfitLoss = true;
                    if (Math.Round(item.ProfitLossFirst, 5) != Math.Round(item.ProfitLossSecond, 5)) brmSecond.Deals[i].ChangeProfitLoss = true;
                }
            }
            else if(DtgdRobot.Columns.Count > colResultCompare.Count)
            {
                // Here both models are fetched once, before the loop. The checks are the same as
                // in the first branch.
                var brmFirst = brm;
                var brmSecond = (BaseRobotModel)_logic.BrmData[0];

                for (int i = 0; i < colResultCompare.Count; i++)
                {
                    

                    var item = (CompareBrmModel)DtgdRobot.Items[i];
                    if (item.TypeDirectionFirst != item.TypeDirectionSecond)
                    {
                        brmFirst.Deals[i].ChangeTypeDirection = true;
                        brmSecond.Deals[i].ChangeTypeDirection = true;
                    }

                    if (item.SymbolFirst != item.SymbolSecond)brmFirst.Deals[i].ChangeSymbol = true;
                    if (item.SymbolFirst != item.SymbolSecond) brmSecond.Deals[i].ChangeSymbol = true;

                    if (item.DateTimeEnterFirst != item.DateTimeEnterSecond) brmFirst.Deals[i].ChangeDateTimeEnter = true;
                    if (item.DateTimeEnterFirst != item.DateTimeEnterSecond) brmSecond.Deals[i].ChangeDateTimeEnter = true;

                    if (item.BarEnterFirst != item.BarEnterSecond) brmFirst.Deals[i].BarEnter.IschangeBar = true;
                    if (item.BarEnterFirst != item.BarEnterSecond) brmSecond.Deals[i].BarEnter.IschangeBar = true;

                    if (Math.Round(item.PriceEnterFirst, 5) != Math.Round(item.PriceEnterSecond, 5)) brmFirst.Deals[i].ChangePriceEnter = true;
                    if (Math.Round(item.PriceEnterFirst, 5) != Math.Round(item.PriceEnterSecond, 5)) brmSecond.Deals[i].ChangePriceEnter = true;

                    if (item.SignalEnterFirst != item.SignalEnterSecond) brmFirst.Deals[i].ChangeSignalEnter = true;
                    if (item.SignalEnterFirst != item.SignalEnterSecond) brmSecond.Deals[i].ChangeSignalEnter = true;

                    if (item.DateTimeExitFirst != item.DateTimeExitSecond) brmFirst.Deals[i].ChangeDateTimeExit = true;
                    if (item.DateTimeExitFirst != item.DateTimeExitSecond) brmSecond.Deals[i].ChangeDateTimeExit = true;

                    if (item.BarExitFirst != item.BarExitSecond) brmFirst.Deals[i].BarExit.IschangeBar = true;
                    if (item.BarExitFirst != item.BarExitSecond) brmSecond.Deals[i].BarExit.IschangeBar = true;

                    if (Math.Round(item.PriceExitFirst, 5) != Math.Round(item.PriceExitSecond, 5)) brmFirst.Deals[i].ChangePriceExit = true;
                    if (Math.Round(item.PriceExitFirst, 5) != Math.Round(item.PriceExitSecond, 5)) brmSecond.Deals[i].ChangePriceExit = true;

                    if (item.SignalExitFirst != item.SignalExitSecond) brmFirst.Deals[i].ChangeSignalExit = true;
                    if (item.SignalExitFirst != item.SignalExitSecond) brmSecond.Deals[i].ChangeSignalExit = true;

                    if (Math.Round(item.ProfitLossFirst, 5) != Math.Round(item.ProfitLossSecond, 5)) brmFirst.Deals[i].ChangeProfitLoss = true;
                    if (Math.Round(item.ProfitLossFirst, 5) != Math.Round(item.ProfitLossSecond, 5)) brmSecond.Deals[i].ChangeProfitLoss = true;
                }

                for (int i = DtgdRobot.Columns.Count; i < colResultCompare.Count; i++)
                {
                    brm.AddDeal();
                    for (int j = 0; j < brm.Deals[i].ColIndicator.Count; j++)
                    {
                        brm.Deals[i].ColIndicator[0].ChangeNewValue = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a test as the first run without rebuilding the name lists and without calling
        /// SetFilter or UnAllocationHashSet. GetStatistic receives false where BtnCompare_Click
        /// passes true. Step 2 sends the result to SecondComapre case 2, which then starts the run
        /// chosen in the second box.
        /// </summary>
        private void BtnFilter_Click(object sender, RoutedEventArgs e)
        {
            var brm = _ucForTesting.UpdateSettingComboBox(false, true);
            compareStep = 2;
            Statistic.GetStatistic((success, result) =>
            {
                    var statistic = (Statistic)result;
                    // The indicator flag is cleared before the result is routed, as in the test
                    // callbacks of SecondComapre.
                    DebugInStatActiv.SavedStatistic.CnowCountIndicators = false;
                    if (compareStep == 1)
                    {
                        ResultCompare(statistic);
                    }
                    else
                    {
                        SecondComapre(statistic);
                    }
            },
                new[] { brm.OldData, brm.NewData },
                false, brm.RobotStatisticName);
        }
    }

    /// <summary>
    /// One grid row that pairs a deal from the first run with the deal at the same index from the
    /// second run. Rows that exist on only one side leave the other side's properties at their
    /// defaults. The setters only store values, so a change made after a row is bound raises no
    /// notification through them.
    /// </summary>
    class CompareBrmModel : ViewModelBase
    {
        #region ForFirst

        private string _typeDirectionFirst;
        public string TypeDirectionFirst
        {
            // NoInlining keeps each accessor as a separate method call. Every property in this
            // class is written the same way.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _typeDirectionFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _typeDirectionFirst = value;
            }
        }
        private string _symbolFirst;
        public string SymbolFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _symbolFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _symbolFirst = value;
            }
        }
        private DateTime _dateTimeEnterFirst;
        public DateTime DateTimeEnterFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dateTimeEnterFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateTimeEnterFirst = value;
            }
        }
        private DateTime _dateTimeSignalEnterFirst;
        public DateTime DateTimeSignalEnterFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dateTimeSignalEnterFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateTimeSignalEnterFirst = value;
            }
        }
        /// <summary>
        /// Holds BarEnter.SelectedBar; the marking compares it exactly.
        /// </summary>
        private int _barEnterFirst;
        public int BarEnterFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _barEnterFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _barEnterFirst = value;
            }
        }
        /// <summary>
        /// Stored unrounded; rounding to 5 decimals happens only in the comparison.
        /// </summary>
        private double _priceEnterFirst;
        public double PriceEnterFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _priceEnterFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _priceEnterFirst = value;
            }
        }
        private string _signalEnterFirst;
        public string SignalEnterFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _signalEnterFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _signalEnterFirst = value;
            }
        }
        private DateTime _dateTimeExitFirst;
        public DateTime DateTimeExitFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dateTimeExitFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateTimeExitFirst = value;
            }
        }
        private DateTime _dateTimeSignalExitFirst;
        public DateTime DateTimeSignalExitFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dateTimeSignalExitFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateTimeSignalExitFirst = value;
            }
        }
        private int _barExitFirst;
        public int BarExitFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _barExitFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _barExitFirst = value;
            }
        }
        private double _priceExitFirst;
        public double PriceExitFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _priceExitFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _priceExitFirst = value;
            }
        }
        private string _signalExitFirst;
        public string SignalExitFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _signalExitFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _signalExitFirst = value;
            }
        }
       
        /// <summary>
        /// Stored unrounded; the marking compares it after rounding to 5 decimals.
        /// </summary>
        private double _profitLossFirst;
        public double ProfitLossFirst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _profitLossFirst; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _profitLossFirst = value;
            }
        }

        #endregion

        #region ForSecond

        /// <summary>
        /// Filled from the second run's deals. This side has no signal-time properties, so those
        /// columns exist only for the first run.
        /// </summary>
        private string _typeDirectionSecond;
        public string TypeDirectionSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _typeDirectionSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _typeDirectionSecond = value;
            }
        }
        private string _symbolSecond;
        public string SymbolSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _symbolSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _symbolSecond = value;
            }
        }
        private DateTime _dateTimeEnterSecond;
        public DateTime DateTimeEnterSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dateTimeEnterSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateTimeEnterSecond = value;
            }
        }
   
        /// <summary>
        /// Holds BarEnter.SelectedBar from the second run. On rows with only a first-run deal it
        /// stays 0 and is compared against the first value.
        /// </summary>
        private int _barEnterSecond;
        public int BarEnterSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _barEnterSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _barEnterSecond = value;
            }
        }
        private double _priceEnterSecond;
        public double PriceEnterSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _priceEnterSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _priceEnterSecond = value;
            }
        }
        private string _signalEnterSecond;
        public string SignalEnterSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _signalEnterSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _signalEnterSecond = value;
            }
        }
        private DateTime _dateTimeExitSecond;
        public DateTime DateTimeExitSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dateTimeExitSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dateTimeExitSecond = value;
            }
        }
       
        private int _barExitSecond;
        public int BarExitSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _barExitSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _barExitSecond = value;
            }
        }
        private double _priceExitSecond;
        public double PriceExitSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _priceExitSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _priceExitSecond = value;
            }
        }
        private string _signalExitSecond;
        public string SignalExitSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _signalExitSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _signalExitSecond = value;
            }
        }
        
        /// <summary>
        /// Compared with ProfitLossFirst after rounding both to 5 decimals.
        /// </summary>
        private double _profitLossSecond;
        public double ProfitLossSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _profitLossSecond; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _profitLossSecond = value;
            }
        }

        #endregion
    }
}
