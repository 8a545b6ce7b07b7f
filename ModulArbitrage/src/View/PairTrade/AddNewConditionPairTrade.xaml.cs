/*
 * A dialog that edits one pair-trade condition. It fills a combo box with the open or close
 * condition list and preselects the model's current condition and value. When the selection
 * changes, it updates a hint and the value label. On save it rejects a condition already used by
 * another entry, or a non-numeric value, before writing both fields into the passed model. Cancel
 * closes without touching the model.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ClassControlsAndStyle.Dialogs;
using ModulArbitrage.Config;
using ModulArbitrage.Models;

namespace ModulArbitrage.View.PairTrade
{
    public partial class AddNewConditionPairTrade
    {
        /// <summary>
        /// The model being edited; it is written only after a save passes every check.
        /// </summary>
        private PairTradeLimModel _model;
        /// <summary>
        /// Read only for the duplicate check; this dialog never adds to it.
        /// </summary>
        private ObservableCollection<PairTradeLimModel> _modelList;

        public AddNewConditionPairTrade(PairTradeLimModel model, ObservableCollection<PairTradeLimModel> modelList, bool isOpen)
        {
            InitializeComponent();
            _model = model;
            _modelList = modelList;
            CmbxCondition.ItemsSource = isOpen ? CfgModulArbitrage.ConditionPairOpenTradeList : CfgModulArbitrage.ConditionPairCloseTradeList;
            // Index 0 is selected first so a new model with an empty Condition still has a
            // selection; an existing condition then overrides it.
            CmbxCondition.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(_model.Condition))
            {
                CmbxCondition.SelectedItem = _model.Condition;
            }
            // Formatted with the current culture, the same culture TryParse uses when the value is
            // read back on save.
            TxbxValue.Text = _model.Value.ToString();

        }

        private void CmbxCondition_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;

            #region Заполнение подсказок

            // A selection that matches none of these branches leaves the previous hint and label
            // text in place.
            if ((string) cmbx?.SelectedItem == CfgModulArbitrage.ConditionPairTradeMinSpred)
            {
                ToolTipsForValues(CfgModulArbitrage.TooltipConditionPairTradeMinSpred, CfgModulArbitrage.ParamConditionPairTradeMinSpred);
            }
            else if ((string)cmbx?.SelectedItem == CfgModulArbitrage.ConditionPairTradeIngnorVol)
            {
                ToolTipsForValues(CfgModulArbitrage.TooltipConditionPairTradeIngnorVol, CfgModulArbitrage.ParamConditionPairTradeIngnorVol);
            }
            else if ((string)cmbx?.SelectedItem == CfgModulArbitrage.ConditionPairTradeMaxVol)
            {
                ToolTipsForValues(CfgModulArbitrage.TooltipConditionPairTradeMaxVol, CfgModulArbitrage.ParamConditionPairTradeMaxVol);
            }
            else if ((string)cmbx?.SelectedItem == CfgModulArbitrage.ConditionPairTradeDevation)
            {
                ToolTipsForValues(CfgModulArbitrage.TooltipConditionPairTradeDevation, CfgModulArbitrage.ParamConditionPairTradeDevation);
            }
            else if ((string)cmbx?.SelectedItem == CfgModulArbitrage.ConditionPairTradeFrequencyCheckPriceSecond)
            {
                ToolTipsForValues(CfgModulArbitrage.TooltipConditionPairTradeFrequencyCheckPriceSecond, CfgModulArbitrage.ParamConditionPairTradeFrequencyCheckPriceSecond);
            }
            else if ((string)cmbx?.SelectedItem == CfgModulArbitrage.ConditionPairTradeMinProfit)
            {
                ToolTipsForValues(CfgModulArbitrage.TooltipConditionPairTradeMinProfit, CfgModulArbitrage.ParamConditionPairTradeMinProfit);
            }
            else if ((string)cmbx?.SelectedItem == CfgModulArbitrage.ConditionPairTradeProfit)
            {
                ToolTipsForValues(CfgModulArbitrage.TooltipConditionPairTradeProfit, CfgModulArbitrage.ParamConditionPairTradeProfit);
            }
            #endregion

        }

        private void ToolTipsForValues(string toolTips, string nameValue)
        {
            TxblConditionToolTip.Text = toolTips;
            TxblValue.Text = "Значение " + nameValue;
        }

        private bool ExistentCondition()
        {

            // Example: the list holds A and B, and A is being edited. Choosing A passes because
            // entries equal to the original condition are skipped, while choosing B is rejected.
            foreach (var cond in _modelList)
            {
                // Если это обновление моедли не проверяем на сущестование меняемый условия
                if (cond.Condition == _model.Condition)
                {
                    continue;
                }
                if (cond.Condition == (string)CmbxCondition.SelectedItem)
                {
                    new DialogMessage("Существующее условие", "Такое условие уже есть!");
                    return true;
                }
            }

            return false;
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            if (ExistentCondition())
            {
                return;
            }

            double value;
            // If parsing fails, the dialog stays open and the model keeps its old condition and
            // value.
            if (!double.TryParse(TxbxValue.Text, out value))
            {
                new DialogMessage("Некорректное значение", "Введите числовое значение!");
                return;
            }

            // Both fields are assigned together, only after the duplicate check and the parse have
            // both succeeded.
            _model.Condition = (string)CmbxCondition.SelectedItem;
            _model.Value = value;
            // A true DialogResult lets the caller of ShowDialog tell a save from a cancel.
            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // DialogResult stays unset here, so ShowDialog returns false and the model is
            // unchanged.
            Close();
        }
    }
}
