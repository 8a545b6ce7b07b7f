/*
 * Shows a WPF dialog that edits one RiskModel: the two-argument constructor fills the type and
 * action lists, then Load copies the model's stored values into the controls. Selection handlers
 * only adjust captions and whether the pause box is enabled. Save validates the pause and the
 * integer condition, writes every field back into the same RiskModel instance, builds its
 * ActionString and gives it a NameGuid if it has none, then reports success through DialogResult.
 * Cancel closes without touching the model.
 */
namespace ModulRiskManager.View
{
    using Adapter;

    using ClassControlsAndStyle.Dialogs;

    using DralaTec.Model.ModelsForRobots;

    using BelbeNor.Config;

    using StyleAndControls.Controls;

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Логика взаимодействия для AddNewDealRisk.xaml
    /// </summary>
    public partial class AddNewDealRisk : Window
    {
        /// <summary>
        /// Only builds the XAML controls; _risk stays null and Load is not run, so Save, which
        /// reads _risk, needs the two-argument constructor.
        /// </summary>
        public AddNewDealRisk()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The model being edited; Load reads it and BtnSave_Click writes into it, and no other
        /// method touches it.
        /// </summary>
        private DralaTec.Model.ModelsForRobots.RiskModel _risk;

        public AddNewDealRisk(RiskModel risk, AllTerminals allTerminals)
        {
            InitializeComponent();
            Owner = allTerminals.MainSettings.Owner;
            _risk = risk;
            TxblChange.Text = "Условие";
            CmbxPointChange.IsEnabled = false;
            TxblPointChange.IsEnabled = false;
            // SelectedIndex 0 below is only a default; Load replaces it when the model has a
            // stored type, so the lists must be filled before Load runs.
            CmbxTypeRisk.ItemsSource = new List<string>
                                           {
                                               CfgBelbeNor.RiskTypeCountDeals,
                                               CfgBelbeNor.RiskTypeCountLossDeals,
                                               CfgBelbeNor.RiskTypeCountLossDealsSeries,
                                               CfgBelbeNor.RiskTypeCountProfitDealSeries
                                           };
            CmbxTypeRisk.SelectedIndex = 0;
            CmbxAction.ItemsSource =
                new List<string>
                    {
                        CfgBelbeNor.RiskTypeActionPausaSeconds, CfgBelbeNor.RiskTypeActionStopEndDay,
                        CfgBelbeNor.RiskTypeActionStopEndTimeRisk
                    };
            CmbxAction.SelectedIndex = 0;
            TxbxName.Text = risk.Name;
            // Runs after both lists are filled, because Load selects items by matching the model's
            // stored strings against these lists.
            Load();
        }

        #region Event Handler

        private void Load()
        {
            // Null or empty stored values are skipped, so the defaults chosen in the constructor
            // stay selected.
            if (!string.IsNullOrEmpty(_risk.TypeRisk))
            {
                CmbxTypeRisk.SelectedItem = _risk.TypeRisk;
            }

            if (!string.IsNullOrEmpty(_risk.TypePointChange))
            {
                CmbxPointChange.SelectedItem = _risk.TypePointChange;
            }

            if (!string.IsNullOrEmpty(_risk.Action))
            {
                CmbxAction.SelectedItem = _risk.Action;
            }

            TxbxChange.Text = _risk.Change.ToString();
            TxbxChange.Text = _risk.ChangeInt.ToString();
            ChbxKillAllOrdersAndClose.IsChecked = _risk.ClosePosAndKillOrders;
            TxbxCondition.Text = _risk.ConditionActivation.ToString();
            TxbxPause.Text = _risk.Pause.ToString();
            // Only the time of day is shown; on save Convert.ToDateTime turns this time-only text
            // back into a DateTime on the current date.
            TxbxTimeEndRisk.Text = _risk.TimeEdnRisk.TimeOfDay.ToString();
            TxbxTimeStartRisk.Text = _risk.TimeStartRisk.TimeOfDay.ToString();
        }
        #endregion

        #region event

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Pause must be a positive number of seconds only when the pause action is chosen;
            // other actions skip this check. Non-numeric or empty text parses as 0 and shows the
            // same error; with another action it is saved as a pause of 0.
            int pause;
            int.TryParse(TxbxPause.Text, out pause);
            if ((CmbxAction.SelectedItem.ToString() == CfgBelbeNor.RiskTypeActionPausaSeconds) && (pause <= 0))
            {
                new DialogMessage(
                    "Время паузы не должно быть <= 0",
                    "Ошибка сохранения риска");
                return;
            }

            // Only a whole number above zero passes, e.g. "3" is accepted but "2.5" or "0" is
            // rejected, even though the same text is later also stored as the double Change.
            int change;
            if (!int.TryParse(TxbxChange.Text, out change) || change <= 0)
            {
                new DialogMessage(
                    "Минимальное значение условия больше 0, Если REJECT = 0",
                    "Ошибка сохранения риска");
                return;
            }

