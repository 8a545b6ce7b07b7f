/*
 * Shows a robot's arbitrage instruments in a grid and writes them back into the robot's
 * parameters. LoadParam first registers each ParamOptimization field of the robot's script. It
 * then finds nine parallel lists by parameter name and joins them by index into NewArbiInstrModel
 * rows in the shared observable collection. SaveRobotParam reverses this: it splits the rows back
 * into nine new lists and assigns each to the parameter name it was read from, so a load followed
 * by a save keeps every list under its original parameter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using ModulArbitrage.Models;
using DralaTec;
using DralaTec.Model;

namespace ModulArbitrage.UserControl.Arbitrage
{
    /// <summary>
    ///     Логика взаимодействия для UcRobotArbitrageInstruments.xaml
    /// </summary>
    public partial class UcRobotArbitrageInstruments : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Rows shown in DtgdInstr. The collection is created once in the constructor and never
        /// replaced, so the grid binding set in LoadParam stays valid and later additions appear at
        /// once.
        /// </summary>
        private ObservableCollection<NewArbiInstrModel> _instrModels;
        private AbstractTerminal _absTerminal;
        /// <summary>
        /// Robot whose script fields CreateParamRobot adds to the parameter list; it must be set
        /// before that call.
        /// </summary>
        private BaseRobotModel _baseRobotModel;

        public UcRobotArbitrageInstruments()
        {
            InitializeComponent();
            _instrModels = new ObservableCollection<NewArbiInstrModel>();
        }

        public void LoadParam(BaseRobotModel robot, AbstractTerminal absTerminal)
        {
            _absTerminal = absTerminal;
            _baseRobotModel = robot;
            // Binding the observable collection means rows added below appear without rebinding.
            // The collection is not cleared here, so calling LoadParam again appends to the rows
            // already present.
            DtgdInstr.ItemsSource = _instrModels;

            // Runs before the parameter scan so that script fields not yet in the robot's list are
            // included by the loop below.
            CreateParamRobot(_baseRobotModel.ScriptRobot);

            //Add Instruments
            List<string> group = new List<string>();
            List<string> market = new List<string>();
            List<string> clCode = new List<string>();
            List<string> symbol = new List<string>();
            List<string> dir = new List<string>();
            List<double> qty = new List<double>();
            List<int> slid = new List<int>();
            List<double> timePrice = new List<double>();
            List<string> tag = new List<string>();


            // Matches by NameParam, and if two parameters share a name the later one wins. The
            // pairing of parameter names to lists here is mirrored exactly in SaveRobotParam.
            foreach (ParamOptimization paramOpt in robot.ParamOptimizationsRobot)
            {
                if (paramOpt.NameParam == "InstrumentClassCodeP")
                {
                    group = paramOpt.ListString;
                }
                else if (paramOpt.NameParam == "InstrumentSymbolP")
                {
                    market = paramOpt.ListString;
                }
                else if (paramOpt.NameParam == "InstrumentTypeP")
                {
                    clCode = paramOpt.ListString;
                }
                else if (paramOpt.NameParam == "InstrumentSecCodeP")
                {
                    symbol = paramOpt.ListString;
                }
                else if (paramOpt.NameParam == "InstrumentDirP")
                {
                    dir = paramOpt.ListString;
                }
                else if (paramOpt.NameParam == "InstrumentQtyP")
                {
                    qty = paramOpt.ListDouble;
                }
                else if (paramOpt.NameParam == "InstrumentSlippageP")
                {
                    slid = paramOpt.ListInt;
                }
                else if (paramOpt.NameParam == "InstrumentTimeCheckPriceP")
                {
                    timePrice = paramOpt.ListDouble;
                }
                else if (paramOpt.NameParam == "InstrumentTagP")
                {
                    tag = paramOpt.ListString;
                }
            }

            // Add rows to grid
            try
            {
                // The market list sets the row count and every other list is read at the same
                // index. Example: market has 3 entries and tag has 2. Rows 0 and 1 are added,
                // tag[2] throws, the catch ends the loop, and the grid keeps 2 rows.
                for (int i = 0; i < market.Count; i++)
                {
                    NewArbiInstrModel model = new NewArbiInstrModel();

                    model.Group = group[i];
                    model.Market = market[i];
                    model.ClassCode = clCode[i];
                    model.Symbol = symbol[i];
                    model.Dir = dir[i];
                    model.Qty = qty[i];
                    model.Slippage = slid[i];
                    model.TimeCheckPrice = timePrice[i];
                    model.Tag = tag[i];
                    _instrModels.Add(model);
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Uses reflection to add each script field holding a ParamOptimization to the robot's
        /// list, unless a parameter with that field name is already listed, so repeated calls add
        /// no duplicates.
        /// </summary>
        private void CreateParamRobot(Script script)
        {
            // GetFields with no flags returns only public instance and static fields.
            FieldInfo[] iFieldInfo = script.GetType().GetFields();
            foreach (FieldInfo field in iFieldInfo)
            {
                ParamOptimization count = null;
                // Fields of other types, and ParamOptimization fields that are null, leave count
                // null and are skipped.
                if (field.GetValue(script) is ParamOptimization) count = (ParamOptimization) field.GetValue(script);

                if (count == null) continue;
                // The field name is written onto the parameter before the duplicate check, so even
                // a skipped object gets its NameVariable set.
                count.NameVariable = field.Name;
                if (_baseRobotModel.ParamOptimizationsRobot.Count(a => a.NameVariable == field.Name) != 0) continue;
                _baseRobotModel.ParamOptimizationsRobot.Add(count);
            }
        }

        /// <summary>
        /// Builds fresh lists from the grid rows in their current order and assigns them to the
        /// matching parameters of the given robot, replacing the old list objects. Parameters whose
        /// name is not matched are left untouched.
        /// </summary>
        public void SaveRobotParam(BaseRobotModel robot)
        {
            List<string> group = new List<string>();
            List<string> market = new List<string>();
            List<string> clCode = new List<string>();
            List<string> symbol = new List<string>();
            List<string> dir = new List<string>();
            List<double> qty = new List<double>();
            List<int> slid = new List<int>();
            List<double> timePrice = new List<double>();
            List<string> tag = new List<string>();

            // Row i fills index i of every list, so all nine lists end up the same length as the
            // collection.
            foreach (var o in _instrModels)
            {
                group.Add(o.Group);
                market.Add(o.Market);
                clCode.Add(o.ClassCode);
                symbol.Add(o.Symbol);
                dir.Add(o.Dir);
                qty.Add(o.Qty);
                slid.Add(o.Slippage);
                timePrice.Add(o.TimeCheckPrice);
                tag.Add(o.Tag);
            }

            foreach (ParamOptimization paramOpt in robot.ParamOptimizationsRobot)
            {
                if (paramOpt.NameParam == "InstrumentClassCodeP")
                {
                    paramOpt.ListString = group;
                }
                else if (paramOpt.NameParam == "InstrumentSymbolP")
                {
                    paramOpt.ListString = market;
                }
                else if (paramOpt.NameParam == "InstrumentTypeP")
                {
                    paramOpt.ListString = clCode;
                }
                else if (paramOpt.NameParam == "InstrumentSecCodeP")
                {
                    paramOpt.ListString = symbol;
                }
                else if (paramOpt.NameParam == "InstrumentDirP")
                {
                    paramOpt.ListString = dir;
                }
                else if (paramOpt.NameParam == "InstrumentQtyP")
                {
                    // Quantity and price check time both go into ListDouble, each on its own
                    // parameter object.
                    paramOpt.ListDouble = qty;
                }
                else if (paramOpt.NameParam == "InstrumentSlippageP")
                {
                    paramOpt.ListInt = slid;
                }
                else if (paramOpt.NameParam == "InstrumentTimeCheckPriceP")
                {
                    paramOpt.ListDouble = timePrice;
                }
                else if (paramOpt.NameParam == "InstrumentTagP")
                {
                    paramOpt.ListString = tag;
                }
            }
        }

        private void ButtonAddRow_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void DtgdInstr_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
