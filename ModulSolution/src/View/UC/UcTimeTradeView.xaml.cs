/*
 * Lets the user edit a list of trading time ranges in a data grid. LoadInitialSettings works on a
 * deep copy of the model's list, and SaveInitialSettings hands that copy back to the model, so
 * only saved edits reach it. The add, delete, edit and select-all handlers change the copy and
 * then rebind the grid. The main checkbox only enables or disables the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using DralaTec.Model.ModelsForRobots;

namespace ModulSolution.View.UC
{
	/// <summary>
	/// Interaction logic for UcTimeTradeView.xaml
	/// </summary>
	public partial class UcTimeTradeView
	{
        private List<TimeOpenPozModel> list = new List<TimeOpenPozModel>();

        public UcTimeTradeView()
        {
            InitializeComponent();
        }

        public void SetVisibileForRobotTest()
        {
        }

        public void SetControl()
        {
            // Brings the grid's enabled state in line with the checkbox, for example after the
            // checkbox is set in code.
            EnabledDtgdTime(ChbxIsTimeOpenNewPosition.IsChecked == true);
        }

        public void LoadInitialSettings(TimeTradeModel timeTradeModel)
        {
            // The list is deep-cloned so edits stay off the model until SaveInitialSettings.
            list = (List<TimeOpenPozModel>)ConfigTermins.DeepClone(timeTradeModel.TimeOpenPozModelslist);
            DtgdTimeWork.ItemsSource = list;
            // The checkbox starts checked if at least one loaded range has IsUse set, and
            // unchecked for an empty list.
            ChbxIsTimeOpenNewPosition.IsChecked = list.Any(time => time.IsUse);
        }

        public void SaveInitialSettings(TimeTradeModel timeTradeModel)
        {
            // Commits any row still being edited, so values typed into a cell are kept before the
            // list is stored.
            DtgdTimeWork.CommitEdit(DataGridEditingUnit.Row, true);
            // The model receives this same list instance, so later edits in the grid also change
            // the model's list.
            timeTradeModel.TimeOpenPozModelslist = list;
        }

		private void BtnDelete_OnClicktnDelete_Click(object sender, RoutedEventArgs e)
		{
			if (new DialogOkCancel("Вы уверены, что хотите удалить строки?", "Подтверждение удаления").Result != MessageBoxResult.OK)
				return;
			// The selection is copied with ToList first, because removing items while enumerating
			// SelectedItems would change that collection during the loop.
			foreach (var time in DtgdTimeWork.SelectedItems.OfType<TimeOpenPozModel>().ToList())
				list.Remove(time);
			RefreshGrid();
		}

		private void BtnAddRow_Click(object sender, RoutedEventArgs e)
		{
			var time = new TimeOpenPozModel();
			// The new object is filled by the dialog itself and is only added to the list when the
			// dialog returns true.
			var window = new AddNewTradeTimeView(time, true);
			// A cancelled dialog leaves the list unchanged.
			if (window.ShowDialog() == true)
			{
				list.Add(time);
				RefreshGrid();
			}
		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			var checkBox = (CheckBox)sender;
			foreach (var time in list)
				time.Check = Convert.ToBoolean(checkBox.IsChecked);
			RefreshGrid();
		}

		private void DtgdTimeWork_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Double-clicking does nothing unless exactly one row is selected and that row is a
			// TimeOpenPozModel.
			if (DtgdTimeWork.SelectedItems.Count != 1 || !(DtgdTimeWork.SelectedItem is TimeOpenPozModel time))
				return;
			// The selected range is edited in place.
			new AddNewTradeTimeView(time, false).ShowDialog();
			RefreshGrid();
		}

		/// <summary>
		/// A plain List raises no change notifications, so the source is reset to redraw the grid.
		/// </summary>
		private void RefreshGrid()
		{
			DtgdTimeWork.ItemsSource = null;
			DtgdTimeWork.ItemsSource = list;
		}

		private void ChbxIsTimeOpenNewPosition_OnUnchecked(object sender, RoutedEventArgs e)
		{
			EnabledDtgdTime(false);
		}

		private void ChbxIsTimeOpenNewPosition_OnChecked(object sender, RoutedEventArgs e)
		{
			EnabledDtgdTime(true);
		}

		private void EnabledDtgdTime(bool tmp)
		{
			DtgdTimeWork.IsEnabled = tmp;
		}
	}
}
