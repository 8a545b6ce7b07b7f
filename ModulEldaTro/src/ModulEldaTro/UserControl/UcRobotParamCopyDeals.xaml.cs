/*
 * Edits a robot's per-instrument copy settings as rows of a grid. LoadRobotParam reads parallel
 * lists from the robot's ParamOptimizationsRobot entries, matched by NameParam, and turns each
 * index into one InstrumentSubAccountModel row. SaveRobotParam does the reverse: it rebuilds the
 * lists from the rows and assigns them back to the entries with the same names. The grid is bound
 * once, in the constructor, to the InstrumentSubAccount collection, so adds and removes show up
 * directly. LoadRobotParam must run before the add and edit handlers, because it stores the
 * terminal they pass to the instrument dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Adapter;
using ClassControlsAndStyle.Dialogs;
using ModulEldaTro.Models;
using ModulEldaTro.View;
using DralaTec;
using DralaTec.Model;

namespace ModulEldaTro.UserControl
{
	/// <summary>
	///     Interaction logic for UcRobotParamCopyDeals.xaml
	/// </summary>
	public partial class UcRobotParamCopyDeals : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Set only by LoadRobotParam and null until then.
		/// </summary>
		private BaseRobotModel _robot;
		private AllTerminals _terminal;
		private ObservableCollection<InstrumentSubAccountModel> _instrumentSubAccount;

		public ObservableCollection<InstrumentSubAccountModel> InstrumentSubAccount
		{
			// Created lazily, so the constructor's binding and later Add calls always get an
			// instance.
			get { return _instrumentSubAccount ?? (_instrumentSubAccount = new ObservableCollection<InstrumentSubAccountModel>()); }
			set
			{
				if (Equals(_instrumentSubAccount, value))
				{
					return;
				}
				_instrumentSubAccount = value;
			}
		}

		public UcRobotParamCopyDeals()
		{
			InitializeComponent();
			// The grid holds this collection instance, so rows must be changed through it to
			// appear.
			DtgdInstrumtnsAccount.ItemsSource = InstrumentSubAccount;
		}

		public void LoadRobotParam(AllTerminals terminal, BaseRobotModel robot)
		{
			List<string> masters = new List<string>();
			List<string> subs = new List<string>();
			List<string> paramName = new List<string>();
			List<string> paramType = new List<string>();
			List<double> volume = new List<double>();
			List<string> typetorg = new List<string>();
			List<int> slippage = new List<int>();
			// Each name is checked on its own, so if two entries share a name the later one wins.
			// A name with no entry leaves its list empty.
			foreach (var instrumentSub in robot.ParamOptimizationsRobot)
			{
				if (instrumentSub.NameParam == Strings.RobotType)
				{
					paramName = instrumentSub.ListString;
				}
				if (instrumentSub.NameParam == Strings.Master)
				{
					masters = instrumentSub.ListString;
				}
				if (instrumentSub.NameParam == Strings.MasterSlave)
				{
					subs = instrumentSub.ListString;
				}
				if (instrumentSub.NameParam == Strings.ComboBoxVol)
				{
					paramType = instrumentSub.ListString;
				}
				if (instrumentSub.NameParam == Strings.TotalVolume)
				{
					volume = instrumentSub.ListDouble;
				}
				if (instrumentSub.NameParam == Strings.ComboBoxTorg)
				{
					typetorg = instrumentSub.ListString;
				}
				if (instrumentSub.NameParam == Strings.RoundPrice)
				{
					slippage = instrumentSub.ListInt;
				}
			}
			// The row count comes from masters, and every other list is read at the same index.
			// Each list therefore needs at least as many items as masters, or the indexer throws:
			// with 3 masters and 2 volumes, i = 2 fails.
			for (int i = 0; i < masters.Count; i++)
			{
				InstrumentSubAccountModel sub = new InstrumentSubAccountModel
				{
					MasterInstrument = masters[i],
					SubInstrument = subs[i],
					TypeVolume = paramType[i],
					TypeTorg = typetorg[i],
					Volume = volume[i],
					Codirectional = paramName[i],
					Slippage = Convert.ToInt32(slippage[i])
				};
				// Rows are appended to what the collection already holds, so a second load adds
				// the same rows again.
				InstrumentSubAccount.Add(sub);
			}
			_robot = robot;
			_terminal = terminal;
			// SetVariableScript reads _robot, so it must come after the assignment above.
			SetVariableScript(robot.ScriptRobot);
		}

		public void SaveRobotParam(BaseRobotModel robot)
		{
			List<string> masters = new List<string>();
			List<string> subs = new List<string>();
			List<string> paramName = new List<string>();
			List<string> paramType = new List<string>();
			List<double> volume = new List<double>();
			List<string> typetorg = new List<string>();
			List<int> slippage = new List<int>();
			// Item i of every list comes from row i, which keeps the parallel layout that
			// LoadRobotParam expects.
			foreach (var instrumentSubAccountModel in InstrumentSubAccount)
			{
				masters.Add(instrumentSubAccountModel.MasterInstrument);
				subs.Add(instrumentSubAccountModel.SubInstrument);
				paramType.Add(instrumentSubAccountModel.TypeVolume);
				paramName.Add(instrumentSubAccountModel.Codirectional);
				typetorg.Add(instrumentSubAccountModel.TypeTorg);
				volume.Add(instrumentSubAccountModel.Volume);
				slippage.Add(Convert.ToInt32(instrumentSubAccountModel.Slippage));
			}
			// Fresh lists replace the old ones, and entries with other names are left as they are.
			foreach (var paramOptimization in robot.ParamOptimizationsRobot)
			{
				if (paramOptimization.NameParam == Strings.RobotType)
				{
					paramOptimization.ListString = paramName;
				}
				if (paramOptimization.NameParam == Strings.Master)
				{
					paramOptimization.ListString = masters;
				}
				if (paramOptimization.NameParam == Strings.MasterSlave)
				{
					paramOptimization.ListString = subs;
				}
				if (paramOptimization.NameParam == Strings.ComboBoxVol)
				{
					paramOptimization.ListString = paramType;
				}
				if (paramOptimization.NameParam == Strings.ComboBoxTorg)
				{
					paramOptimization.ListString = typetorg;
				}
				if (paramOptimization.NameParam == Strings.TotalVolume)
				{
					paramOptimization.ListDouble = volume;
				}
				if (paramOptimization.NameParam == Strings.RoundPrice)
				{
					paramOptimization.ListInt = slippage;
				}
			}
		}

		private void SetVariableScript(Script logic)
		{
			// GetFields() returns public fields only. Each one holding a ParamOptimization gets
			// its field name as NameVariable and is added to the robot unless an entry with that
			// NameVariable is already there, so repeated loads don't duplicate it.
			FieldInfo[] fieldInfos = logic.GetType().GetFields();
			for (int i = 0; i < fieldInfos.Length; i++)
			{
				FieldInfo fieldInfo = fieldInfos[i];
				object VariableField = fieldInfo.GetValue(logic);
				if (VariableField is ParamOptimization)
				{
					ParamOptimization paramInfo = VariableField as ParamOptimization;
					paramInfo.NameVariable = fieldInfo.Name;
					if (_robot.ParamOptimizationsRobot.Count(x => x.NameVariable == fieldInfo.Name) == 0)
					{
						_robot.ParamOptimizationsRobot.Add(paramInfo);
					}
				}
			}
		}

		private void Button_AddRow_Click(object sender, RoutedEventArgs e)
		{
			InstrumentSubAccountModel sub = new InstrumentSubAccountModel();
			AddNewInstrToSubAccount instrWindow = new AddNewInstrToSubAccount(_terminal, sub);
			// The dialog fills the new model, and the row is kept only on a true result.
			if (instrWindow.ShowDialog() == true)
			{
				InstrumentSubAccount.Add(sub);
			}
		}

		private void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			if (DtgdInstrumtnsAccount.SelectedItems.Count > 0)
			{
				DialogOkCancel dialog = new DialogOkCancel(Strings.Delete_youAar_sure, Strings.Delete);
				if (dialog.Result == MessageBoxResult.OK)
				{
					// загружаем список выбранных строк
					for (int i = DtgdInstrumtnsAccount.SelectedItems.Count - 1; i >= 0; i--)
					{
						// The loop runs from the last index down, because removing a row from the
						// source also drops it from SelectedItems, and that would shift any higher
						// indices.
						InstrumentSubAccountModel sub = DtgdInstrumtnsAccount.SelectedItems[i] as InstrumentSubAccountModel;
						InstrumentSubAccount.Remove(sub);
					}
				}
			}
			else
			{
				new DialogMessage(Strings.ChooseInstrumentForDelete, Strings.Delete);
			}
		}


		private void DtgdInstrumtnsAccount_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var item = sender as DataGrid;
			if (item != null)
			{
				if (item.SelectedItem != null)
				{
					var selectedItem = item.SelectedItem as InstrumentSubAccountModel;
					if (selectedItem != null)
					{
						// The dialog gets the row object itself, not a copy, and its result is not
						// checked.
						AddNewInstrToSubAccount instrWindow = new AddNewInstrToSubAccount(_terminal, selectedItem);
						instrWindow.ShowDialog();
					}
				}
			}
		}
	}
}
