/*
 * A dialog that edits one RiskModel in place. The main constructor fills the three combo boxes
 * with fixed option lists and picks the first of each, and Load then copies the model's stored
 * values over those defaults. The selection handlers enable or disable the condition and pause
 * fields and swap hint texts to match the chosen options. Save checks the pause and change, writes
 * every control back into the same RiskModel instance the caller passed, builds its display
 * string, gives it an id once, and closes with DialogResult true. Cancel only closes, so the model
 * keeps its old values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using ClassControlsAndStyle.Dialogs;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.CommonSettings;
using BelbeNor.Config;

namespace ModulRiskManager.View
{
    public partial class AddRiskModel
    {
        /// <summary>
        /// The model being edited; it is the caller's object, so Save's writes are visible to the
        /// caller without any copy being returned.
        /// </summary>
        private readonly RiskModel _risk;
        /// <summary>
        /// Only builds the XAML; _risk stays null here, and only the other constructor calls Load.
        /// </summary>
        public AddRiskModel()
        {
            InitializeComponent();
        }

        public AddRiskModel(RiskModel risk, AllTerminals allTerminals)
        {
            InitializeComponent();
            // The dialog takes its owner window from the terminals' main settings; only this is
            // read from allTerminals.
            Owner = allTerminals.MainSettings.Owner;
            _risk = risk;
            // The point-change list holds just the money option, so index 0 is always that option.
            CmbxPointChange.ItemsSource = new List<string>{ CfgBelbeNor.RiskTypePointChangeMoney };
            CmbxPointChange.SelectedIndex = 0;
            CmbxTypeRisk.ItemsSource = new List<string>
            {
                CfgBelbeNor.RiskTypeProfitFact, 
                CfgBelbeNor.RiskTypeDrowDawnFact, 
                CfgBelbeNor.RiskTypeTrallingProfitFact,
                CfgBelbeNor.RiskTypeTrallingProfitFix,
                CfgBelbeNor.RiskTypeDefenseProfitFact,
                CfgBelbeNor.RiskTypeDefenseProfitFix
            };
            CmbxTypeRisk.SelectedIndex = 0;
            CmbxAction.ItemsSource = new List<string>
            {
                CfgBelbeNor.RiskTypeActionPausaSeconds, 
                CfgBelbeNor.RiskTypeActionStopEndDay,
                CfgBelbeNor.RiskTypeActionStopEndTimeRisk
            };
            CmbxAction.SelectedIndex = 0;

            TxbxName.Text = risk.Name;
            // Load runs after the defaults are chosen, so a model with empty strings keeps the
            // first entry of each combo box.
            Load();
        }

        private void Load()
        {
            // Empty saved strings leave the default selection, which is the case for a risk that
            // has never been saved.
            if (!string.IsNullOrEmpty(_risk.TypeRisk))
            {
                CmbxTypeRisk.SelectedItem = _risk.TypeRisk;
            }
            if (!string.IsNullOrEmpty(_risk.TypePointChange))
            {
                CmbxPointChange.SelectedItem = _risk.TypePointChange;
            }
            TxbxCondition.Text = _risk.ConditionActivation.ToString();
            if (!string.IsNullOrEmpty(_risk.Action))
            {
                CmbxAction.SelectedItem = _risk.Action;
            }
            TxbxChange.Text = _risk.Change.ToString();
            ChbxKillAllOrdersAndClose.IsChecked = _risk.ClosePosAndKillOrders;
            TxbxPause.Text = _risk.Pause.ToString();

            var timeDt = _risk.TimeEdnRisk;
            var time = timeDt.TimeOfDay;
            // A time of day of exactly 00:00:00 is shown as 23:59:59, so an unset end time reads
            // as the end of the day; for example, a midnight value displays "23:59:59".
            if (time.Hours == 0 && time.Minutes == 0 && time.Seconds == 0)
            {
                TxbxTimeEndRisk.Text = new DateTime(1970, 1, 1, 23, 59, 59).TimeOfDay.ToString();
            }
            else
            {
                TxbxTimeEndRisk.Text = timeDt.TimeOfDay.ToString();
            }

            TxbxTimeStartRisk.Text = _risk.TimeStartRisk.TimeOfDay.ToString();
            // This runs after TxbxChange was set from Change, so the box ends up showing the
            // integer ChangeInt.
            TxbxChange.Text = _risk.ChangeInt.ToString();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // The pause is checked only for the pause action, yet it is saved further down
            // whatever the action is; empty or non-numeric text counts as 0.
            int pause;
            int.TryParse(TxbxPause.Text, out pause);
            if (CmbxAction.SelectedItem.ToString() == CfgBelbeNor.RiskTypeActionPausaSeconds &&
                pause <= 0)
            {
                new DialogMessage("The pause must be greater than zero", "Error");
                return;
            }
            int change;
            // Change has to be a positive whole number, so its lowest accepted value is 1. Both
            // Change and ChangeInt are later filled from this same text.
            if (!int.TryParse(TxbxChange.Text, out change) || change <= 0)
            {
                new DialogMessage("The change must be greater than zero", "Error");
                return;
            }

            _risk.Name = TxbxName.Text;

            _risk.TypeRisk = CmbxTypeRisk.SelectedItem.ToString();
            _risk.TypePointChange = CmbxPointChange.SelectedItem.ToString();
            _risk.ConditionActivation = Convert.ToDouble(this.TxbxCondition.Text);
            // An empty Action means the model has not been saved before, so IsUse is switched on
            // only on the first save and a later edit keeps its current value.
            if (string.IsNullOrEmpty(_risk.Action))
            {
                _risk.IsUse = true;
            }
            _risk.Action = CmbxAction.SelectedItem.ToString();
            _risk.Change = Convert.ToDouble(this.TxbxChange.Text);
            // This conversion cannot fail, because the same text already passed int.TryParse
            // above.
            _risk.ChangeInt = Convert.ToInt32(this.TxbxChange.Text);
            _risk.ClosePosAndKillOrders = Convert.ToBoolean(ChbxKillAllOrdersAndClose.IsChecked);
            _risk.Pause = pause;
            _risk.TimeEdnRisk = Convert.ToDateTime(TxbxTimeEndRisk.Text);
            _risk.TimeStartRisk = Convert.ToDateTime(TxbxTimeStartRisk.Text);

            // ActionString is the action text with a suffix. With the pause action and a pause of
            // 30 it becomes the action text followed by "30sec"; with the end-time action and an
            // end time of 23:59:59 it becomes the action text followed by "23:59:59".
            _risk.ActionString = _risk.Action;
            if (_risk.Action == CfgBelbeNor.RiskTypeActionPausaSeconds)
            {
                _risk.ActionString = _risk.ActionString + _risk.Pause + "sec";
            }
            if (_risk.Action == CfgBelbeNor.RiskTypeActionStopEndTimeRisk)
            {
                _risk.ActionString = _risk.ActionString + _risk.TimeEdnRisk.TimeOfDay;
            }

            // The id is created only once, so editing an existing risk keeps its NameGuid.
            if (string.IsNullOrEmpty(_risk.NameGuid))
            {
                _risk.NameGuid = Guid.NewGuid().ToString();
            }
            // Setting DialogResult to true is how the caller learns that the model was changed;
            // the Cancel button never sets it.
            DialogResult = true;
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without a result discards what was typed, because the model is written only
            // in BtnSave_Click.
            Close();
        }

        private void CmbxTypeRisk_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The condition field is disabled first and re-enabled only for the trailing and
            // defense types, so profit and drawdown types leave it read-only.
            TxbxCondition.IsEnabled = false;
            TxblCondition.IsEnabled = false;
            var box = sender as ComboBox;
            if (box?.SelectedItem == null)
            {
                return;
            }
            SetTooltip(box.SelectedItem.ToString());
            if (box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeTrallingProfitFact ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeTrallingProfitFix ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeDefenseProfitFact ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeDefenseProfitFix)
            {
                TxbxCondition.IsEnabled = true;
                TxblCondition.IsEnabled = true;
            }
            // This list also names RiskTypeChangeByAccount, which is not among the options given
            // to the type box. Every type here resets the point-change box to the single money
            // option.
            if (box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeProfitFact ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeDrowDawnFact ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeTrallingProfitFact ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeTrallingProfitFix ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeDefenseProfitFact ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeDefenseProfitFix ||
                box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeChangeByAccount)
            {
                CmbxPointChange.ItemsSource = new List<string> { CfgBelbeNor.RiskTypePointChangeMoney };
                CmbxPointChange.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills the condition, change and type hint texts for the given risk type. A name matching
        /// none of the branches leaves the previous hints in place.
        /// </summary>
        private void SetTooltip(string nameRisk)
        {
            if (nameRisk == CfgBelbeNor.RiskTypeProfitFact)
            {
                // Profit and drawdown types have no condition, so the condition hint is cleared.
                TxblTpCondition.Text = "";
                TxblChange.Text = CfgHintEts.RiskTypeProfitFactChange;
                TxblTypeRisk.Text = CfgHintEts.RiskTypeProfitFact;
            }
            else if (nameRisk == CfgBelbeNor.RiskTypeDrowDawnFact)
            {
                TxblTpCondition.Text = "";
                TxblChange.Text = CfgHintEts.RiskTypeDrowDawnFactChange;
                TxblTypeRisk.Text = CfgHintEts.RiskTypeDrowDawnFact;
            }
            else if (nameRisk == CfgBelbeNor.RiskTypeTrallingProfitFix)
            {
                TxblTpCondition.Text = CfgHintEts.RiskTypeTrallingProfitFixCondition;
                TxblChange.Text = CfgHintEts.RiskTypeTrallingProfitFixChange;
                TxblTypeRisk.Text = CfgHintEts.RiskTypeTrallingProfitFix;
            }
            else if (nameRisk == CfgBelbeNor.RiskTypeTrallingProfitFact)
            {
                TxblTpCondition.Text = CfgHintEts.RiskTypeTrallingProfitFactCondition;
                TxblChange.Text = CfgHintEts.RiskTypeTrallingProfitFactChange;
                TxblTypeRisk.Text = CfgHintEts.RiskTypeTrallingProfitFact;
            }
            else if (nameRisk == CfgBelbeNor.RiskTypeDefenseProfitFact)
            {
                TxblTpCondition.Text = CfgHintEts.RiskTypeDefenseProfitFactCondition;
                TxblChange.Text = CfgHintEts.RiskTypeDefenseProfitFactChange;
                TxblTypeRisk.Text = CfgHintEts.RiskTypeDefenseProfitFact;
            }
            else if (nameRisk == CfgBelbeNor.RiskTypeDefenseProfitFix)
            {
                TxblTpCondition.Text = CfgHintEts.RiskTypeDefenseProfitFixCondition;
                TxblChange.Text = CfgHintEts.RiskTypeDefenseProfitFixChange;
                TxblTypeRisk.Text = CfgHintEts.RiskTypeDefenseProfitFix;
            }
        }

        private void CmbxAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var box = sender as ComboBox;
            // With no selection the pause field is disabled, just as it is for any action other
            // than the pause.
            if (box?.SelectedItem == null)
            {
                TxbxPause.IsEnabled = false;
                TxblPausa.IsEnabled = false;
                return;
            }
            if (box.SelectedItem.ToString() == CfgBelbeNor.RiskTypeActionPausaSeconds)
            {
                TxbxPause.IsEnabled = true;
                TxblPausa.IsEnabled = true;
            }
            else
            {
                TxbxPause.IsEnabled = false;
                TxblPausa.IsEnabled = false;
            }
        }

        /// <summary>
        /// Swaps the condition and change hints by unit. Only the percent, rubles and step options
        /// have branches here, and any other value leaves the hints unchanged.
        /// </summary>
        private void CmbxPointChange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var box = sender as ComboBox;
            if (box?.SelectedItem == null)
            {
                return;
            }
            if (box.SelectedItem.ToString() == CfgBelbeNor.RiskTypePointChangePercnet)
            {
                TxblCondition.Text = CfgHintEts.RiskTypePointChangePercnetCondition;
                TxblChange.Text = CfgHintEts.RiskTypePointChangePercnetChange;
            }
            else if (box.SelectedItem.ToString() == CfgBelbeNor.RiskTypePointChangeRubles)
            {
                TxblCondition.Text = CfgHintEts.RiskTypePointChangeMoneyCondition;
                TxblChange.Text = CfgHintEts.RiskTypePointChangeMoneyChange;
            }
            else if (box.SelectedItem.ToString() == CfgBelbeNor.RiskTypePointChangeStep)
            {
                TxblCondition.Text = CfgHintEts.RiskTypePointChangeStepCondition;
                TxblChange.Text = CfgHintEts.RiskTypePointChangeStepChange;
            }
        }
    }
}
