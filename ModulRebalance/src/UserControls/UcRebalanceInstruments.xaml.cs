/*
 * Lets the user edit a robot's list of instrument symbols in a grid and writes that list back into
 * the robot's parameters. Load binds an observable collection to the grid and fills it from the
 * robot's named list-string parameter. The add button and row double-click open an edit dialog
 * with a row model and the terminal stored by Load, so Load runs before them. Delete removes the
 * selected rows, and Save copies the symbols back.
 */
using Adapter;
using ModulRebalance.Models;
using ModulRebalance.View;
using DralaTec.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ModulRebalance.UserControls
{
    public partial class UcRebalanceInstruments : UserControl
    {
        /// <summary>
        /// Bound as the grid's ItemsSource, so adding and removing rows shows in the grid without
        /// rebinding.
        /// </summary>
        ObservableCollection<RebalanceInstrModel> _listSymbols;
        AllTerminals _absTerminal;
        public UcRebalanceInstruments()
        {
            _listSymbols = new ObservableCollection<RebalanceInstrModel>();
            InitializeComponent();
        }

        public void Load(AllTerminals term, BaseRobotModel robot)
        {
            _absTerminal = term;
            DtgdInstrLimits.ItemsSource = _listSymbols;
            var listOfSymbols = new List<string>();
            // If several parameters match, the last one's list is used; if none match, the list
            // stays empty and no rows are made.
            foreach (var item in robot.ParamOptimizationsRobot)
            {
                if (item.NameParam == ConstantsForModulOptimization.NameListStringParams)
                {
                    listOfSymbols = item.ListString;
                }
            }
            try
            {
                if (listOfSymbols.Count > 0)
                {
                    // Only an empty collection is filled, so calling Load again adds no duplicate
                    // rows.
                    if (_listSymbols.Count == 0)
                    {
                        for (int i = 0; i < listOfSymbols.Count; i++)
                        {
                            var str = new RebalanceInstrModel();
                            str.Symbol = listOfSymbols[i];
                            _listSymbols.Add(str);
                        }
                    }

                }
            }catch
            {
            // Ничего не делаем, просто пропускаем
            }
        }
        // Событие будет вызыватся при двойном клике мыши на строке
        private void DtgdInstrLimits_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Проверка на тип события, которое вызвало метод
            DataGrid grid = sender as DataGrid;
            // Проверка на null
            if (grid == null) return;
            if (grid.SelectedItem == null) return;
            // Проверка на тип выделенного элемента
            if (grid.SelectedItem is RebalanceInstrModel == false) return;
            // Добавление выделеного элемента в переменную selectedItem
            RebalanceInstrModel selectedItem = grid.SelectedItem as RebalanceInstrModel;
            // Вызов окна для внесения значения 
            AddNewInstrRebalance adnN = new AddNewInstrRebalance(_absTerminal, selectedItem);
            adnN.ShowDialog();

        }

        /// <summary>
        /// Only each row's Symbol is stored, in grid order: rows A then B give the list [A, B].
        /// </summary>
        public void Save(BaseRobotModel robot)
        {
            var listOfSymbols = new List<string>();
            foreach (var item in _listSymbols)
            {
                listOfSymbols.Add(item.Symbol);
            }
            foreach (var item in robot.ParamOptimizationsRobot)
            {
                if (item.NameParam == ConstantsForModulOptimization.NameListStringParams)
                {
                    // Every matching parameter gets the same new list, replacing its old one.
                    item.ListString = listOfSymbols;
                }
            }
        }

        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            // Создаем пустой эдемент
            var newRow = new RebalanceInstrModel();
            // Вызываем окно внесения изменений и передаем в него пустой элемент
            AddNewInstrRebalance adnN = new AddNewInstrRebalance(_absTerminal, newRow);
            adnN.ShowDialog();
            // проверка на то, что на окне нажатна ок
            if (adnN.DialogResult == true)
            {
                // Привязываем полученные данные к основному списку
                _listSymbols.Add(newRow);
            }
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Counts down from the last selected index, e.g. three selected rows give i = 2, 1, 0,
            // so removing a row, which can shrink SelectedItems, does not shift the indices still
            // to be read.
            var count = DtgdInstrLimits.SelectedItems.Count - 1;
            for (int i = count; i >= 0; i--)
            {
                _listSymbols.Remove(DtgdInstrLimits.SelectedItems[i] as RebalanceInstrModel);
            }
        }
    }
}
