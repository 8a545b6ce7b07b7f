/*
 * Edits the deal-count risk conditions of a RiskRobotModel in a grid. LoadParam picks the four
 * deal-related condition types from a deep clone of the model's Conditions and puts them in a
 * local observable list bound to DtgdRisk. The add, edit and delete handlers change only that
 * list. SaveParam then merges the list back into a model: it drops deal conditions whose NameGuid
 * is no longer listed, copies fields onto matching ones and appends the rest. The handlers pass
 * the terminals that LoadParam stores.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClassControlsAndStyle;
using ClassControlsAndStyle.Dialogs;
using ModulRiskManager.View;
using DralaTec.Model.ModelsForRobots;
using Adapter;
using Adapter.Config;
using BelbeNor.Config;
using StyleAndControls;


namespace ModulRiskManager.UserControls
{
    public partial class UcRmDeals
    {
        /// <summary>
        /// Working copies of the deal-type conditions, bound to the grid, which the handlers edit
        /// in place.
        /// </summary>
        private ObservableCollection<RiskModel> _list;
        private RiskRobotModel _riskModel;
        private AllTerminals _allTerminals;

        public UcRmDeals()
        {
            InitializeComponent();
            _list = new ObservableCollection<RiskModel>();
        }

        public void LoadParam(RiskRobotModel riskModel, AllTerminals allTerminals)
        {
            _riskModel = riskModel;
            _allTerminals = allTerminals;

            // The deep clone keeps grid edits and deletions away from the model's own conditions
            // until SaveParam copies them back.
            foreach (RiskModel e in (ObservableCollection<RiskModel>)ConfigTermins.DeepClone(_riskModel.Conditions))
            {
                if ((e.TypeRisk == CfgBelbeNor.RiskTypeCountLossDealsSeries) ||
                    (e.TypeRisk == CfgBelbeNor.RiskTypeCountLossDeals) ||
                    (e.TypeRisk == CfgBelbeNor.RiskTypeCountDeals) ||
                    (e.TypeRisk == CfgBelbeNor.RiskTypeCountProfitDealSeries)) _list.Add(e);
            }

            DtgdRisk.ItemsSource = _list;
        }

        public void SaveParam(RiskRobotModel riskModel)
        {
            // Walks backwards so that RemoveAt(i) never shifts an index still to be visited.
            // Conditions of other types are never touched.
            for (var i = riskModel.Conditions.Count - 1; i >= 0; i--)
            {
                RiskModel typeRisk = riskModel.Conditions[i];
                if ((typeRisk.TypeRisk == CfgBelbeNor.RiskTypeCountProfitDealSeries) ||
                    (typeRisk.TypeRisk == CfgBelbeNor.RiskTypeCountLossDeals) ||
                    (typeRisk.TypeRisk == CfgBelbeNor.RiskTypeCountLossDealsSeries) ||
                    (typeRisk.TypeRisk == CfgBelbeNor.RiskTypeCountDeals))
                {
                    var isThere = false;
                    foreach (RiskModel r in _list)
                    {
                        if (typeRisk.NameGuid != r.NameGuid) continue;
                        isThere = true;
                        break;
                    }

                    // A condition still present in the list stays, and the pass below updates it.
                    if (isThere) continue;
                    riskModel.Conditions.RemoveAt(i);
                }
            }

            foreach (RiskModel e in _list)
            {
                // Here isThere means "not yet in the model". It turns false on any NameGuid match,
                // and only an unmatched entry is appended.
                var isThere = true;
                foreach (RiskModel o in riskModel.Conditions)
                {
                    if (o.NameGuid != e.NameGuid) continue;
                    o.IsUse = e.IsUse;
                    o.Action = e.Action;
                    o.ActionString = e.ActionString;
                    o.Change = e.Change;
                    o.ChangeInt = e.ChangeInt;
                    o.ClosePosAndKillOrders = e.ClosePosAndKillOrders;
                    o.ConditionActivation = e.ConditionActivation;
                    o.Pause = e.Pause;
                    o.Name = e.Name;
                    o.TimeEdnRisk = e.TimeEdnRisk;
                    o.TimeStartRisk = e.TimeStartRisk;
                    o.TypePointChange = e.TypePointChange;
                    o.TypeRisk = e.TypeRisk;
                    isThere = false;
                }

                // The list entry itself is appended, not a copy, so the model and the list now
                // share that object.
                if (isThere) riskModel.Conditions.Add(e);
            }
        }

        private void MnitEditRobot_OnClick(object sender, RoutedEventArgs e)
        {
            // Opens the edit dialog only when exactly one RiskModel is selected. The dialog gets
            // the list's own object, and the dialog result is not checked here.
            if ((DtgdRisk.SelectedItems.Count == 1) &&
                (DtgdRisk.SelectedItem is RiskModel))
            {
                var add = new AddNewDealRisk(DtgdRisk.SelectedItem as RiskModel, _allTerminals);
                add.ShowDialog();
            }
        }

        private void MnitDelRobot_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdRisk.SelectedItems.Count > 0)
            {
                var dialog = new DialogOkCancel(LocalizationStrings.NameRiskDeleteRisk, LocalizationStrings.StrQuestion);
                // Removes from the end of SelectedItems, so an index still points at an unremoved
                // item if removal shrinks the selection.
                if (dialog.Result == MessageBoxResult.OK)
                    for (var i = DtgdRisk.SelectedItems.Count - 1; i >= 0; i--)
                        _list.Remove(DtgdRisk.SelectedItems[i] as RiskModel);
            }
        }

        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var newRisk = new RiskModel();

            var add = new AddNewDealRisk(newRisk, _allTerminals);
            add.ShowDialog();

            // Only a confirmed dialog adds the new risk to the list. On cancel it is discarded.
            if (add.DialogResult == true)
                _list.Add(newRisk);
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (DtgdRisk.SelectedItems.Count > 0)
            {
                var dialog = new DialogOkCancel(LocalizationStrings.NameRiskDeleteRisk, LocalizationStrings.StrQuestion);
                // Same confirm-and-remove as the menu item. The model itself changes only when
                // SaveParam runs.
                if (dialog.Result == MessageBoxResult.OK)
                    for (var i = DtgdRisk.SelectedItems.Count - 1; i >= 0; i--)
                        _list.Remove(DtgdRisk.SelectedItems[i] as RiskModel);
            }
        }

        private void DtgdRisk_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click does the same single-item edit as the menu item, read from the grid
            // that raised the event.
            var c = sender as DataGrid;

            if ((c != null) &&
                (c.SelectedItems.Count == 1) &&
                (c.SelectedItem is RiskModel))
            {
                var add = new AddNewDealRisk(c.SelectedItem as RiskModel, _allTerminals);
                add.ShowDialog();
            }
        }
    }
}
