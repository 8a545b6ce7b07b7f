/*
 * Edits a list of trading time windows shown in the DtgdTimeWork grid, together with a flag for
 * ignoring exchange hours, for a TimeTradeModel. LoadInitialSettings copies the model's windows
 * into a private list and binds it, and SaveInitialSettings writes that list and the checkbox
 * back. Between the two calls, adding, editing, deleting and bulk-checking rows change only this
 * list. Each change is then shown by unbinding and rebinding the grid.
 */
using ModulSolution.View.UC;
using DralaTec.Model.ModelsForRobots;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;

namespace ModulRiskManager.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcRmTimeWork.xaml
    /// </summary>
    public partial class UcRmTimeWork
    {
        /// <summary>
        /// Starts empty so the grid has a source from construction on; LoadInitialSettings replaces
        /// it with a new instance.
        /// </summary>
        private List<TimeOpenPozModel> list = new List<TimeOpenPozModel>();

        public UcRmTimeWork()
        {
            InitializeComponent();

            DtgdTimeWork.ItemsSource = list;
        }

        public void SetVisibileForRobotTest()
        {
            // Hidden, unlike Collapsed, keeps the space these two controls take in the layout.
            ChbxIgnorWorkExchange.Visibility = Visibility.Hidden;
            TxblIgnorWorkExchange.Visibility = Visibility.Hidden;
        }

        public void LoadInitialSettings(TimeTradeModel timeTradeModel, bool isFirstLoad)
        {
            // Works on a deep copy, so edits made here leave the caller's model untouched until
            // SaveInitialSettings.
            list = (List<TimeOpenPozModel>)ConfigTermins.DeepClone(timeTradeModel.TimeOpenPozModelslist);

            DtgdTimeWork.ItemsSource = list;

            if (isFirstLoad)
            {
                // On first load a default window is appended: all seven days, market trading, from
                // 10:00 to 23:50.
                list.Add(new TimeOpenPozModel
                {
                    IsTorgFriday = true,
                    IsTorgMonday = true,
                    IsTorgSaturday = true,
                    IsTorgSunday = true,
                    IsTorgTuesday = true,
                    IsTorgThursday = true,
                    IsTorgWednesday = true,
                    DayTorg = "Основная торговля",
                    IsMarket = true,
                    TimeStart = new DateTime(2017, 1, 1, 10, 0, 0),
                    TimeEnd = new DateTime(2017, 1, 1, 23, 50, 0)
                });
            }

            ChbxIgnorWorkExchange.IsChecked = timeTradeModel.IgnorTimeExchange;
        }

        public void SaveInitialSettings(TimeTradeModel timeTradeModel)
        {
            // Hands over the list itself, not a copy, so the model and this control then share it
            // until the next load.
            timeTradeModel.TimeOpenPozModelslist = list;
            // Convert.ToBoolean turns a null (indeterminate) IsChecked into false.
            timeTradeModel.IgnorTimeExchange = Convert.ToBoolean(ChbxIgnorWorkExchange.IsChecked);
        }

        private void BtnDelete_OnClicktnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (new DialogOkCancel("Вы уверены, что хотите удалить строки?", "Подтверждение удаления").Result != MessageBoxResult.OK)
            {
                return;
            }

            // Removes each selected row from the backing list.
            for (int index = 0; index < DtgdTimeWork.SelectedItems.Count; index++)
            {
                list.Remove(DtgdTimeWork.SelectedItems[index] as TimeOpenPozModel);
            }

            // List<T> raises no change notifications, so the grid is cleared and rebound to show
            // the new contents.
            DtgdTimeWork.ItemsSource = null;
            DtgdTimeWork.ItemsSource = list;
        }

        private void BtnAddRow_Click(object sender, RoutedEventArgs e)
        {
            // Строка вкладки - окно торговли: фильтр времени (TradeIsAllow) пропускает торговлю в окнах типа "Открытие"
            TimeOpenPozModel timeOpenPozModel = new TimeOpenPozModel { TypeAction = BelbeNor.Config.CfgBelbeNor.TypeTimeActionOpen };

            // The true flag opens the editor for a new row; the row is kept only if the dialog
            // returns true.
            AddNewTradeTimeView window = new AddNewTradeTimeView(timeOpenPozModel, true);
            window.ShowDialog();
            bool? dialogResult = window.DialogResult;

            if (dialogResult == true)
            {
                list.Add(timeOpenPozModel);

                DtgdTimeWork.ItemsSource = null;
                DtgdTimeWork.ItemsSource = list;
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;

            if (checkBox != null)
            {
                foreach (var item in list)
                {
                    // Sets Check on every row to the clicked checkbox's state; an indeterminate
                    // state becomes false.
                    item.Check = Convert.ToBoolean(checkBox.IsChecked);
                }

                DtgdTimeWork.ItemsSource = null;
                DtgdTimeWork.ItemsSource = list;
            }
        }

        private void DtgdTimeWork_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DtgdTimeWork.SelectedIndex < 0)
            {
                return;
            }

            // Editing needs exactly one selected row; a multi-row selection is ignored.
            if (DtgdTimeWork.SelectedItems.Count != 1)
            {
                return;
            }

            TimeOpenPozModel tmp = ((DataGrid)sender).SelectedItem as TimeOpenPozModel;

            if (tmp != null)
            {
                // Edits the selected item in place; the grid is rebound whether or not the dialog
                // was confirmed.
                AddNewTradeTimeView window = new AddNewTradeTimeView(tmp, false);
                window.ShowDialog();

                DtgdTimeWork.ItemsSource = null;
                DtgdTimeWork.ItemsSource = list;
            }
        }

        private void EnabledDtgdTime(bool tmp)
        {
            // Toggles DtgdTime, a separate control from the DtgdTimeWork grid used elsewhere here.
            DtgdTime.IsEnabled = tmp;
        }
    }
}
