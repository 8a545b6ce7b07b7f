/*
 * Edits the settings of one limit-order instrument of a pair-trading robot. LoadParam copies the
 * robot's named parameters into combo boxes, a quantity box and two condition grids, and
 * SaveRobotParam writes the edited values into the entries of a robot with matching parameter
 * names. LoadParam must run first, since it sets the terminal and robot references that later code
 * uses and binds each grid to its own collection. Those two collections are the shared state: the
 * add, delete and edit handlers change them through the AddNewConditionPairTrade dialog, and
 * SaveRobotParam reads them back as parallel name and value lists.
 */
namespace ModulArbitrage.UserControl.PairTrade
{
    using Adapter;
    using ModulArbitrage.Models;
    using ModulArbitrage.View.PairTrade;
    using DralaTec;
    using DralaTec.Model;
    using BelbeNor.Config;
    using StyleAndControls.Controls;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class UcLimInstr2
    {
        private AllTerminals _allTerminals;
        private BaseRobotModel _infoStrategy;
        /// <summary>
        /// Holds the values read from the robot's parameters in LoadParam and serves only as the
        /// initial selections; SaveRobotParam reads the controls, not this object.
        /// </summary>
        private NewArbiInstrModel _naim;
        /// <summary>
        /// Rows of the first grid (DtgdCondition), saved as the Set_Pozition names and
        /// Set_Pozition_Value values.
        /// </summary>
        private ObservableCollection<PairTradeLimModel> _odcConditionSetPoosition;
        /// <summary>
        /// Rows of the second grid (DtgdConditionClose), saved under Condition_With_Direction and
        /// Condition_With_Direction_Value.
        /// </summary>
        private ObservableCollection<PairTradeLimModel> _odcConditionSetPozition;

        public UcLimInstr2()
        {
            // The collections are created once, before InitializeComponent. LoadParam binds them
            // to the grids and only adds to them, so calling it twice appends the rows a second
            // time.
            _naim = new NewArbiInstrModel();
            _odcConditionSetPoosition = new ObservableCollection<PairTradeLimModel>();
            _odcConditionSetPozition = new ObservableCollection<PairTradeLimModel>();

            InitializeComponent();
        }

        public void LoadParam(BaseRobotModel robot, AllTerminals absTerminal)
        {
            _allTerminals = absTerminal;
            _infoStrategy = robot;

            // Registers the script's ParamOptimization fields in the robot's list first, so the
            // switch below also sees parameters that are declared on the script but not yet in the
            // list.
            SaveRobotProperty(_infoStrategy.ScriptRobot);

            DtgdCondition.ItemsSource = _odcConditionSetPoosition;
            DtgdConditionClose.ItemsSource = _odcConditionSetPozition;

            // The name and value lists start empty, so a robot lacking these parameters loads
            // empty grids; when the parameters exist, their own lists take the place of these.
            List<string> nameVariables = new List<string>();
            List<double> values = new List<double>();

            List<string> nameVariables2 = new List<string>();
            List<double> values2 = new List<double>();

            // Each parameter is matched by NameParam and unknown names are ignored; when a name
            // repeats, the last entry wins.
            foreach (var item in robot.ParamOptimizationsRobot)
            {
                switch (item.NameParam)
                {
                    case "Market":
                        _naim.Market = item.ValueString;
                        break;
                    case "ClassCode":
                        _naim.ClassCode = item.ValueString;
                        break;
                    case "Symbol":
                        _naim.Symbol = item.ValueString;
                        break;
                    case "Direction":
                        _naim.Dir = item.ValueString;
                        break;
                    case "Qty":
                        _naim.Qty = item.ValueInt;
                        break;
                    case "TimeSlippage":
                        _naim.Slippage = item.ValueInt;
                        break;
                    case "TimeUseBrockerKotir":
                        _naim.TimeCheckPrice = item.ValueInt;
                        break;
                    case "Set_Pozition":
                        nameVariables = item.ListString;
                        break;
                    case "Set_Pozition_Value":
                        values = item.ListDouble;
                        break;
                    case "Condition_With_Direction":
                        nameVariables2 = item.ListString;
                        break;
                    case "Condition_With_Direction_Value":
                        values2 = item.ListDouble;
                        break;
                }
            }

            // Loads the class codes and preselects the first one; the saved market replaces it
            // only if that value is in the list.
            CmbxClassCode.ItemsSource = _allTerminals.GetClasscodeList();
            CmbxClassCode.SelectedIndex = 0;

            if (_naim.ClassCode != null && CmbxClassCode.Items.Contains(_naim.Market))
            {
                CmbxClassCode.SelectedValue = _naim.Market;
            }

            // With no saved market, the first class code becomes the market, which then selects
            // the security list below.
            if (CmbxClassCode.SelectedItem != null && string.IsNullOrEmpty(_naim.Market))
            {
                _naim.Market = CmbxClassCode.SelectedItem.ToString();
            }

            IList<string> secList;

            // Example: a saved market that is missing from the class list, or no market at all
            // when the class list is empty, falls back to the unfiltered security list.
            if (string.IsNullOrEmpty(_naim.Market) || !CmbxClassCode.Items.Contains(_naim.Market))
            {
                secList = _allTerminals.GetSeccodeList();
            }
            else
            {
                secList =
                    _allTerminals.GetSeccodeList(_naim.Market);
            }

            // A null security list leaves the symbol combo as it is. Otherwise the symbols are
            // sorted ascending and the first is preselected, unless the saved symbol is found
            // among them.
            if (secList != null)
            {
                CmbxSymbol.ItemsSource = secList.OrderBy(e => e);
                CmbxSymbol.SelectedIndex = 0;

                if (_naim.Symbol != null && CmbxSymbol.Items.Contains(_naim.Symbol))
                {
                    CmbxSymbol.SelectedValue = _naim.Symbol;
                }
            }

            // Direction offers only the long and short constants, with the first one as the
            // default; a saved direction is then applied on top of that default.
            CmbxDirectionLim.ItemsSource = new List<string> { CfgBelbeNor.DirectionLong, CfgBelbeNor.DirectionShort };
            CmbxDirectionLim.SelectedIndex = 0;

            if (!string.IsNullOrEmpty(_naim.Dir))
            {
                CmbxDirectionLim.SelectedItem = _naim.Dir;
            }

            QtyTextBox.Text = _naim.Qty.ToString();

            // Names and values are paired by index, so each value list must hold at least as many
            // entries as its name list; any extra values are ignored. Example: names {A, B} with
            // values {1.5, 2} give the rows A=1.5 and B=2.
            for (int i = 0; i < nameVariables.Count; i++)
            {
                _odcConditionSetPoosition.Add(new PairTradeLimModel
                {
                    Condition = nameVariables[i],
                    Value = values[i]
                });
            }

            for (int i = 0; i < nameVariables2.Count; i++)
            {
                _odcConditionSetPozition.Add(new PairTradeLimModel
                {
                    Condition = nameVariables2[i],
                    Value = values2[i]
                });
            }
        }

        /// <summary>
        /// Handles a class-code change by reloading the symbol list for the newly selected code,
        /// sorted, and selecting its first symbol. It uses _allTerminals, so it relies on LoadParam
        /// having set that field.
        /// </summary>
        private void LoadPlaza(object sender, SelectionChangedEventArgs e)
        {
            var cmbx = sender as ComboBox;
            if (cmbx == null)
            {
                return;
            }

            var secList =
                _allTerminals.GetSeccodeList(cmbx.SelectedValue.ToString());
            CmbxSymbol.ItemsSource = secList.OrderBy(e2 => e2);
            CmbxSymbol.SelectedIndex = 0;
        }

        /// <summary>
        /// Removes every selected row of the first grid. The loop runs from the last selected index
        /// down, because removing a row from the bound collection also drops it from SelectedItems,
        /// and going backwards keeps the remaining lower indices valid.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdCondition.SelectedItems.Count > 0)
            {
                for (int i = DtgdCondition.SelectedItems.Count-1; i >= 0; i--)
                {
                    var item = DtgdCondition.SelectedItems[i] as PairTradeLimModel;

                    _odcConditionSetPoosition.Remove(item);
                }
            }
        }

