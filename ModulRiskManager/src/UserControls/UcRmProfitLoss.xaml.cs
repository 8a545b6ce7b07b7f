/*
 * A WPF user control that edits a robot's risk-module settings for drawdown limits and for
 * trailing and defended profit. The constructor fills the combo boxes from shared config lists and
 * selects their first entries. The two action combos' selection handlers switch the matching pause
 * box on or off. LoadParam copies values from the robot's ParamOptimizationsRobot list into the
 * controls, matching each entry by NameParam; SaveParam walks the same list and writes the
 * controls back into the entries. Only entries already in that list are read or written: neither
 * method adds a missing one.
 */
using System.Windows.Controls;
using ModulRiskManager.Config;
using DralaTec.Model;
using StyleAndControls.Controls;

namespace ModulRiskManager.UserControls
{
    /// <summary>
    /// The NoLos and NoProfit user control.
    /// </summary>
    public partial class UcRmProfitLoss
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UcRmProfitLoss" /> class.
        /// </summary>
        public UcRmProfitLoss()
        {
            InitializeComponent();

            // The notice and alert action combos share one list object, so both offer the same
            // actions. ItemsSource is assigned before any SelectedIndex below, because an index
            // can only pick an item once the items are there.
            CmbxTypeActionDdNotice.ItemsSource = CfgModulRm.ListTypeActionForLimit;
            CmbxTypeCalcDd.ItemsSource = CfgModulRm.ListTypeCalc;
            CmbxTypeActionDdAlert.ItemsSource = CfgModulRm.ListTypeActionForLimit;

            // Each combo starts on the first entry of its list. LoadParam may replace this with a
            // stored value. SaveParam calls SelectedItem.ToString() with no null check, so some
            // selection must exist before it runs.
            CmbxTypeCalcDd.SelectedIndex = 0;
            CmbxTypeCalcProfit.ItemsSource = CfgModulRm.ListTypeCalc;
            CmbxTypeCalcProfit.SelectedIndex = 0;
            CmbxTypeActionDdNotice.SelectedIndex = 0;
            CmbxTypeActionDdAlert.SelectedIndex = 0;
        }

