/*
 * Fills the scanner dialog with the settings of a robot's existing scanner. The constructor copies
 * scalar settings from the robot's ScanerItem into the robot and settings user controls. It builds
 * two instrument trees from the terminal's instrument list and removes the instruments the scanner
 * already holds from the groups shown in TrvInstruments. It then matches each saved instrument
 * against the trader's instrument list, draws one table row per saved instrument and writes the
 * per-instrument values into text boxes looked up by name. Every per-instrument list follows the
 * order of ScanerAddedInstruments, so index i in each of them refers to the same instrument.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using ModulSolution.Logic;
using ModulSolution.Model;
using BelbeNor;
using StyleAndControls;
using StyleAndControls.Dialogs;
using System.CodeDom.Compiler;
using System.Windows.Baml2006;
using System.Windows.Markup;
using ModulSolution.View.UC;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxOptions = System.Windows.MessageBoxOptions;

namespace ModulSolution.View.ScanersView
{
    public partial class AddNewScaner
    {
        /// <summary>
        /// Tree source for TrvAvalibleInstruments, built from its own call to
        /// GetAllInstrForTreeView; the filtering in the constructor changes only the groups of the
        /// local tree bound to TrvInstruments.
        /// </summary>
        private ObservableCollection<AllInstrForTrwModel> TmpAvalibleInstrumentsModels;
        private RobotsItem _robotItem;
        private LogicModuls _logicModul;
        private ObservableCollection<ScanersNames> listAllScaner;
        private ObservableCollection<ScanersNames> listUseScaner;

        /// <summary>
        /// Only builds the controls; every field stays null, so the editing constructor is the one
        /// that fills the dialog.
        /// </summary>
        public AddNewScaner() { InitializeComponent();}
        /// <summary>
        /// Конструктор для редактирвоания активного сканера
        /// </summary>
        /// <param name="absAbsTerminal"></param>
        /// <param name="logicModul"></param>
        /// <param name="robotItem"></param>
        public AddNewScaner(AllTerminals absAbsTerminal, LogicModuls logicModul, RobotsItem robotItem)
        {
            InitializeComponent();
            var tmp = new ObservableCollection<AllInstrForTrwModel>();
            _robotItem = robotItem;
            _logicModul = logicModul;
            TmpAvalibleInstrumentsModels =
                new ObservableCollection<AllInstrForTrwModel>(_logicModul.GetAllInstrForTreeView(_robotItem.Terminal));
            tmp = new ObservableCollection<AllInstrForTrwModel>(_logicModul.GetAllInstrForTreeView(_robotItem.Terminal));
            TrvInstruments.ItemsSource = tmp;
            // Saved instruments as tree models, in the same order as ScanerAddedInstruments; rows
            // are later drawn from this list by index when no trader instrument matches.
            var allInstr = _robotItem.ScanerItem.ScanerAddedInstruments.Select(instr => instr.GetAvalibleInstrumentsModelItem()).ToList();

            UcRobotView.CreatePreconfigurationComboBox();
            UcRobotView.ComboBoxClass.SelectedItem = _robotItem.ClassCode;
            // The server number is shown with a prefix, so server 3 displays as "server 3".
            UcRobotView.TxbxServer.Text = "server "+_robotItem.ServerNumber;
            UcRobotView.TxtbContrAgent.Text = _robotItem.Terminal.Account;
            UcRobotView.TxbxInfoTerminals.Text = _robotItem.Terminal.Account;

            TxbxPrioriry.Text = _robotItem.ScanerItem.Prioritet.ToString();
            UcSettingScanerView.ChbxEmail.IsChecked = _robotItem.ScanerItem.SendEmail;
            UcSettingScanerView.ChbxReversePosition.IsChecked = _robotItem.ScanerItem.ReversPosition;
            UcSettingScanerView.ChbxStopOutput.IsChecked = _robotItem.ScanerItem.StopScanersOutputSignal;
            UcSettingScanerView.ChbxStopInput.IsChecked = _robotItem.ScanerItem.StopScanersInputSignal;
            ChbxNotCalculation.IsChecked = _robotItem.ScanerItem.NotCalculation;
            // Appending "" turns each numeric setting into its text form for the text box.
            UcSettingScanerView.TxbxAttempts.Text = _robotItem.ScanerItem.NumbersAttempt + "";
            UcSettingScanerView.TxbxOrdersLifeTime1.Text = _robotItem.ScanerItem.NumbersSecondLifeOrder + "";
            UcSettingScanerView.ComboBoxMoneyType.SelectedItem = _robotItem.ScanerItem.MoneyType;
            UcSettingScanerView.ComboBoxMoneyRound.SelectedItem = _robotItem.ScanerItem.RoundedValues;
            UcSettingScanerView.ComboBoxClosePosition.SelectedItem = _robotItem.ScanerItem.TypeEntering;
            UcSettingScanerView.TxbxAdditionalCondition1.Text = _robotItem.ScanerItem.AdditionalComission + "";
            UcSettingScanerView.TxbxVariacnost.Text = _robotItem.ScanerItem.AcceptableDeltaPrice + "";

            // Both labels depend on the close-position mode, so they need the TypeEntering
            // selection made just above; the comparison picks percent units for that one mode and
            // points for every other mode.
            UcSettingScanerView.TxblTakeProfit.Text = (UcSettingScanerView.ComboBoxClosePosition.SelectedItem.ToString() == "ОтКрайнихЭкстремумов") ? "TakeProfit(%)" : "TakeProfit(pt)";
            UcSettingScanerView.TxblstopLose.Text = (UcSettingScanerView.ComboBoxClosePosition.SelectedItem.ToString() == "ОтКрайнихЭкстремумов") ? "StopLose(%)" : "StopLose(pt)";

            UcSettingScanerView.ChekBoxToZeroBar.IsChecked = _robotItem.ScanerItem.ToZeroBar;
            UcSettingScanerView.TxbxToZeroBar.Text = _robotItem.ScanerItem.PointsToZeroBar + "";
            UcSettingScanerView.ChekBoxStopAfterFromHour.IsChecked = _robotItem.ScanerItem.StopOfTime;
            UcSettingScanerView.TxbxStopScanTimeHour.Text = _robotItem.ScanerItem.FromHours + "";
            UcSettingScanerView.TxbxStopScanTimeMinutes.Text = _robotItem.ScanerItem.FromMinutes + "";
            UcSettingScanerView.ChekBoxStopAfterToHour.IsChecked = _robotItem.ScanerItem.TakeOfTime;
            UcSettingScanerView.TxbxTakeScanTimeHour.Text = _robotItem.ScanerItem.ToHours + "";
            UcSettingScanerView.TxbxTakeScanTimeMinutes.Text = _robotItem.ScanerItem.ToMinutes + "";
            // Commas become dots, so a stored 1,5 is shown as 1.5 whatever decimal separator the
            // current culture produces.
            UcSettingScanerView.TxbxTakeProfitClosePos.Text =
                _robotItem.ScanerItem.PointTakeProfit.ToString().Replace(',', '.');
            UcSettingScanerView.TxbxStoploseClosePos.Text =
                _robotItem.ScanerItem.PointStopLose.ToString().Replace(',', '.');
            UcSettingScanerView.ChbxDoubleIncreaseVolume.IsChecked = _robotItem.ScanerItem.DoubleIncreaseVol;
            UcSettingScanerView.ChbxMenshePredMaxTake.IsChecked = _robotItem.ScanerItem.LessThen;
            UcSettingScanerView.ChbxAfetPlus.IsChecked = _robotItem.ScanerItem.AfterIncreaseVol;
            // The stored volume difference is shown times 100, so 0.25 appears as 25.
            UcSettingScanerView.TxbxRaztPlus.Text = this.UcSettingScanerView.TxbxRaztPlus.Text = _robotItem.ScanerItem.DifferenceVol * 100 + "";
            UcSettingScanerView.TxbxPlusVol.Text = _robotItem.ScanerItem.PlusVolume + "";
            UcSettingScanerView.TxbxMaximalMargin.Text = _robotItem.ScanerItem.MaximumMargin + "";

            Load();

            if (allInstr.Count > 0)
            {
                // Each saved instrument is mapped to the tree group with the same class code; a
                // group visited twice is filtered again with no further change, because the filter
                // only removes what is already gone.
                foreach (var allInstrForTree in allInstr.Select(instr => tmp.FirstOrDefault(ins => ins.ClassInstr == instr.ClassInstr)))
                {
                    // A saved instrument whose class is missing from the tree is skipped, so the
                    // trees and per-instrument fields below are still filled.
                    if (allInstrForTree == null) continue;
                    // Keeps only the group's instruments that match no saved instrument on class
                    // code, base asset and time frame; for a group holding M1 and M5 of one asset
                    // with M5 saved, only M1 remains.
                    var tmpList = allInstrForTree.ListInstrumetModels.Where(
                        sourse => !allInstr.Any(
                            destination => (destination.ClassInstr == sourse.ClassInstr &&
                                destination.BaseActiv == sourse.BaseActiv &&
                                destination.TimeFrame == sourse.TimeFrame))).ToList();
                    allInstrForTree.ListInstrumetModels = new ObservableCollection<AvalibleInstrumentsModel>(tmpList);
                }
            }
            // Both trees are bound after the group lists were replaced; TrvInstruments gets the
            // same collection again.
            TrvAvalibleInstruments.ItemsSource = TmpAvalibleInstrumentsModels;
            TrvInstruments.ItemsSource = tmp;

            // The result lines up by index with ScanerAddedInstruments; an entry is null where no
            // trader instrument shares the class code, base asset and time frame.
            var tmpList1 = _robotItem.ScanerItem.ScanerAddedInstruments.Select(sourse => sourse.GetAvalibleInstrumentsModelItem()).Select(sourse =>
                _logicModul.ListAllIntrumentsForTrader.FirstOrDefault(
                destination => destination.ClassInstr == sourse.ClassInstr && destination.BaseActiv == sourse.BaseActiv && destination.TimeFrame == sourse.TimeFrame)).ToList();

            // Default spread and input volume come from the matched trader instruments; a null
            // match gives a null entry, which keeps the list aligned by index.
            var defSpred = tmpList1.Select(sourse => sourse?.SpreadMoney.ToString()).ToList();
            var inputList = tmpList1.Select(sourse => sourse?.InputVolume.ToString()).ToList();
            // Stop-loss, take-profit, spread, input volume and both take percentages come from the
            // saved instruments themselves, not from the trader list.
            var loselist = _robotItem.ScanerItem.ScanerAddedInstruments.Select(sourse => sourse.StopLose).ToList();
            var takelist = _robotItem.ScanerItem.ScanerAddedInstruments.Select(sourse => sourse.TakeProfit).ToList();
            var spredlist = _robotItem.ScanerItem.ScanerAddedInstruments.Select(sourse => sourse.Spread.ToString()).ToList();
            var inputVollist = _robotItem.ScanerItem.ScanerAddedInstruments.Select(sourse => sourse.InputVolume.ToString()).ToList();
            var firstTakePercentList = _robotItem.ScanerItem.ScanerAddedInstruments.Select(sourse => sourse.FirstTakePercent).ToList();
            var secondTakePercentList = _robotItem.ScanerItem.ScanerAddedInstruments.Select(sourse => sourse.SecondTakePercent).ToList();
            var priceStepGlobalList = tmpList1.Select(sourse => sourse?.PriceStep).ToList();
            // The count equals the number of saved instruments, because tmpList1 holds one entry
            // for each of them, matched or not.
            var count = defSpred.Count();

            // The table grid loses its earlier rows and row definitions, and the selected
            // instruments and both default lists are reset, before the rows are drawn.
            UcRobotView.GridMainTables.Children.Clear();
            UcRobotView.GridMainTables.RowDefinitions.Clear();
            UcRobotView.SelectedInstruments = new ObservableCollection<AllInstrForTrwModel>();
            UcRobotView.SpreadDefaultList = new ObservableCollection<string>(defSpred);
            UcRobotView.InputVolList = new ObservableCollection<string>(inputList);
            for (var i = 0; i < count; i++) {
                // Null entries draw their row from the saved instrument, since the fill loop below
                // counts them, so for every index a row named with that number has to exist.
                if (tmpList1[i] != null)
                    UcRobotView.AddNewInstrumentsDraw(tmpList1[i].ClassInstr, tmpList1[i].BaseActiv, tmpList1[i].TimeFrame);
                else
                    UcRobotView.AddNewInstrumentsDraw(allInstr[i].ClassInstr, allInstr[i].BaseActiv, allInstr[i].TimeFrame);
            }
            // Text box names are 1-based, so index 0 fills TxbxPriceStep1, TxbxLose1 and the rest;
            // a name that is not registered makes FindName return null, and setting Text on it
            // then throws.
            for (var i = 0; i < count; i++) {
                var textBox =
                    (TextBox)
                        UcRobotView.UcShemaScanerView.GridMainLeftTable.FindName(
                            "TxbxPriceStep" + (i + 1).ToString());
                // A null price step, from an instrument with no trader match, becomes an empty
                // text because null + "" gives "".
                textBox.Text = priceStepGlobalList[i] + "";
                textBox = (TextBox)UcRobotView.UcShemaScanerView.GridMainLeftTable.FindName(
                                "TxbxLose" + (i + 1).ToString());
                textBox.Text = loselist[i] + "";

                textBox = (TextBox)UcRobotView.UcShemaScanerView.GridMainLeftTable.FindName("TxbxTake" + (i + 1));
                textBox.Text = takelist[i] + "";

                textBox = (TextBox)UcRobotView.UcShemaScanerView.GridMainLeftTable.FindName("TxbxSpread" + (i + 1));
                // The spread and input volume boxes get the scanner's own saved values, already
                // converted to text.
                textBox.Text = spredlist[i];

                textBox = (TextBox)UcRobotView.UcShemaScanerView.GridMainLeftTable.FindName("TxbxInput" + (i + 1));
                textBox.Text = inputVollist[i];

                // The take-percentage boxes are looked up in the right-hand grid, while the other
                // boxes come from the left-hand grid.
                textBox = (TextBox)UcRobotView.UcShemaScanerView.GridMainRightTable.FindName(
                        "TxbxFirstTake" + (i + 1).ToString());
                textBox.Text = firstTakePercentList[i] + "";

                textBox = (TextBox)UcRobotView.UcShemaScanerView.GridMainRightTable.FindName(
                        "TxbxSecondTake" + (i + 1).ToString());
                textBox.Text = secondTakePercentList[i] + "";
            }
        }
    }
}