        /// <summary>
        /// Creates a blank row and lets the dialog fill it. The row joins the first grid only when
        /// the dialog returns true; false, or null when it closes without a result, discards it.
        /// The collection is passed as well, with true as the third argument for this grid.
        /// </summary>
        private void BtnAddCondition_Click(object sender, RoutedEventArgs e)
        {
            var md = new PairTradeLimModel();
            var addNewConditionPairTrade = new AddNewConditionPairTrade(md, _odcConditionSetPoosition, true);
            addNewConditionPairTrade.ShowDialog();
            
            if ((addNewConditionPairTrade.DialogResult ?? false))
            {
                _odcConditionSetPoosition.Add(md);
            }
        }

        /// <summary>
        /// Opens the same dialog on the selected row object itself, and only when exactly one row
        /// is selected; the dialog result is not checked and nothing is added.
        /// </summary>
        private void MnitEditRobot_Click(object sender, RoutedEventArgs e)
        {
	        if (DtgdCondition.SelectedItems.Count != 1)
	        {
				return;
	        }

	        var item = DtgdCondition.SelectedItem as PairTradeLimModel;

	        if (item == null)
	        {
				return;
	        }

	        var addNewConditionPairTrade = new AddNewConditionPairTrade(item, _odcConditionSetPoosition, true);
	        addNewConditionPairTrade.ShowDialog();
        }

