/*
 * Keeps an editable grid of pair-trade instruments and moves it to and from a robot's optimization
 * parameters. LoadParam must run first: it binds the grid to the backing collection and stores the
 * robot and terminals. It then registers any ParamOptimization fields found by reflection on the
 * robot's script and rebuilds one row per index from six parallel lists, matched by parameter
 * name. SaveRobotParam goes the other way and writes each column back as a new list. Click
 * handlers add, remove or edit rows through a modal dialog that gets the same terminal set.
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
using DralaTec;
using ModulArbitrage.Models;
using DralaTec.Model;
using ModulArbitrage.View.PairTrade;
using Adapter;

namespace ModulArbitrage.UserControl.PairTrade
{
    /// <summary>
    /// Логика взаимодействия для UcRobotPairTradeInstruments.xaml
    /// </summary>
    public partial class UcRobotPairTradeInstruments: System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Single source of rows for the grid, the save method and the two column readers, so any
        /// change here shows in all of them.
        /// </summary>
        private ObservableCollection<NewArbiInstrModel> _collectionnewInstrs;
        private AllTerminals _absTerm;
        private BaseRobotModel _robot;
        private NewArbiInstrModel _dialogInstrument;
        
        public UcRobotPairTradeInstruments()
        {
            InitializeComponent();
            _dialogInstrument = new NewArbiInstrModel();
            _collectionnewInstrs = new ObservableCollection<NewArbiInstrModel>();
        }

         

        public void LoadParam(BaseRobotModel robot, AllTerminals absTerminal)
        {
            // The collection is observable, so rows added or removed later appear in the grid
            // without rebinding.
            DtgdInstr.ItemsSource = _collectionnewInstrs;
            _robot = robot;
            _absTerm = absTerminal;
            // Runs before the lookup loop so that parameters declared as script fields are already
            // in the robot's list when they are searched by name.
            SetRobotParams(_robot.ScriptRobot);
            List<string> listMark = new List<string>();
            List<string> listCode = new List<string>();
            List<string> listSymbol = new List<string>();
            List<double> listQuant = new List<double>();
            List<string> listDirMarket = new List<string>();
            List<int> listSlippage = new List<int>();

            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                // The lists are taken by reference, not copied. If two parameters share a name,
                // the later one wins.
                if (param.NameParam == NewInstrument.ListMarket) { listMark = param.ListString; continue; }
                else if (param.NameParam == NewInstrument.ListClassCode) { listCode =param.ListString;  continue; }
                else if (param.NameParam == NewInstrument.ListSymbol) { listSymbol =param.ListString;  continue; }
                else if (param.NameParam == NewInstrument.ListQunatity) { listQuant =param.ListDouble;  continue; }
                else if (param.NameParam == NewInstrument.ListDirMarket) { listDirMarket =param.ListString;  continue; }
                else if (param.NameParam == NewInstrument.ListSlippage) { listSlippage = param.ListInt; continue; }                
            }
            
            try
            {
                // The market list sets the row count. With 2 markets and only 1 class code, row 0
                // is added, then listCode[1] throws and the empty catch ends the loop, keeping one
                // row. With no market parameter at all, no rows are built.
                for (int i = 0; i < listMark.Count; i++)
                {
                    NewArbiInstrModel instr = new NewArbiInstrModel();
                    instr.Market = listMark[i];
                    instr.ClassCode = listCode[i];
                    instr.Symbol = listSymbol[i];
                    instr.Dir = listDirMarket[i];
                    instr.Qty = listQuant[i];
                    instr.Slippage = listSlippage[i];
                    _collectionnewInstrs.Add(instr);
                }
            }
            catch
            {
            }
        }

         
        // построение переменных скрипта в встроенной таблице параметров ТС
        private void SetRobotParams(Script scr)
        {
            // Type.GetFields() returns only public fields, so private script fields are never
            // registered.
            FieldInfo[] fields = scr.GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                object paramOpt = fields[i].GetValue(scr);
                if (paramOpt is ParamOptimization)
                {
                    ParamOptimization param = paramOpt as ParamOptimization;
                    // The field name is written onto the parameter object even when an entry with
                    // that name is already registered.
                    param.NameVariable = fields[i].Name;
                    // Adds a parameter only when no entry has this variable name, so calling
                    // LoadParam again does not create duplicates.
                    if (_robot.ParamOptimizationsRobot.Count(e => e.NameVariable == fields[i].Name) == 0)
                    {
                        _robot.ParamOptimizationsRobot.Add(param);
                    }
                }
            }
        }

        public void SaveRobotParam(BaseRobotModel robot)
        {
            // Builds fresh lists on each save, so the parameters get new list objects rather than
            // having their old ones changed.
            List<string> listMark = new List<string>();
            List<string> listCode = new List<string>();
            List<string> listSymbol = new List<string>();
            List<double> listQuant = new List<double>();
            List<string> listDirMarket = new List<string>();
            List<int> listSlipage = new List<int>(); 

            foreach (NewArbiInstrModel i in _collectionnewInstrs)
            {
                listMark.Add(i.Market);
                listCode.Add(i.ClassCode);
                listSymbol.Add(i.Symbol);
                listQuant.Add(i.Qty);
                listDirMarket.Add(i.Dir);
                listSlipage.Add(i.Slippage);
            }

            // Every column is filled in grid order, so index i refers to the same row in all six
            // lists. A column with no matching parameter is silently not saved.
            foreach (ParamOptimization param in robot.ParamOptimizationsRobot)
            {
                if (param.NameParam == NewInstrument.ListMarket)  param.ListString = listMark;
                if (param.NameParam == NewInstrument.ListClassCode) param.ListString = listCode;
                if (param.NameParam == NewInstrument.ListSymbol) param.ListString = listSymbol;
                if (param.NameParam == NewInstrument.ListDirMarket)  param.ListString = listDirMarket;
                if (param.NameParam == NewInstrument.ListQunatity) param.ListDouble = listQuant;
                if (param.NameParam == NewInstrument.ListSlippage) param.ListInt = listSlipage;
            }
        }
        /// работа с объектами инструментов торговой системы        
        public List<string> GetDirectionMarket()
        {
            // Values follow the current row order, one per row, and the list is empty when there
            // are no rows.
            List<string> list = new List<string>();
            foreach (var o in _collectionnewInstrs)
            {
                list.Add(o.Dir);
            }
            return list;
        }

        public List<string> GetSymbolMarket()
        {
            List<string> list = new List<string>();
            foreach (var o in _collectionnewInstrs)
            {
                list.Add(o.Symbol);
            }
            return list;
        }


        #region User click

//////// здесь обрабатываем пользовательские клики        
        private void AddInstr(object sender, RoutedEventArgs e)
        {
            NewArbiInstrModel newInstrModel = new NewArbiInstrModel();
            AddNewInstrPairTrade addInstruments = new AddNewInstrPairTrade(_absTerm, newInstrModel);
            addInstruments.ShowDialog();
            bool? dialogResult = addInstruments.DialogResult;
            // A new row is added only on an explicit true result. Cancelling or closing the dialog
            // drops the model.
            if (dialogResult != null && (bool)dialogResult == true)
            {
                _collectionnewInstrs.Add(newInstrModel); 
            }
            
        }

        private void DelInstr(object sender, RoutedEventArgs e)
        {
            // Walks the selection from the last index down. Removing a row from the collection
            // also shrinks SelectedItems, and this order keeps the indices still to visit valid.
            int curCell = DtgdInstr.SelectedItems.Count - 1;

            while (curCell >= 0)
            {
                NewArbiInstrModel deleteDataModel = DtgdInstr.SelectedItems[curCell] as NewArbiInstrModel;

                if (deleteDataModel != null)
                    _collectionnewInstrs.Remove(deleteDataModel);

                curCell--;
            }
        }


        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGrid grid = sender as DataGrid;

            if (grid == null) return;
            // Acts only when exactly one row is selected, and ignores double-clicks on a multiple
            // selection.
            if (grid.SelectedItems.Count == 1)
            {
                NewArbiInstrModel dialogInstr = grid.SelectedItem as NewArbiInstrModel;


                if (dialogInstr != null)
                {
                    // Passes the row object itself with no copy, and ignores the dialog result, so
                    // whatever the dialog writes into it remains even after a cancel.
                    AddNewInstrPairTrade addInstr = new AddNewInstrPairTrade(_absTerm, dialogInstr);
                    addInstr.ShowDialog();
                }
            }
        }

        private void EditRow_Click(object sender, RoutedEventArgs e)
        {
            NewArbiInstrModel p = DtgdInstr.SelectedItem as NewArbiInstrModel;

            if (p == null) return;
            // Uses the same single-row rule as the double-click handler, but reads the selection
            // from DtgdInstr instead of the event sender.
            if (DtgdInstr.SelectedItems.Count == 1)
            {
                AddNewInstrPairTrade addInstr = new AddNewInstrPairTrade(_absTerm, p);
                addInstr.ShowDialog();
            }
        }
        
        #endregion
    }
}
