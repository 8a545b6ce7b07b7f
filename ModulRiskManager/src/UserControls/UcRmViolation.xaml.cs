/*
 * Edits a robot's risk-manager violation rules as rows in a grid, and converts those rows to and
 * from the robot's named optimization parameters. LoadParam takes one parallel list per field from
 * the parameters and zips them into RmViolationModel rows. SaveParam splits the rows back into
 * parallel lists and assigns them to the same parameter names. The grid is bound to one
 * ObservableCollection, so rows added, removed or loaded through it show up in the grid at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ModulRiskManager.Models;
using ModulRiskManager.View;
using DralaTec.Model;

namespace ModulRiskManager.UserControls
{
	/// <summary>
	/// Логика взаимодействия для UcRmViolation.xaml
	/// </summary>
	public partial class UcRmViolation
	{
		/// <summary>
		/// The grid's ItemsSource and the only store of rows; LoadParam appends to it, SaveParam
		/// reads it, and the buttons add and remove through it.
		/// </summary>
		private ObservableCollection<RmViolationModel> _rmViolationsModelList;

		public UcRmViolation()
		{
			_rmViolationsModelList = new ObservableCollection<RmViolationModel>();
			InitializeComponent();
			// Bound after InitializeComponent, because DtgdViolation exists only once the XAML is
			// loaded.
			DtgdViolation.ItemsSource = _rmViolationsModelList;
		}

		private void DtgdViolation_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var dtgdViolation = sender as DataGrid;
			var violation = dtgdViolation?.SelectedItem as RmViolationModel;

			if (violation != null)
			{
				// The selected row object itself is passed to the dialog, and the dialog result is
				// not checked, so the row stays in the list whatever the dialog returns.
				var editWindow = new AddNewViolation(violation);
				editWindow.ShowDialog();
			}
		}

		private void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			var dtgdRiskViolation = DtgdViolation;
			if (dtgdRiskViolation == null || dtgdRiskViolation.SelectedItem == null)
			{
				return;
			}
			// Only a single selection is removed; with two or more rows selected, nothing is
			// deleted.
			if (dtgdRiskViolation.SelectedItems.Count == 1)
			{
				var violation = dtgdRiskViolation.SelectedItem as RmViolationModel;
				_rmViolationsModelList.Remove(violation);
			}
		}

		private void Button_AddRow_Click(object sender, RoutedEventArgs e)
		{
			var violation = new RmViolationModel();
			// ShowDialog returns bool?, so the check against true treats both false and null as
			// cancel, and the new model is then discarded.
			var result = new AddNewViolation(violation).ShowDialog();

			if (result == true)
			{
				_rmViolationsModelList.Add(violation);
			}
		}

		public void LoadParam(BaseRobotModel robot)
		{
			List<int> numbers = new List<int>();
			List<string> actions = new List<string>();
			List<int> pauses = new List<int>();
			List<double> decreaseLimits = new List<double>();
			List<int> decreasePeriods = new List<int>();
			List<bool> closePositions = new List<bool>();
			var isRunList = new List<bool>();

			// A parameter whose name matches none of these is skipped, and any list whose name is
			// not found stays empty.
			foreach (var parameter in robot.ParamOptimizationsRobot)
			{
				if (parameter.NameParam == "ЧислоНарушений")
				{
					numbers = parameter.ListInt;
				}

				if (parameter.NameParam == "ДействиеПриНарушении")
				{
					actions = parameter.ListString;
				}

				if (parameter.NameParam == "ПаузаДействия")
				{
					pauses = parameter.ListInt;
				}

				if (parameter.NameParam == "СнижениеЛимита")
				{
					decreaseLimits = parameter.ListDouble;
				}

				if (parameter.NameParam == "СнижениеЛимитаПериод")
				{
					decreasePeriods = parameter.ListInt;
				}

				if ( parameter.NameParam == "ЗакрыватьПозиции")
				{
					closePositions = parameter.ListBool;
				}

				if (parameter.NameParam == "ТекущаяЧислоНарушений")
				{
					// The current violation count is a single value shown in the text box, not a
					// per-row list.
					TxbxCurNumberViolation.Text = Convert.ToString(parameter.ValueInt);
				}
				if (parameter.NameParam == "ЗапускРискМенеджера")
				{
					isRunList = parameter.ListBool;
				}
			}

			// The row count comes only from the ЗапускРискМенеджера list, and every other list is
			// read at the same index, so each must hold at least that many entries. Rows are
			// appended to existing ones, so two loads give duplicate rows.
			for (int i = 0; i < isRunList.Count; i++)
			{
				var violation = new RmViolationModel();
				violation.NumberViolation = numbers[i];
				violation.ActionVioaltion = actions[i];
				violation.Pausa = pauses[i];
				violation.DecreaseLimit = decreaseLimits[i];
				violation.PeriodDecreaseLimit = decreasePeriods[i];
				violation.ClosePos = closePositions[i];
				violation.IsRun = isRunList[i];
				_rmViolationsModelList.Add(violation);
			}
		}

		public void SaveParam(BaseRobotModel robot)
		{
			List<int> numbers = new List<int>();
			List<int> pauses = new List<int>();
			List<int> decreasePeriods = new List<int>();
			List<string> actions = new List<string>();
			List<double> decreaseLimits = new List<double>();
			List<bool> closePositions = new List<bool>();
			List<bool> isRunList = new List<bool>();

			// Each row adds one entry to every list at the same index, which keeps the lists
			// parallel for LoadParam; for example, three rows give seven lists of three entries
			// each.
			foreach (var violation in _rmViolationsModelList)
			{
				numbers.Add(violation.NumberViolation);
				actions.Add(violation.ActionVioaltion);
				pauses.Add(violation.Pausa);
				decreaseLimits.Add(violation.DecreaseLimit);
				decreasePeriods.Add(violation.PeriodDecreaseLimit);
				closePositions.Add(violation.ClosePos);
				isRunList.Add(violation.IsRun);
			}
			foreach (var parameter in robot.ParamOptimizationsRobot)
			{
				// Parameters with other names are left unchanged, and each matching parameter
				// receives the list built above itself.
				if (parameter.NameParam == "ЧислоНарушений")
				{
					parameter.ListInt = numbers;
				}
				if (parameter.NameParam == "ДействиеПриНарушении")
				{
					parameter.ListString = actions;
				}
				if (parameter.NameParam == "ПаузаДействия")
				{
					parameter.ListInt = pauses;
				}
				if (parameter.NameParam == "СнижениеЛимита")
				{
					parameter.ListDouble = decreaseLimits;
				}
				if (parameter.NameParam == "СнижениеЛимитаПериод")
				{
					parameter.ListInt = decreasePeriods;
				}
				if (parameter.NameParam == "ЗакрыватьПозиции")
				{
					parameter.ListBool = closePositions;
				}
				if (parameter.NameParam == "ТекущаяЧислоНарушений")
				{
					// Empty, non-numeric or out-of-range text keeps the current value, as in
					// UcRmProfitLoss2, instead of aborting the robot's save halfway.
					int curNumber;
					if (int.TryParse(TxbxCurNumberViolation.Text, out curNumber))
						parameter.ValueInt = curNumber;
				}
				if (parameter.NameParam == "ЗапускРискМенеджера")
				{
					parameter.ListBool = isRunList;
				}
			}
		}
	}
}