            // A model with no stored action gets IsUse switched on; a model that already has an
            // action keeps its IsUse flag.
            if (string.IsNullOrEmpty(_risk.Action))
            {
                _risk.IsUse = true;
            }

            _risk.Action = CmbxAction.SelectedItem.ToString();
            _risk.Change = Convert.ToDouble(TxbxChange.Text);
            _risk.ChangeInt = Convert.ToInt32(TxbxChange.Text);
            _risk.ClosePosAndKillOrders = Convert.ToBoolean(ChbxKillAllOrdersAndClose.IsChecked);
            // The condition and the two time boxes are not validated above; Convert throws
            // FormatException on text it cannot parse, and the fields assigned before that point
            // are already written to the model.
            _risk.ConditionActivation = Convert.ToDouble(TxbxCondition.Text);
            _risk.Pause = pause;
            _risk.TypeRisk = CmbxTypeRisk.SelectedItem.ToString();
            _risk.TimeEdnRisk = Convert.ToDateTime(TxbxTimeEndRisk.Text);
            _risk.TimeStartRisk = Convert.ToDateTime(TxbxTimeStartRisk.Text);
            _risk.Name = TxbxName.Text;
            // ActionString defaults to the action name and is replaced for two actions, e.g. a
            // pause of 30 gives the pause text with 30 inserted before "секунд".
            _risk.ActionString = _risk.Action;
            if (_risk.Action == CfgBelbeNor.RiskTypeActionStopEndTimeRisk)
            {
                _risk.ActionString = " во время" + _risk.TimeEdnRisk.TimeOfDay;
            }

            if (_risk.Action == CfgBelbeNor.RiskTypeActionPausaSeconds)
            {
                _risk.ActionString = "Применить условие после" + _risk.Pause + "секунд";
            }

            // A NameGuid is created only once, so later edits of the same model keep its
            // identifier.
            if (string.IsNullOrEmpty(_risk.NameGuid))
            {
                _risk.NameGuid = Guid.NewGuid().ToString();
            }

            // Tells the caller of ShowDialog that the model was saved; Cancel leaves DialogResult
            // unset, so ShowDialog returns false there.
            DialogResult = true;
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion


        /// <summary>
        /// Updates the captions to describe the newly chosen risk type.
        /// </summary>
        private void CmbxTypeRisk_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx?.SelectedItem != null)
            {
                SetTooltip(cmbx.SelectedItem.ToString());
            }
        }

        #region Text_Changed

        /// <summary>
        /// The pause box is disabled first, so it ends up enabled only when the pause action is
        /// selected, and stays off when nothing is selected.
        /// </summary>
        private void CmbxAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TxbxPause.IsEnabled = false;
            TxblPausa.IsEnabled = false;
            var cmbx = sender as ComboBox;
            if (cmbx?.SelectedItem == null)
            {
                return;
            }

            // SetTooltip changes captions only when the text equals one of the four risk-type
            // constants.
            SetTooltip(cmbx.SelectedItem.ToString());
            if (cmbx.SelectedItem.ToString() == CfgBelbeNor.RiskTypeActionPausaSeconds)
            {
                TxbxPause.IsEnabled = true;
                TxblPausa.IsEnabled = true;
            }
        }

        /// <summary>
        /// The constructor disables this combo box, so this handler resets the caption only if the
        /// box is enabled elsewhere.
        /// </summary>
        private void CmbxPointChange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx?.SelectedItem == null)
            {
                return;
            }

            TxblChange.Text = "Условие";
        }

        #endregion

        #region Set_Tooltip

        /// <summary>
        /// Each risk type sets three captions through separate if checks; an unmatched name leaves
        /// the captions as they were. Every branch sets the condition caption to a loss in points,
        /// replacing the text set in the constructor.
        /// </summary>
        private void SetTooltip(string nameRisk)
        {
            if (nameRisk == CfgBelbeNor.RiskTypeCountDeals)
            {
                TxblTypeRisk.Text = "Количество сделок";
                TxblCondition.Text = "Максимальное количество сделок(%)";
                TxblChange.Text = "Убыток(points)";
            }

            if (nameRisk == CfgBelbeNor.RiskTypeCountLossDeals)
            {
                TxblTypeRisk.Text = "Количество убыточных сделок";
                TxblCondition.Text = "Максимальное количество убыточных сделок(%)";
                TxblChange.Text = "Убыток(points)";
            }

            if (nameRisk == CfgBelbeNor.RiskTypeCountLossDealsSeries)
            {
                TxblTypeRisk.Text = "Количество убыточных сделок в серии";
                TxblCondition.Text = "Максимальное количество сделок(%)";
                TxblChange.Text = "Убыток(points)";
            }

            if (nameRisk == CfgBelbeNor.RiskTypeCountProfitDealSeries)
            {
                TxblTypeRisk.Text = "Количество серий прибыльных сделок";
                TxblCondition.Text = "Максимальное количество сделок(%)";
                TxblChange.Text = "Убыток(points)";
            }
        }
        #endregion
    }
}