        /// <summary>
        /// The `as` cast gives null if the sender is not a ComboBox, and SetEnablePause then leaves
        /// the pause box unchanged.
        /// </summary>
        private void CmbxTypeActionDdNotice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            SetEnablePause(combo, TxbxDdNoticePausa);
        }

        private void CmbxTypeActionDdAlert_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            SetEnablePause(combo,TxbxDdAlertPausa);
        }

        /// <summary>
        /// The text box is enabled only when the selected item's text equals one of the two pause
        /// action names: TypeActionForLimitPausa or TypeActionForLimitPausaAndReduceOnPercent. Any
        /// other action disables it. With a null combo or no selection, the box keeps its current
        /// state.
        /// </summary>
        private void SetEnablePause(ComboBox combo,TextBox textBox)
        {
            if (combo != null && combo.SelectedItem != null)
            {
                textBox.IsEnabled = (combo.SelectedItem.ToString() == CfgModulRm.TypeActionForLimitPausa) ||
                                    (combo.SelectedItem.ToString() == CfgModulRm.TypeActionForLimitPausaAndReduceOnPercent);
            }
        }

        /// <summary>
        /// Загрузка в пользовательский интерфейс общих настроек модуля рисками 
        /// </summary>
        /// <param name="robot">Указатель на класс реализующий интерфейс IRobot</param>
        public void LoadParam(BaseRobotModel robot)
        {
            // Each entry is compared against the known names in turn, and the first match fills
            // one control. `continue` then skips the remaining checks. Entries whose name matches
            // nothing are ignored. If two entries share a name, the later one overwrites the
            // control.
            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == CfgModulRm.MinLevelMoneyOnAccount)
                {
                    // Numbers are shown with double.ToString, which uses the current culture.
                    // SaveParam parses them back with double.TryParse in that same culture, so the
                    // text round-trips. For example, 2.5 shows as "2,5" under a comma-decimal
                    // culture.
                    TxbxMinLevelMoneyOnAccount.Text = param.Value.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.TypeCalcDd)
                {
                    // An empty or null ValueString leaves the constructor's default selection in
                    // place, rather than clearing the combo.
                    if (!string.IsNullOrEmpty(param.ValueString))
                        CmbxTypeCalcDd.SelectedItem = param.ValueString;
                    continue;
                }
                if (param.NameParam == CfgModulRm.ActivateTrallProfit)
                {
                    // ValueBool is written into the nullable IsChecked, so a loaded setting is
                    // always either checked or unchecked, never indeterminate.
                    ChbxActiveTrallingProfit.IsChecked = param.ValueBool;
                    continue;
                }
                if (param.NameParam == CfgModulRm.DefenseProfit)
                {
                    ChbxActiveDefenseProfit.IsChecked = param.ValueBool;
                    continue;
                }
                if (param.NameParam == CfgModulRm.TypeActionDdNotice)
                {
                    if (!string.IsNullOrEmpty(param.ValueString))
                        CmbxTypeActionDdNotice.SelectedItem = param.ValueString;
                    continue;
                }
                if (param.NameParam == CfgModulRm.TypeCalcProfit)
                {
                    if (!string.IsNullOrEmpty(param.ValueString))
                        CmbxTypeCalcProfit.SelectedItem = param.ValueString;
                    continue;
                }
                if (param.NameParam == CfgModulRm.LimitDdAlert)
                {
                    TxbxDdAlert.Text = param.Value.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.TypeActionDdAlert)
                {
                    if (!string.IsNullOrEmpty(param.ValueString))
                        CmbxTypeActionDdAlert.SelectedItem = param.ValueString;
                    continue;
                }
                if (param.NameParam == CfgModulRm.AlertPausa)
                {
                    // Both pause settings are read from ValueInt, while every limit and threshold
                    // is read from the double Value.
                    TxbxDdAlertPausa.Text = param.ValueInt.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.LimitDdNotice)
                {
                    TxbxDdNotice.Text = param.Value.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.NoticePausa)
                {
                    TxbxDdNoticePausa.Text = param.ValueInt.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.LimitDdBlock)
                {
                    TxbxDdBlock.Text = param.Value.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.LimitTrallingProfit)
                {
                    TxbxProfit.Text = param.Value.ToString();
                    continue;
                }
                // Trailing profit and defended profit each have an activation level and an offset,
                // held in separate text boxes. Whether they apply is set by the two check boxes.
                if (param.NameParam == CfgModulRm.ActivationTrallProfit)
                {
                    TxbxTrallingProfitTypeCalcActivation.Text = param.Value.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.OtstupTrallProfit)
                {
                    TxbxTrallingProfitTypeCalcOtstup.Text = param.Value.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.ActivationDefendProfit)
                {
                    TxbxDefendProfitActivation.Text = param.Value.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.OtstupDefendProfit)
                {
                    TxbxDefendProfitOtstup.Text = param.Value.ToString();
                    continue;
                }
            }
        }

        /// <summary>
        /// Сохранение настроек по автооптимизации модуля рисками
        /// </summary>
        /// <param name="robot">Указатель на классреализующий интерфейс IRobot</param>
        public void SaveParam(BaseRobotModel robot)
        {
            // Mirrors LoadParam field for field. Text that fails to parse leaves the entry's
            // previous value untouched, so invalid input silently keeps the old setting. For
            // example, "abc" typed in TxbxMinLevelMoneyOnAccount keeps the earlier Value, while
            // "1500" replaces it with 1500.
            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == CfgModulRm.MinLevelMoneyOnAccount)
                {
                    if (double.TryParse(TxbxMinLevelMoneyOnAccount.Text, out double value))
                        param.Value = value;
                    continue;
                }
                if (param.NameParam == CfgModulRm.TypeCalcDd)
                {
                    // Combo settings are stored as the selected item's string form. That is the
                    // same text LoadParam later assigns back as SelectedItem.
                    param.ValueString = CmbxTypeCalcDd.SelectedItem.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.ActivateTrallProfit)
                {
                    // Convert.ToBoolean on a null IsChecked returns false, so an indeterminate
                    // check box is saved as off.
                    param.ValueBool = System.Convert.ToBoolean(ChbxActiveTrallingProfit.IsChecked);
                    continue;
                }
                if (param.NameParam == CfgModulRm.DefenseProfit)
                {
                    param.ValueBool = System.Convert.ToBoolean(ChbxActiveDefenseProfit.IsChecked);
                    continue;
                }
                if (param.NameParam == CfgModulRm.TypeActionDdNotice)
                {
                    param.ValueString = CmbxTypeActionDdNotice.SelectedItem.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.TypeCalcProfit)
                {
                    param.ValueString = CmbxTypeCalcProfit.SelectedItem.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.LimitDdAlert)
                {
                    // Limits use double.TryParse, so fractional text such as "0.5" is accepted,
                    // unlike the whole-number pause boxes.
                    if (double.TryParse(TxbxDdAlert.Text, out double value))
                        param.Value = value;
                    continue;
                }
                if (param.NameParam == CfgModulRm.TypeActionDdAlert)
                {
                    param.ValueString = CmbxTypeActionDdAlert.SelectedItem.ToString();
                    continue;
                }
                if (param.NameParam == CfgModulRm.AlertPausa)
                {
                    // int.TryParse rejects fractional text such as "1.5", so the pause box must
                    // hold a whole number, or the stored pause is kept. This applies even when the
                    // box is disabled, because its text is still read.
                    if (int.TryParse(TxbxDdAlertPausa.Text, out int value))
                        param.ValueInt = value;
                    continue;
                }
                if (param.NameParam == CfgModulRm.LimitDdNotice)
                {
                    if (double.TryParse(TxbxDdNotice.Text, out double value))
                        param.Value = value;
                    continue;
                }
                if (param.NameParam == CfgModulRm.NoticePausa)
                {
                    // The notice pause follows the same whole-number rule as the alert pause
                    // above, and is also read even when its box is disabled.
                    if (int.TryParse(TxbxDdNoticePausa.Text, out int value))
                        param.ValueInt = value;
                    continue;
                }
                if (param.NameParam == CfgModulRm.LimitDdBlock)
                {
                    if (double.TryParse(TxbxDdBlock.Text, out double value))
                        param.Value = value;
                    continue;
                }
                // The trailing-profit limit is read from TxbxProfit. This is the box LoadParam
                // fills from LimitTrallingProfit, so the pairing must stay the same in both
                // methods.
                if (param.NameParam == CfgModulRm.LimitTrallingProfit)
                {
                    if (double.TryParse(TxbxProfit.Text, out double value))
                        param.Value = value;
                    continue;
                }
                if (param.NameParam == CfgModulRm.ActivationTrallProfit)
                {
                    if (double.TryParse(TxbxTrallingProfitTypeCalcActivation.Text, out double value))
                        param.Value = value;
                    continue;
                }
                if (param.NameParam == CfgModulRm.OtstupTrallProfit)
                {
                    if (double.TryParse(TxbxTrallingProfitTypeCalcOtstup.Text, out double value))
                        param.Value = value;
                    continue;
                }
                if (param.NameParam == CfgModulRm.ActivationDefendProfit)
                {
                    if (double.TryParse(TxbxDefendProfitActivation.Text, out double value))
                        param.Value = value;
                    continue;
                }
                // This is the last known name. An entry reaching the end of the loop body without
                // a match is left unchanged.
                if (param.NameParam == CfgModulRm.OtstupDefendProfit)
                {
                    if (double.TryParse(TxbxDefendProfitOtstup.Text, out double value))
                        param.Value = value;
                    continue;
                }
            }
        }
    }
}
