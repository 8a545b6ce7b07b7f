/*
 * Lets the user edit a robot's blocking rules as rows in a grid. The rows live in one observable
 * collection bound to the grid, which the add, edit and delete handlers change. LoadParam turns
 * the robot's parallel per-field lists into rows, and SaveParam flattens the rows back into those
 * lists in grid order. The current-block number goes through a text box as text.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ModulRiskManager.Models;
using ModulRiskManager.View;
using DralaTec.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System;

namespace ModulRiskManager.UserControls
{
    /// <summary>
    /// Interaction logic for UcRmBlocking.xaml
    /// </summary>
    public partial class UcRmBlocking : UserControl
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so the grid binding set there stays
        /// valid for the control's lifetime.
        /// </summary>
        private ObservableCollection<RmBlockingModel> _rmBlockingModelList;

        public UcRmBlocking()
        {
            InitializeComponent();
            _rmBlockingModelList = new ObservableCollection<RmBlockingModel>();
            // Binding the observable collection means later Add and Remove calls show up in the
            // grid without extra refresh code.
            DtgdViolation.ItemsSource = _rmBlockingModelList;
        }

        private void DtgdViolation_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The dialog gets the list's own instance rather than a new row, and its result is not
            // checked, unlike adding.
            var curRows = (sender as DataGrid)?.SelectedItem as RmBlockingModel;
            if (curRows != null)
            {
                var window = new AddNewBlocking(curRows);
                window.ShowDialog();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            var dataGrid = DtgdViolation;

            // Deletion needs exactly one selected row; with several rows selected the button does
            // nothing.
            if (dataGrid != null && dataGrid.SelectedItem != null && dataGrid.SelectedItems.Count == 1)
            {
                var curRow = dataGrid.SelectedItem as RmBlockingModel;

                _rmBlockingModelList.Remove(curRow);
            }
        }

        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            var curRows = new RmBlockingModel();
            var window = new AddNewBlocking(curRows);
            // ShowDialog returns a nullable bool, so both false and null discard the new row.
            if (window.ShowDialog() == true)
            {
                _rmBlockingModelList.Add(curRows);
            }
        }

        /// <summary>
        /// Rows are appended to whatever the collection already holds. Parameter names that match
        /// no case are ignored, and a field whose parameter is absent keeps its empty list.
        /// </summary>
        public void LoadParam(BaseRobotModel robot)
        {
            List<string> typePeriodBlocking = new List<string>();
            List<string> actionBlockingOnPeriod = new List<string>();
            List<int> periodBlocking = new List<int>();
            List<string> ruleBlocking = new List<string>();
            List<int> countBlock = new List<int>();
            List<bool> isRun = new List<bool>();

            foreach (ParamOptimization item in robot.ParamOptimizationsRobot)
            {
                switch (item.NameParam)
                {
                    case "TypePeriodBlocking":
                        typePeriodBlocking = item.ListString;
                        break;
                    case "ActionBlockingOnPeriod":
                        actionBlockingOnPeriod = item.ListString;
                        break;
                    case "PeriodBlocking":
                        periodBlocking = item.ListInt;
                        break;
                    case "RuleBlocking":
                        ruleBlocking = item.ListString;
                        break;
                    case "CountBlock":
                        countBlock = item.ListInt;
                        break;
                    case "IsRun":
                        isRun = item.ListBool;
                        break;
                    case "CurrentBlock":
                        // The number is kept as text here; SaveParam parses it back when saving.
                        TxbxCurBlock.Text = item.ValueInt.ToString();
                        break;
                }
            }

            // Row i is built from index i of every list, and the row count comes from the IsRun
            // list alone. For example, with three IsRun entries, each of the other five lists is
            // read at indexes 0, 1 and 2.
            for (int i = 0; i < isRun.Count; i++)
            {
                var newRows = new RmBlockingModel();
                newRows.TypePeriodBlocking = typePeriodBlocking[i];
                newRows.ActionBlockingOnPeriod = actionBlockingOnPeriod[i];
                newRows.PeriodBlocking = periodBlocking[i];
                newRows.RuleBlocking = ruleBlocking[i];
                newRows.CountBlock = countBlock[i];
                newRows.IsRun = isRun[i];
                _rmBlockingModelList.Add(newRows);
            }
        }

        public void SaveParam(BaseRobotModel robot)
        {
            List<bool> isRun = new List<bool>();
            List<string> actionBlockingOnPeriod = new List<string>();
            List<int> periodBlocking = new List<int>();
            List<string> typePeriodBlocking = new List<string>();
            List<int> countBlock = new List<int>();
            List<string> ruleBlocking = new List<string>();

            // Walking the collection in order gives index i of every list to the same row, which
            // is the layout LoadParam reads back.
            foreach (RmBlockingModel item in _rmBlockingModelList)
            {
                countBlock.Add(item.CountBlock);
                ruleBlocking.Add(item.RuleBlocking);
                typePeriodBlocking.Add(item.TypePeriodBlocking);
                actionBlockingOnPeriod.Add(item.ActionBlockingOnPeriod);
                isRun.Add(item.IsRun);
                periodBlocking.Add(item.PeriodBlocking);
            }

            // Only parameters already present on the robot are updated; this method adds none.
            // Each matching parameter is given the newly built list itself rather than a copy.
            foreach (ParamOptimization item in robot.ParamOptimizationsRobot)
            {
                switch (item.NameParam)
                {
                    case "ActionBlockingOnPeriod":
                        item.ListString = actionBlockingOnPeriod;
                        break;
                    case "CountBlock":
                        item.ListInt = countBlock;
                        break;
                    case "PeriodBlocking":
                        item.ListInt = periodBlocking;
                        break;
                    case "RuleBlocking":
                        item.ListString = ruleBlocking;
                        break;
                    case "TypePeriodBlocking":
                        item.ListString = typePeriodBlocking;
                        break;
                    case "IsRun":
                        item.ListBool = isRun;
                        break;
                    case "CurrentBlock":
                        // Empty or non-numeric text keeps the current value, as in UcRmProfitLoss2,
                        // instead of aborting the robot's save halfway.
                        int curBlock;
                        if (int.TryParse(TxbxCurBlock.Text, out curBlock))
                            item.ValueInt = curBlock;
                        break;
                }
            }
        }
    }
}
