/*
 * Shows a dialog that edits a blocking rule model in place. The constructor fills three combo
 * boxes from configuration lists and two text boxes from the model. Save checks the numbers and
 * writes every field back to the same model object, then closes with DialogResult true. The two
 * selection handlers enable the period inputs or the count inputs depending on the chosen rule and
 * action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ClassControlsAndStyle.Dialogs;
using ModulRiskManager.Config;
using ModulRiskManager.Models;

namespace ModulRiskManager.View
{
    public partial class AddNewBlocking
    {
        /// <summary>
        /// This is the caller's own object; only Save writes to it, so Cancel leaves it unchanged.
        /// </summary>
        private RmBlockingModel _model;
        public AddNewBlocking(RmBlockingModel model)
        {
            InitializeComponent();

            _model = model;

            CmbxActionBlockingOnPeriod.ItemsSource = CfgModulRm.TypeActionBlockingOnPeriodList;
            // Selecting the first item means an empty model value still leaves a selection, which
            // Save later reads with ToString.
            CmbxActionBlockingOnPeriod.SelectedIndex = 0;
            if (!string.IsNullOrEmpty( model.ActionBlockingOnPeriod ))
                CmbxActionBlockingOnPeriod.SelectedItem = model.ActionBlockingOnPeriod;

            CmbxRule.ItemsSource = CfgModulRm.RuleBlockingList;
            CmbxRule.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.RuleBlocking))
                CmbxRule.SelectedItem = model.RuleBlocking;

            CmbxTypePeriodBlocking.ItemsSource = CfgModulRm.TypePeriodBlockingList;
            CmbxTypePeriodBlocking.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(model.TypePeriodBlocking))
                CmbxTypePeriodBlocking.SelectedItem = model.TypePeriodBlocking;

            TxbxPeriodBlocking.Text = _model.PeriodBlocking.ToString();

            TxbxCountBlocking.Text = _model.CountBlock.ToString();
        }

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            int countBlock, periodBlock;
            // Both texts must parse as integers, so "5" with "abc" shows an error and nothing is
            // saved.
            if (!int.TryParse( TxbxCountBlocking.Text, out countBlock ) ||
                !int.TryParse( TxbxPeriodBlocking.Text, out periodBlock ))
            {
                new DialogMessage( "Ошибка" , "Количество срабатываний и период должны быть целыми числами" );
                return;
            }
            // A count of zero or less is rejected unless the day action is chosen; for example, a
            // count of 0 with that action passes.
            if (countBlock <= 0 &&
                CmbxActionBlockingOnPeriod.SelectedItem.ToString() != CfgModulRm.TypeActionBlockingOnPeriodDay)
            {
                new DialogMessage( "Ошибка" , "Количество срабатываний должно быть положительным числом" );
                return;
            }
            _model.CountBlock = countBlock;
            _model.PeriodBlocking = periodBlock;

            _model.ActionBlockingOnPeriod = CmbxActionBlockingOnPeriod.SelectedItem.ToString();
            _model.RuleBlocking = CmbxRule.SelectedItem.ToString();
            _model.TypePeriodBlocking = CmbxTypePeriodBlocking.SelectedItem.ToString();

            // Setting DialogResult lets the caller that opened the dialog tell a save apart from a
            // cancel.
            DialogResult = true;
            this.Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CmbxRule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            // Selection can be null, for example when items change, so the handler stops there.
            if (cmbx == null || cmbx.SelectedItem == null) return;
            // The period label, the period type and the period value are usable only for the
            // RuleBlockingOn rule.
            TxblPeriodBlocking.IsEnabled = cmbx.SelectedItem.ToString() == CfgModulRm.RuleBlockingOn;
            CmbxTypePeriodBlocking.IsEnabled = cmbx.SelectedItem.ToString() == CfgModulRm.RuleBlockingOn;
            TxbxPeriodBlocking.IsEnabled = cmbx.SelectedItem.ToString() == CfgModulRm.RuleBlockingOn;
        }

        private void CmbxActionBlockingOnPeriod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx == null || cmbx.SelectedItem == null) return;
            // The count inputs are disabled for the day action, matching the Save check that skips
            // the positive-count rule in that case.
            TxblCountBlocking.IsEnabled = cmbx.SelectedItem.ToString() != CfgModulRm.TypeActionBlockingOnPeriodDay;
            TxbxCountBlocking.IsEnabled = cmbx.SelectedItem.ToString() != CfgModulRm.TypeActionBlockingOnPeriodDay;
        }
    }
}
