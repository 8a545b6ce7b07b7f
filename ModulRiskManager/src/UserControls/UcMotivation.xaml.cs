/*
 * Lets the user edit a robot's risk conditions as a separate working list shown in a data grid,
 * then merge that list back into the robot. LoadParam builds the list from a DeepClone of the
 * conditions and leaves out several kinds of condition; SaveParam merges the list back by matching
 * NameGuid. The add, edit and delete handlers change only the working list and its items, through
 * the AddRiskModel dialog or an OK/Cancel prompt. Selecting a row passes that risk's deal lists
 * and statistics to three child controls. LoadParam must run before anything else, since it sets
 * the robot, the terminals and the grid source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using ModulRiskManager.Config;
using ModulRiskManager.View;
using ModulSolution.View.UC;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using DralaTec.Model.Statistics;
using BelbeNor.BaseClass;
using BelbeNor.Config;

namespace ModulRiskManager.UserControls
{
    public partial class UcMotivation
    {
        /// <summary>
        /// Working rows bound to DtgdRisk; SaveParam reads them back into the robot's Conditions.
        /// </summary>
        ObservableCollection<RiskModel> _list;
        RiskRobotModel _riskModel;
        AllTerminals _allTerminals;

        public UcMotivation()
        {
            InitializeComponent();
            _list = new ObservableCollection<RiskModel>();
        }

        public void LoadParam(RiskRobotModel riskModel, AllTerminals allTerminals)
        {
            _riskModel = riskModel;
            _allTerminals = allTerminals;
            // Rows come from the DeepClone result rather than from the robot's own collection, so
            // grid edits reach the robot only through SaveParam.
            var list = (ObservableCollection<RiskModel>)ConfigTermins.DeepClone(_riskModel.Conditions);

            // Copying by index assumes the clone has the same order as Conditions and at least as
            // many items, or list[i] throws.
            for (var i = 0; i < _riskModel.Conditions.Count; i++)
            {
                list[i].StatisticInterval = _riskModel.Conditions[i].StatisticInterval;
            }

            foreach (var item in list)
            {
                // Rows skipped here never reach the grid; SaveParam skips the same tests, so these
                // conditions are kept unchanged rather than deleted.
                if (item.Name == CfgModulRm.MainRiskProfit) continue;
                if (item.Name == CfgModulRm.MainRiskDd) continue;
                if (item.Name == CfgModulRm.MainRiskTrelling) continue;
                if (item.Name == CfgModulRm.MainRiskDefenseProfit) continue;
                if (item.Name == CfgModulRm.MainRiskMoneyOnAccount) continue;

                // A row without NameGuid could not be matched back to its condition in SaveParam.
                if (string.IsNullOrEmpty(item.NameGuid)) continue;

                if (item.TypeRisk == CfgBelbeNor.RiskTypeCountProfitDealSeries) continue;
                if (item.TypeRisk == CfgBelbeNor.RiskTypeCountLossDealsSeries) continue;
                if (item.TypeRisk == CfgBelbeNor.RiskTypeCountLossDeals) continue;
                if (item.TypeRisk == CfgBelbeNor.RiskTypeCountDeals) continue;

                _list.Add(item);
            }

            DtgdRisk.ItemsSource = _list;
        }

        public void SaveParam(RiskRobotModel riskModel)
        {
            // Walking from the end lets RemoveAt(i) drop an entry without shifting the indices
            // still to be visited.
            for (var i = riskModel.Conditions.Count-1; i >=0; i--)
            {
                var item = riskModel.Conditions[i];
                var contains = false;

                foreach (var risk in _list)
                {
                    if (risk.NameGuid != item.NameGuid) continue;

                    contains = true;
                    break;
                }

                #region main risk

                // These tests mirror LoadParam's filter, so a condition hidden from the grid
                // survives even though it is absent from _list.
                if (item.Name == CfgModulRm.MainRiskProfit) continue;
                if (item.Name == CfgModulRm.MainRiskDd) continue;
                if (item.Name == CfgModulRm.MainRiskTrelling) continue;
                if (item.Name == CfgModulRm.MainRiskDefenseProfit) continue;
                if (item.Name == CfgModulRm.MainRiskMoneyOnAccount) continue;

                #endregion

                #region other risk

                if (string.IsNullOrEmpty(item.NameGuid)) continue;
                if (item.TypeRisk == CfgBelbeNor.RiskTypeCountProfitDealSeries) continue;
                if (item.TypeRisk == CfgBelbeNor.RiskTypeCountLossDealsSeries) continue;
                if (item.TypeRisk == CfgBelbeNor.RiskTypeCountLossDeals) continue;
                if (item.TypeRisk == CfgBelbeNor.RiskTypeCountDeals) continue;

                #endregion

                // Example: Conditions holds guids A and B of an ordinary type, and _list holds
                // only A, so B is removed because the user deleted it.
                if (!contains) riskModel.Conditions.RemoveAt(i);
            }

            //риски
            foreach (var item in _list)
            {
                var contains = false;

                // There is no break, so every condition with the same NameGuid gets the edited
                // fields; StatisticInterval and NameGuid are not copied.
                foreach (var risk in riskModel.Conditions)
                {
                    if (risk.NameGuid != item.NameGuid) continue;

                    risk.IsUse = item.IsUse;
                    risk.Action = item.Action;
                    risk.ActionString = item.ActionString;
                    risk.Change = item.Change;
                    risk.ChangeInt = item.ChangeInt;
                    risk.ClosePosAndKillOrders = item.ClosePosAndKillOrders;
                    risk.ConditionActivation = item.ConditionActivation;
                    risk.Pause = item.Pause;
                    risk.TimeEdnRisk = item.TimeEdnRisk;
                    risk.TimeStartRisk = item.TimeStartRisk;
                    risk.TypePointChange = item.TypePointChange;
                    risk.TypeRisk = item.TypeRisk;
                    risk.Name = item.Name;

                    contains = true;
                }

                // Rows with no matching guid, such as ones created by BtnAdd, are appended as the
                // same objects held in _list.
                if (!contains) riskModel.Conditions.Add(item);

            }
        }

        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog edits the selected row object directly, and its DialogResult is not
            // checked here.
            if (DtgdRisk.SelectedItems.Count == 1 && DtgdRisk.SelectedItem is RiskModel)
            {
                var add = new AddRiskModel((DtgdRisk.SelectedItem as RiskModel), _allTerminals);
                add.ShowDialog();
            }
        }

        /// <summary>
        /// This does the same as BtnDelete_OnClick: nothing is removed unless the user confirms
        /// with OK.
        /// </summary>
        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdRisk.SelectedItems.Count <= 0) return;

            if (new DialogOkCancel("DataGrid.remove", "DataGrid.remove2").Result !=
                MessageBoxResult.OK)
                return;

            // Going backwards keeps the remaining indices valid if removing a row also takes it
            // out of SelectedItems.
            for (var i = DtgdRisk.SelectedItems.Count - 1; i >= 0; i--)
            {
                _list.Remove(DtgdRisk.SelectedItems[i] as RiskModel);
            }
        }

        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var newRisk = new RiskModel();

            // newRisk is filled in by the dialog and enters the list only when DialogResult is
            // true; otherwise it is discarded.
            var add = new AddRiskModel(newRisk, _allTerminals);
            add.ShowDialog();

            var dialog = add.DialogResult;

            if (dialog == true) _list.Add(newRisk);
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdRisk.SelectedItems.Count <= 0) return;

            if (new DialogOkCancel("DataGrid.remove", "DataGrid.remove2").Result !=
                MessageBoxResult.OK)
                return;

            for (var i = DtgdRisk.SelectedItems.Count - 1; i >= 0; i--)
            {
                _list.Remove(DtgdRisk.SelectedItems[i] as RiskModel);
            }
        }

        /// <summary>
        /// This opens the same in-place edit as the context menu item, for a single RiskModel row.
        /// </summary>
        private void DtgdRisk_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dt = sender as DataGrid;
            if (dt == null) return;
            if (dt.SelectedItems.Count != 1) return;
            if (!(dt.SelectedItem is RiskModel)) return;

            var add = new AddRiskModel(dt.SelectedItem as RiskModel, _allTerminals);
            add.ShowDialog();
        }

        private void DtgdRisk_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dt = sender as DataGrid;
            if (dt == null) return;
            // With no RiskModel selected, the child controls keep showing the previous row's data.
            if (!(dt.SelectedItem is RiskModel)) return;

            var param = new ObservableCollection<StatisticDeals>();
            // Each entry is cast with "as", so one that is not a StatisticDeals is added as null.
            for (var j = 0; j < (dt.SelectedItem as RiskModel).StatisticInterval.TradeDealsCloseList.Count; j++)
            {
                param.Add((dt.SelectedItem as RiskModel).StatisticInterval.TradeDealsCloseList[j] as StatisticDeals);
            }
            // Only the deal collection is passed; the other two arguments are null.
            UcDealses.SetParam(param, null, null);

            param = new ObservableCollection<StatisticDeals>();
            for (var j = 0; j < (dt.SelectedItem as RiskModel).StatisticInterval.TradeDealsOpenList.Count; j++)
            {
                param.Add((dt.SelectedItem as RiskModel).StatisticInterval.TradeDealsOpenList[j] as StatisticDeals);
            }
            UcDealsesOpen.SetParam(param, null, null);
            UcStat.SetParam((dt.SelectedItem as RiskModel).StatisticInterval);
        }
    }
}