        #region Доп.услов.открыт.позиции

        /// <summary>
        /// Uses the same backward removal as BtnDelete_Click, applied to the second grid and its
        /// collection.
        /// </summary>
        private void BtnDelConditionClose_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdConditionClose.SelectedItems.Count > 0)
            {
                for (int i = DtgdConditionClose.SelectedItems.Count - 1; i >= 0; i--)
                {
                    var item = DtgdConditionClose.SelectedItems[i] as PairTradeLimModel;

                    _odcConditionSetPozition.Remove(item);
                }
            }
        }

        /// <summary>
        /// Mirrors BtnAddCondition_Click for the second grid and passes false as the dialog's third
        /// argument; the explicit null check is equivalent to the ?? false test there.
        /// </summary>
        private void BtnAddConditionClose_Click(object sender, RoutedEventArgs e)
        {
            var item = new PairTradeLimModel();

            var addNewConditionPairTrade = new AddNewConditionPairTrade(item, _odcConditionSetPozition, false);
            addNewConditionPairTrade.ShowDialog();

            if ((addNewConditionPairTrade.DialogResult != null) && addNewConditionPairTrade.DialogResult.Value)
            {
                _odcConditionSetPozition.Add(item);
            }
        }

        /// <summary>
        /// Edits the single selected row of the second grid through the dialog, passing the row
        /// itself with false as the third argument.
        /// </summary>
        private void MnitEditRobot1_Click(object sender, RoutedEventArgs e)
        {
	        if (DtgdConditionClose.SelectedItems.Count != 1)
	        {
		        return;
	        }

	        var item = DtgdConditionClose.SelectedItem as PairTradeLimModel;

			if (item != null)
	        {
		        var addNewConditionPairTrade = new AddNewConditionPairTrade(item, _odcConditionSetPozition, false);
		        addNewConditionPairTrade.ShowDialog();
	        }
        }

        #endregion Доп.услов.открыт.позиции

        #region RightMousButtonClick

        /// <summary>
        /// A right-click on the first grid opens the edit dialog for the single selected row, as
        /// MnitEditRobot_Click does, but takes the grid from the sender.
        /// </summary>
        private void DtgdCondition_RightMousButtonClick(object sender, MouseButtonEventArgs e)
        {
            var dtgd = sender as DataGrid;

            if (dtgd != null && dtgd.SelectedItems.Count == 1)
			{
				var item = dtgd.SelectedItem as PairTradeLimModel;

				if (item != null)
				{
					var addNewConditionPairTrade = new AddNewConditionPairTrade(item, _odcConditionSetPoosition, true);
					addNewConditionPairTrade.ShowDialog();
				}
			}
		}

        #endregion

        #region RightMousButtonClick - Доп. услов

        /// <summary>
        /// Right-click counterpart for the second grid, matching MnitEditRobot1_Click.
        /// </summary>
        private void DtgdConditionClose_RightMousButtonClick(object sender, MouseButtonEventArgs e)
        {
            var dtgd = sender as DataGrid;

            if (dtgd == null || dtgd.SelectedItems.Count != 1)
            {
                return;
            }

            var item = dtgd.SelectedItem as PairTradeLimModel;

            if (item == null)
            {
                return;
            }

			var addNewConditionPairTrade =
                new AddNewConditionPairTrade(item, _odcConditionSetPozition, false);
            addNewConditionPairTrade.ShowDialog();
        }

        #endregion RightMousButtonClick - Доп. услов

        #region SaveRobotParam

        /// <summary>
        /// Walks the public fields of the script's runtime type by reflection and skips fields that
        /// do not hold a ParamOptimization. Each one found gets the field's name as its
        /// NameVariable. It is appended to the robot's list unless an entry with that NameVariable
        /// already exists, so repeated loads add no duplicates.
        /// </summary>
        private void SaveRobotProperty(Script script)
        {
            foreach (var prop1 in script.GetType().GetFields())
            {
                var paramOptimization = prop1.GetValue(script) as ParamOptimization;

                if (paramOptimization == null)
                {
                    continue;
                }

                paramOptimization.NameVariable = prop1.Name;

                if (_infoStrategy.ParamOptimizationsRobot.Count(e => e.NameVariable == prop1.Name) == 0)
                {
                    _infoStrategy.ParamOptimizationsRobot.Add(paramOptimization);
                }
            }
        }

        /// <summary>
        /// Writes the form back into the robot's parameters, matched by NameParam. New lists are
        /// built on every call, so the rows are captured as they stand at that moment; later edits
        /// need another call.
        /// </summary>
        public void SaveRobotParam(BaseRobotModel robot)
        {
            var totList = new List<string>();
            var totValues = new List<double>();
            var totIntValues = new List<int>();
            var controlList = new List<string>();
            var controlValues = new List<double>();
            var controlIntValues = new List<int>();


            foreach (var item in _odcConditionSetPoosition)
            {
                totList.Add(item.Condition);
                totValues.Add(item.Value);
                // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 is
                // stored as 2, 3.5 as 4 and 2.7 as 3 in the integer list beside the exact double.
                totIntValues.Add(Convert.ToInt32(item.Value));
            }

            foreach (var item in _odcConditionSetPozition)
            {
                controlList.Add(item.Condition);
                controlValues.Add(item.Value);
                controlIntValues.Add(Convert.ToInt32(item.Value));
            }


            // Market and ClassCode both take the class-code combo's value. Each combo needs a
            // selection, since ToString on a null SelectedValue throws, and QtyTextBox must hold
            // an integer or Convert.ToInt32 throws a FormatException.
            foreach (var prop in robot.ParamOptimizationsRobot)
            {
                switch (prop.NameParam)
                {
                    case "Set_Pozition":
                        prop.ListString = totList;
                        break;
                    case "Set_Pozition_Value":
                        prop.ListDouble = totValues;
                        prop.ListInt = totIntValues;
                        break;
                    case "Condition_With_Direction":
                        prop.ListString = controlList;
                        break;
                    case "Condition_With_Direction_Value":
                        prop.ListDouble = controlValues;
                        prop.ListInt = controlIntValues;
                        break;
                    case "Market":
                        prop.ValueString = CmbxClassCode.SelectedValue.ToString();
                        break;
                    case "Direction":
                        prop.ValueString = CmbxDirectionLim.SelectedValue.ToString();
                        break;
                    case "Symbol":
                        prop.ValueString = CmbxSymbol.SelectedValue.ToString();
                        break;
                    case "ClassCode":
                        prop.ValueString = CmbxClassCode.SelectedValue.ToString();
                        break;
                    case "Qty":
                        prop.ValueInt = Convert.ToInt32(QtyTextBox.Text);
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the direction currently shown in the combo, not the saved parameter. It needs a
        /// selection, which LoadParam provides by selecting the first entry.
        /// </summary>
        public string GetDirectionLim()
        {
            return CmbxDirectionLim.SelectedValue.ToString();
        }
    }
}
