/*
 * Manages named order-settings templates for one strategy item, shown in a grid bound to the
 * shared SolutionPath.TemplatelList. Export and save both take a copy of the current
 * OrderOpenCloseTypeModel, empty its rule lists and arrays, and reset its service and timeframe
 * values. Export then writes the result to a .trt file under a new TemplateModel, while save
 * overwrites the selected list entry. Import and apply go the other way: they copy the selected
 * template's model and keep this robot's Id, suffix and robot name. They then clear an indicator
 * array when any of its entries does not match the robot's terminal, script or settings, and pass
 * the model to the strategy item's ResetOrderUc. The field _orderOpenCloseTypeModel is the state
 * every handler shares, and it is replaced on each import or apply.
 */
using System.Windows;
using System.Windows.Controls;
using Adapter;
using ModulSolution.Model;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Service;
using StyleAndControls.Controls;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using MessageBox = System.Windows.MessageBox;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    /// Interaction logic for UcOrderOpenCloseType.xaml
    /// </summary>
    public partial class UcTemplate : UserControl
    {
        /// <summary>
        /// Strategy item whose RobotTabItem supplies the terminal, script and settings names used
        /// to filter imported indicators. The adjusted model is also handed to it through
        /// ResetOrderUc.
        /// </summary>
        private StratetgyItem _stratetgyItem;
        /// <summary>
        /// The robot's current settings model. Export and save read from it, while import and apply
        /// replace it with the adjusted template copy.
        /// </summary>
        private OrderOpenCloseTypeModel _orderOpenCloseTypeModel;

        public UcTemplate(AllTerminals allTerminals, StratetgyItem stratetgyItem, TemplateModel templateModel, OrderOpenCloseTypeModel orderOpenCloseTypeModel)
        {
            InitializeComponent();

            _stratetgyItem = stratetgyItem;
            _orderOpenCloseTypeModel = orderOpenCloseTypeModel;

            // The grid is bound to the shared list itself, so additions and deletions made through
            // SolutionPath change the same collection the grid reads.
            DtgdTemplate.ItemsSource = SolutionPath.TemplatelList;
            DtgdTemplate.SelectedItem = templateModel;

            TxbxNameTemplate.Text = templateModel.Name;

            TxbxImportPath.Text = SolutionPath.DirImport_Template;

            ChbxAutoImport.ToolTip = "Check it if you want to import all parameters automatically from Template";

            // SetTemplate reads the name from the grid's selected item, so templateModel must be
            // an item of the list for the selection above, and this call, to work.
            SetTemplate();
            QuanelinHelperService.Localization(this);
        }

        /// <summary>
        /// Hidden keeps the control's layout space, unlike Collapsed.
        /// </summary>
        public void SetVisible()
        {
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Writes a stripped copy of the current settings to a user-chosen .trt file under the
        /// selected template's name. The template list itself is not changed.
        /// </summary>
        private void BtnExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var tempModel = (TemplateModel)DtgdTemplate.SelectedItem;

            var saveModel = new OrderOpenCloseTypeModel();
            // The copy is what gets stripped below; the _orderOpenCloseTypeModel field is not
            // reassigned.
            saveModel = _orderOpenCloseTypeModel.Model_Copy();
            // The collections are emptied and each rule array is replaced with a zero-length one,
            // so the file holds none of these rules.
            saveModel._ProtectiveOrders.Clear();
            saveModel.CloseOpenPositionInTime.Clear();
            saveModel._OnTimer.Clear();
            saveModel.UsedRobots.Clear();
            saveModel.ProtectivItems.Clear();
            saveModel.Indicators = new IndicatorItem[0];
            saveModel.IndicatorsForStopOrders = new IndicatorItem[0];

            saveModel.OpenVariants = new EnumOpenVariant[0];
            saveModel.CloseVariants = new EnumCloseVariant[0];

            saveModel.StopActivatorVariants = new StopActivators[0];
            saveModel.TrailingStopActivationVariants = new TrailingStopActivation[0];
            saveModel.CalculationSL_TPVariants = new CalculationSL_TP[0];

            saveModel.StopLossOrders = new StopLossTypes[0];
            saveModel.TakeProfitOrders = new TakeProfitTypes[0];

            saveModel.Add_1BuyOrders = new OrderTypes[0];
            saveModel.Add_1SellOrders = new OrderTypes[0];
            saveModel.Add_2BuyOrders = new OrderTypes[0];
            saveModel.Add_2SellOrders = new OrderTypes[0];
            saveModel.Add_3BuyOrders = new OrderTypes[0];
            saveModel.Add_3SellOrders = new OrderTypes[0];

            saveModel.CloseShortOrderTypes = new OrderTypes[0];
            saveModel.CloseLongOrderTypes = new OrderTypes[0];

            // Service parameters go back to fixed values: both switches and the three cancel and
            // close flags are off, the hours are 1 and 23, and the minutes are 59 and 59.
            saveModel.OrderServiceParams.IsStart = false;
            saveModel.OrderServiceParams.IsEnd = false;
            saveModel.OrderServiceParams.ServiceHour_0 = 1;
            saveModel.OrderServiceParams.ServiceHour_1 = 23;
            saveModel.OrderServiceParams.ServiceMin_0 = 59;
            saveModel.OrderServiceParams.ServiceMin_1 = 59;
            saveModel.OrderServiceParams.CancelOrder = false;
            saveModel.OrderServiceParams.CloseBuyPos = false;
            saveModel.OrderServiceParams.CloseSellPos = false;

            // All six timeframe slots are reset to BarTimeFrame(0, 0). The loop below zeroes the
            // six bar amounts of each OtrcValues entry, matching the six slots.
            saveModel.Otrc_TF_0 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_1 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_2 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_3 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_4 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_5 = new BarTimeFrame(0, 0);

            foreach (var valueIndicator in saveModel.OtrcValues)
            {
                valueIndicator.BarsAmount_0 = 0;
                valueIndicator.BarsAmount_1 = 0;
                valueIndicator.BarsAmount_2 = 0;
                valueIndicator.BarsAmount_3 = 0;
                valueIndicator.BarsAmount_4 = 0;
                valueIndicator.BarsAmount_5 = 0;
            }

            // The file gets a new template under the selected one's name, so the selected template
            // in the list (the default one too) keeps its settings, whether or not the dialog is
            // cancelled.
            tempModel = new TemplateModel { Name = tempModel.Name, OrderOpenCloseTypeModel = saveModel };

            // An empty path ends the export with nothing written.
            string pathTemplate = MyPathService.SelectPathWrite("Template", ".trt");

            if (pathTemplate == "")
            {
                return;
            }

            // Serializes the new TemplateModel, which holds the name and the stripped copy, to the
            // chosen path.
            MySerialization.Preservation(tempModel, pathTemplate);
        }

        /// <summary>
        /// Stores the chosen folder as the template export directory. The dialog's result is not
        /// checked, only whether SelectedPath is empty, so closing without a choice leaves the
        /// setting unchanged.
        /// </summary>
        private void BtnPathExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var folderDialog = new FolderBrowserDialog();

            folderDialog.ShowDialog();

            var pach = folderDialog.SelectedPath;

            if (pach == "")
            {
                return;
            }

            SolutionPath.DirExport_Template = pach;
        }

        /// <summary>
        /// Replaces this robot's settings with a copy of the selected template and hands the model
        /// to the strategy item. Unlike BtnApplay_Click, it asks no confirmation and does not check
        /// that the grid has items.
        /// </summary>
        private void BtnImport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var freshTemplateModel = (TemplateModel)DtgdTemplate.SelectedItem;
            // The robot takes a copy of the template's model, so the stored template and the other
            // robots that import it are not changed by this robot.
            var freshTemplate = ((OrderOpenCloseTypeModel)freshTemplateModel.OrderOpenCloseTypeModel).Model_Copy();
            // These three identity fields are written into the copy before it becomes the current
            // model.
            freshTemplate.Id = _orderOpenCloseTypeModel.Id;
            freshTemplate._SuffixForSettings = _orderOpenCloseTypeModel._SuffixForSettings;
            freshTemplate._RobotName = _orderOpenCloseTypeModel._RobotName;

            // The collections are copied before SetProtectiveOrders runs and are assigned back
            // after it. This way the template's own lists survive whatever SetProtectiveOrders
            // rebuilds.
            var newIndicators = freshTemplate.Indicators.Model_Copy();
            var newProtectiveOrders = freshTemplate._ProtectiveOrders.Model_Copy();
            var newCloseOpenPositionInTime = freshTemplate.CloseOpenPositionInTime.Model_Copy();
            var newOnTimer = freshTemplate._OnTimer.Model_Copy();
            var newMarketPrice = freshTemplate._SaveMarketPrice.Model_Copy();
            var newUsedRobots = freshTemplate.UsedRobots.Model_Copy();
            var newProtectivItems = freshTemplate._ProtectivItems.Model_Copy();
            var newIndicatorsProtectiveOrders = freshTemplate.IndicatorsForStopOrders.Model_Copy();

            // From here the current model is the copy, so later edits on this robot leave the
            // template in the list as it is.
            _orderOpenCloseTypeModel = freshTemplate;
            _orderOpenCloseTypeModel.SetProtectiveOrders();

            // Each of the eight members restored here was copied above. A member added to one of
            // these two groups must also be added to the other, or SetProtectiveOrders' value for
            // it will stand.
            _orderOpenCloseTypeModel.Indicators = newIndicators;
            _orderOpenCloseTypeModel._ProtectiveOrders = newProtectiveOrders;
            _orderOpenCloseTypeModel.CloseOpenPositionInTime = newCloseOpenPositionInTime;
            _orderOpenCloseTypeModel._OnTimer = newOnTimer;
            _orderOpenCloseTypeModel._SaveMarketPrice = newMarketPrice;
            _orderOpenCloseTypeModel.UsedRobots = newUsedRobots;
            _orderOpenCloseTypeModel._ProtectivItems = newProtectivItems;
            _orderOpenCloseTypeModel.IndicatorsForStopOrders = newIndicatorsProtectiveOrders;

            // Each indicator must resolve to the same terminal as the robot and share its script
            // and settings names, and one failure empties the whole Indicators array. The foreach
            // keeps walking the array it started with, because its collection expression is
            // evaluated once. Later items are still checked, but they cannot bring the array back.
            // Example: two indicators, the second with another ScriptName, end as an empty array.
            foreach (var ind in _orderOpenCloseTypeModel.Indicators)
            {
                var currentTerminal = _stratetgyItem.RobotTabItem.TerminalName;

                var findRight = StaticParamPanel.FindTerminal(currentTerminal, _stratetgyItem.RobotTabItem.AllTerminals);
                var find = StaticParamPanel.FindTerminal(ind.TerminalName, _stratetgyItem.RobotTabItem.AllTerminals);

                // An empty result from FindTerminal for either name counts as a mismatch.
                if (findRight == "" || find == "")
                {
                    _orderOpenCloseTypeModel.Indicators = new IndicatorItem[] { };
                    // continue skips only the remaining checks for this indicator; the array has
                    // already been emptied.
                    continue;
                }

                if (find != findRight)
                {
                    _orderOpenCloseTypeModel.Indicators = new IndicatorItem[] { };
                    continue;
                }

                if (_stratetgyItem.RobotTabItem.ScriptName != ind.ScriptName)
                {
                    _orderOpenCloseTypeModel.Indicators = new IndicatorItem[] { };
                    continue;
                }

                if (_stratetgyItem.RobotTabItem.SettingsName != ind.SettingsName)
                {
                    _orderOpenCloseTypeModel.Indicators = new IndicatorItem[] { };
                    continue;
                }

            }

            // The same four checks run for IndicatorsForStopOrders, independent of the result
            // above, so the main indicators may be cleared while these stay.
            foreach (var ind in _orderOpenCloseTypeModel.IndicatorsForStopOrders)
            {
                var currentTerminal = _stratetgyItem.RobotTabItem.TerminalName;

                var findRight = StaticParamPanel.FindTerminal(currentTerminal, _stratetgyItem.RobotTabItem.AllTerminals);
                var find = StaticParamPanel.FindTerminal(ind.TerminalName, _stratetgyItem.RobotTabItem.AllTerminals);

                if (findRight == "" || find == "")
                {
                    _orderOpenCloseTypeModel.IndicatorsForStopOrders = new IndicatorItem[] { };

                    continue;
                }

                if (find != findRight)
                {
                    _orderOpenCloseTypeModel.IndicatorsForStopOrders = new IndicatorItem[] { };
                    continue;
                }

                if (_stratetgyItem.RobotTabItem.ScriptName != ind.ScriptName)
                {
                    _orderOpenCloseTypeModel.IndicatorsForStopOrders = new IndicatorItem[] { };
                    continue;
                }

                if (_stratetgyItem.RobotTabItem.SettingsName != ind.SettingsName)
                {
                    _orderOpenCloseTypeModel.IndicatorsForStopOrders = new IndicatorItem[] { };
                    continue;
                }

            }

            // The filtered model, wrapped in UcOrLModel, is passed to the strategy item's
            // ResetOrderUc.
            _stratetgyItem.ResetOrderUc(new UcOrLModel(_orderOpenCloseTypeModel));
        }

        /// <summary>
        /// Loads a TemplateModel from a .trt file and appends an entry with its name and model to
        /// the shared list. An empty path loads nothing.
        /// </summary>
        private void BtnPathImport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pathTemplate = MyPathService.SelectPathRead("Template", ".trt");

            if (pathTemplate == "")
            {
                return;
            }

            var temp = MySerialization.Deserialize<TemplateModel>(pathTemplate);

            // A new TemplateModel is added rather than the deserialized object, carrying over only
            // Name and OrderOpenCloseTypeModel.
            SolutionPath.AddToTemplateList(new TemplateModel { Name = temp.Name, OrderOpenCloseTypeModel = temp.OrderOpenCloseTypeModel });

            // The grid's source is assigned again after the add.
            DtgdTemplate.ItemsSource = SolutionPath.TemplatelList;
        }

        /// <summary>
        /// Removes the selected template from the shared list, clears the name box and disables the
        /// save button.
        /// </summary>
        private void MnitDel_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            SolutionPath.DeleteFromTemplatelList((TemplateModel)DtgdTemplate.SelectedItem);
            TxbxNameTemplate.Text = "";
            BtnSaveTemplate.IsEnabled = false;
        }

        private void BtnDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the name box from the new selection; the count check skips this while the grid
        /// is empty.
        /// </summary>
        private void DtgdTemplate_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DtgdTemplate.Items.Count > 0)
            {
                SetTemplate();
            }
        }

        /// <summary>
        /// Does the same as MnitDel_OnClick, for the button instead of the menu item.
        /// </summary>
        private void BtnDel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SolutionPath.DeleteFromTemplatelList((TemplateModel)DtgdTemplate.SelectedItem);
            TxbxNameTemplate.Text = "";
            BtnSaveTemplate.IsEnabled = false;
        }

        /// <summary>
        /// Copies the selected template's name into the name box, so a selected item is required.
        /// </summary>
        private void SetTemplate()
        {
            var temp = (TemplateModel)DtgdTemplate.SelectedItem;
            TxbxNameTemplate.Text = temp.Name;
        }

        /// <summary>
        /// Overwrites the selected template in place with a stripped copy of the current settings
        /// and the name from the box. Unlike export, the list entry itself changes and nothing is
        /// written to disk. The default template, compared with ==, is refused with a warning, and
        /// an empty name returns silently.
        /// </summary>
        private void BtnSaveTemplate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var temp = (TemplateModel)DtgdTemplate.SelectedItem;

            if (temp == StaticData.defaultTemplate)
            {
                var mBox = new MyMessageBox("This template cannot be changed!", "Warning", TypeMessage.Warning);
                mBox.ShowDialog();
                return;
            }

            if (TxbxNameTemplate.Text == "")
            {
                return;
            }

            // The stripping below matches BtnExport_Click step for step, so a template saved here
            // and one exported to a file hold the same reduced settings.
            var saveModel = new OrderOpenCloseTypeModel();
            saveModel = _orderOpenCloseTypeModel.Model_Copy();
            saveModel._ProtectiveOrders.Clear();
            saveModel.CloseOpenPositionInTime.Clear();
            saveModel._OnTimer.Clear();
            saveModel.UsedRobots.Clear();
            saveModel.ProtectivItems.Clear();
            saveModel.Indicators = new IndicatorItem[0];
            saveModel.IndicatorsForStopOrders = new IndicatorItem[0];

            saveModel.OpenVariants = new EnumOpenVariant[0];
            saveModel.CloseVariants = new EnumCloseVariant[0];

            saveModel.StopActivatorVariants = new StopActivators[0];
            saveModel.TrailingStopActivationVariants = new TrailingStopActivation[0];
            saveModel.CalculationSL_TPVariants = new CalculationSL_TP[0];

            saveModel.StopLossOrders = new StopLossTypes[0];
            saveModel.TakeProfitOrders = new TakeProfitTypes[0];

            saveModel.Add_1BuyOrders = new OrderTypes[0];
            saveModel.Add_1SellOrders = new OrderTypes[0];
            saveModel.Add_2BuyOrders = new OrderTypes[0];
            saveModel.Add_2SellOrders = new OrderTypes[0];
            saveModel.Add_3BuyOrders = new OrderTypes[0];
            saveModel.Add_3SellOrders = new OrderTypes[0];

            saveModel.CloseShortOrderTypes = new OrderTypes[0];
            saveModel.CloseLongOrderTypes = new OrderTypes[0];

            saveModel.OrderServiceParams.IsStart = false;
            saveModel.OrderServiceParams.IsEnd = false;
            saveModel.OrderServiceParams.ServiceHour_0 = 1;
            saveModel.OrderServiceParams.ServiceHour_1 = 23;
            saveModel.OrderServiceParams.ServiceMin_0 = 59;
            saveModel.OrderServiceParams.ServiceMin_1 = 59;
            saveModel.OrderServiceParams.CancelOrder = false;
            saveModel.OrderServiceParams.CloseBuyPos = false;
            saveModel.OrderServiceParams.CloseSellPos = false;

            saveModel.Otrc_TF_0 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_1 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_2 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_3 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_4 = new BarTimeFrame(0, 0);
            saveModel.Otrc_TF_5 = new BarTimeFrame(0, 0);

            foreach (var valueIndicator in saveModel.OtrcValues)
            {
                valueIndicator.BarsAmount_0 = 0;
                valueIndicator.BarsAmount_1 = 0;
                valueIndicator.BarsAmount_2 = 0;
                valueIndicator.BarsAmount_3 = 0;
                valueIndicator.BarsAmount_4 = 0;
                valueIndicator.BarsAmount_5 = 0;
            }

            // The list item is assigned directly, so the grid entry and any other holder of this
            // TemplateModel see the new model and name.
            temp.OrderOpenCloseTypeModel = saveModel;
            temp.Name = TxbxNameTemplate.Text;

            BtnSaveTemplate.IsEnabled = false;
        }

        /// <summary>
        /// Works like BtnImport_Click, but first asks before dropping rules the current model has
        /// and the template lacks. It does nothing while the grid is empty.
        /// </summary>
        private void BtnApplay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DtgdTemplate.Items.Count > 0)
            {
                var temp = (TemplateModel)DtgdTemplate.SelectedItem;
                var freshTemplate = ((OrderOpenCloseTypeModel)temp.OrderOpenCloseTypeModel).Model_Copy();

                // Each flag records whether one side has any stop-order indicators, indicators or
                // timer entries; only these three kinds get a prompt.
                bool currentHasStopOrderIndicators = false;
                bool templateHasStopOrderIndicators = false;
                bool currentHasIndicators = false;
                bool templateHasIndicators = false;
                bool templateHasTimer = false;
                bool currentHasTimer = false;

                if (_orderOpenCloseTypeModel.IndicatorsForStopOrders.Length > 0)
                {
                    currentHasStopOrderIndicators = true;
                }

                if (freshTemplate.IndicatorsForStopOrders.Length > 0)
                {
                    templateHasStopOrderIndicators = true;
                }

                if (_orderOpenCloseTypeModel.Indicators.Length > 0)
                {
                    currentHasIndicators = true;
                }

                if (freshTemplate.Indicators.Length > 0)
                {
                    templateHasIndicators = true;
                }

                if (freshTemplate._OnTimer.Count > 0)
                {
                    templateHasTimer = true;
                }

                if (_orderOpenCloseTypeModel._OnTimer.Count > 0)
                {
                    currentHasTimer = true;
                }

                // A prompt appears only when the current model has entries of a kind and the
                // template has none. Example: the current model has 2 timer entries and the
                // template 0, so the timer question is asked, and No returns before anything
                // changes. When the template has its own entries, the current ones are replaced
                // without a question.
                if (currentHasStopOrderIndicators && templateHasStopOrderIndicators == false)
                {
                    var res = MessageBox.Show("Rule on other candle scripts will be deleted! Continue?", "Hint",
                        MessageBoxButton.YesNo);

                    if (res == MessageBoxResult.No)
                    {
                        return;
                    }
                }

                if (currentHasIndicators && templateHasIndicators == false)
                {
                    var res = MessageBox.Show("Rule on candle scripts will be deleted! Continue?", "Hint",
                        MessageBoxButton.YesNo);

                    if (res == MessageBoxResult.No)
                    {
                        return;
                    }
                }

                if (currentHasTimer && templateHasTimer == false)
                {
                    var res = MessageBox.Show("Rule on timer will be deleted! Continue?", "Hint",
                        MessageBoxButton.YesNo);

                    if (res == MessageBoxResult.No)
                    {
                        return;
                    }
                }

                // As in Import, the robot keeps its own Id, suffix and robot name, and the copy,
                // then SetProtectiveOrders, then restore order is the same.
                freshTemplate.Id = _orderOpenCloseTypeModel.Id;
                freshTemplate._SuffixForSettings = _orderOpenCloseTypeModel._SuffixForSettings;
                freshTemplate._RobotName = _orderOpenCloseTypeModel._RobotName;

                var newIndicators = freshTemplate.Indicators.Model_Copy();
                var newProtectiveOrders = freshTemplate._ProtectiveOrders.Model_Copy();
                var newCloseOpenPositionInTime = freshTemplate.CloseOpenPositionInTime.Model_Copy();
                var newOnTimer = freshTemplate._OnTimer.Model_Copy();
                var newMarketPrice = freshTemplate._SaveMarketPrice.Model_Copy();
                var newUsedRobots = freshTemplate.UsedRobots.Model_Copy();
                var newProtectivItems = freshTemplate._ProtectivItems.Model_Copy();
                var newIndicatorsProtectiveOrders = freshTemplate.IndicatorsForStopOrders.Model_Copy();

                // From here the template copy is the current model.
                _orderOpenCloseTypeModel = freshTemplate;
                _orderOpenCloseTypeModel.SetProtectiveOrders();

                _orderOpenCloseTypeModel.Indicators = newIndicators;
                _orderOpenCloseTypeModel._ProtectiveOrders = newProtectiveOrders;
                _orderOpenCloseTypeModel.CloseOpenPositionInTime = newCloseOpenPositionInTime;
                _orderOpenCloseTypeModel._OnTimer = newOnTimer;
                _orderOpenCloseTypeModel._SaveMarketPrice = newMarketPrice;
                _orderOpenCloseTypeModel.UsedRobots = newUsedRobots;
                _orderOpenCloseTypeModel._ProtectivItems = newProtectivItems;
                _orderOpenCloseTypeModel.IndicatorsForStopOrders = newIndicatorsProtectiveOrders;

                // Same filtering as in BtnImport_Click: any indicator whose terminal, script or
                // settings name does not match the robot's empties the whole array.
                foreach (var ind in _orderOpenCloseTypeModel.Indicators)
                {
                    var currentTerminal = _stratetgyItem.RobotTabItem.TerminalName;

                    var findRight = StaticParamPanel.FindTerminal(currentTerminal, _stratetgyItem.RobotTabItem.AllTerminals);
                    var find = StaticParamPanel.FindTerminal(ind.TerminalName, _stratetgyItem.RobotTabItem.AllTerminals);

                    if (findRight == "" || find == "")
                    {
                        _orderOpenCloseTypeModel.Indicators = new IndicatorItem[] { };
                        continue;
                    }

                    if (find != findRight)
                    {
                        _orderOpenCloseTypeModel.Indicators = new IndicatorItem[] { };
                        continue;
                    }

                    if (_stratetgyItem.RobotTabItem.ScriptName != ind.ScriptName)
                    {
                        _orderOpenCloseTypeModel.Indicators = new IndicatorItem[] { };
                        continue;
                    }

                    if (_stratetgyItem.RobotTabItem.SettingsName != ind.SettingsName)
                    {
                        _orderOpenCloseTypeModel.Indicators = new IndicatorItem[] { };
                        continue;
                    }

                }

                // Stop-order indicators are filtered separately, with the same checks.
                foreach (var ind in _orderOpenCloseTypeModel.IndicatorsForStopOrders)
                {
                    var currentTerminal = _stratetgyItem.RobotTabItem.TerminalName;

                    var findRight = StaticParamPanel.FindTerminal(currentTerminal, _stratetgyItem.RobotTabItem.AllTerminals);
                    var find = StaticParamPanel.FindTerminal(ind.TerminalName, _stratetgyItem.RobotTabItem.AllTerminals);

                    if (findRight == "" || find == "")
                    {
                        _orderOpenCloseTypeModel.IndicatorsForStopOrders = new IndicatorItem[] { };

                        continue;
                    }

                    if (find != findRight)
                    {
                        _orderOpenCloseTypeModel.IndicatorsForStopOrders = new IndicatorItem[] { };
                        continue;
                    }

                    if (_stratetgyItem.RobotTabItem.ScriptName != ind.ScriptName)
                    {
                        _orderOpenCloseTypeModel.IndicatorsForStopOrders = new IndicatorItem[] { };
                        continue;
                    }

                    if (_stratetgyItem.RobotTabItem.SettingsName != ind.SettingsName)
                    {
                        _orderOpenCloseTypeModel.IndicatorsForStopOrders = new IndicatorItem[] { };
                        continue;
                    }

                }

                // The model reaches the strategy item only if every prompt shown above was
                // answered Yes.
                _stratetgyItem.ResetOrderUc(new UcOrLModel(_orderOpenCloseTypeModel));
            }
        }
    }
}
