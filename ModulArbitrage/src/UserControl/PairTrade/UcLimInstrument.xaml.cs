/*
 * Edits one traded instrument's entries in a robot's parameter list through a WPF control.
 * LoadParam first registers each ParamOptimization held in a public field of the robot's script.
 * It then matches list entries by their NameParam text and copies their values into a working
 * NewArbiInstrModel or straight into text boxes, fills the class and symbol combo boxes from the
 * terminal and selects the stored choices. SaveRobotParam reverses that mapping and writes the
 * controls back into the list. LoadParam must run first, because it sets the terminal that the
 * class selection handler queries and fills the combo boxes that SaveRobotParam reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ModulArbitrage.Models;
using DralaTec;
using DralaTec.Model;
using Adapter;
using BelbeNor.Config;

namespace ModulArbitrage.UserControl.PairTrade
{
    /// <summary>
    /// Logica di interazione per UcLimInstrument.xaml
    /// </summary>
    public partial class UcLimInstrument : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Terminal that LoadParam sets and that later supplies class and symbol lists, including
        /// when the class selection changes.
        /// </summary>
        private AllTerminals _MyTerminal;
        private BaseRobotModel _baseRobotModel;
        /// <summary>
        /// Holds the values read in LoadParam until they are pushed into controls; it is created in
        /// the constructor so LoadParam can assign to it.
        /// </summary>
        private NewArbiInstrModel _Instr; 

        public UcLimInstrument()
        {
            _Instr = new NewArbiInstrModel();
            InitializeComponent();
        }


        public void LoadParam(BaseRobotModel robot, AllTerminals absTerminal )
        {
            _MyTerminal = absTerminal;
            _baseRobotModel = robot;

            // Runs before the loop so that parameters declared only on the script are already in
            // the list and can feed the controls below.
            ScriptRealiz(_baseRobotModel.ScriptRobot);

            // A name that matches no branch is ignored, and a name that appears twice ends with
            // the later entry's value.
            foreach (ParamOptimization item in robot.ParamOptimizationsRobot)
            {
                if (item.NameParam == "Глубина проскальзывания")
                {
                    _Instr.Slippage = item.ValueInt;
                }
                if (item.NameParam == "Опережение проскальзывания")
                {
                    TxbxDevationLimClose.Text = item.ValueInt.ToString();
                }
                if (item.NameParam == "Мин спрэд")
                {
                    TxbxMinSpread.Text = item.ValueInt.ToString();
                }
                if (item.NameParam == "Дельта спрэда")
                {
                    TxbxIgnoreSpread.Text = item.ValueInt.ToString();
                }
                if (item.NameParam == "Дельта спрэда закр")
                {
                    TxbxIgnoreSpreadClose.Text = item.ValueInt.ToString();
                }
                if (item.NameParam == "Интервал прайс ов")
                {
                    _Instr.TimeCheckPrice = item.ValueInt;
                }
                if (item.NameParam == "Макс объем открытия")
                {
                    TxbxMaxVol.Text = item.ValueInt.ToString();
                }
                if (item.NameParam == "Класскод")
                {
                    _Instr.ClassCode =item.ValueString;
                }
                if (item.NameParam == "Макс объем закрытия")
                {
                    TxbxMaxVolClose.Text = item.ValueInt.ToString();
                }
                if (item.NameParam == "Тикер")
                {
                    _Instr.Symbol = item.ValueString;
                }
                if (item.NameParam == "Направление")
                {
                    _Instr.Dir = item.ValueString;
                }
                if (item.NameParam == "Количество")
                {
                    _Instr.Qty = item.ValueInt;
                }
                if (item.NameParam == "РТС")
                {
                    _Instr.Market = item.ValueString;
                }
            }
            //берем классы
            CmbxClassCode.ItemsSource = _MyTerminal.GetClasscodeList();
            CmbxClassCode.SelectedIndex = 0;

            // The stored market is selected only if the terminal reports it as a class; otherwise
            // the first class from index 0 stays selected.
            if (_Instr.ClassCode != null && CmbxClassCode.Items.Contains(_Instr.Market))
            {
                CmbxClassCode.SelectedValue = _Instr.Market;
            }

            // With no stored market, the selected class becomes the market, so the symbol lookup
            // below is filtered by it.
            if (CmbxClassCode.SelectedItem != null && string.IsNullOrEmpty(_Instr.Market))
            {
                _Instr.Market = CmbxClassCode.SelectedItem.ToString();
            }

            // берем бумаги по классу
            IList<string> secList;
            // If the market is not one of the listed classes, the full unfiltered symbol list is
            // loaded instead.
            if (!string.IsNullOrEmpty(_Instr.Market) && CmbxClassCode.Items.Contains(_Instr.Market))
            {
                secList = _MyTerminal.GetSeccodeList(_Instr.Market);
            }
            else
            {
                secList = _MyTerminal.GetSeccodeList();
            }
            // A null list leaves the symbol box unfilled.
            if (secList != null)
            {
                // Symbols are sorted in ordinal-free default string order before the first one is
                // preselected.
                CmbxSymbol.ItemsSource = secList.OrderBy(p => p);
                CmbxSymbol.SelectedIndex = 0;

                if (_Instr.Symbol != null && CmbxSymbol.Items.Contains(_Instr.Symbol))
                {
                    CmbxSymbol.SelectedValue = _Instr.Symbol;
                }
            }

            // Slippage goes to the text box only after the loop, so it comes from _Instr rather
            // than directly from the list entry.
            TxbxDevationLim.Text = _Instr.Slippage.ToString();

            // The direction box always offers just the long and short values from CfgBelbeNor,
            // starting on the first.
            CmbxDirectionLim.ItemsSource = new List<string> { CfgBelbeNor.DirectionLong, CfgBelbeNor.DirectionShort };
            CmbxDirectionLim.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(_Instr.Dir))
            {
                CmbxDirectionLim.SelectedItem = _Instr.Dir;
            }

            // The price-check interval is likewise pushed from _Instr after the loop.
            TxbxFrequencyCheckPriceSecond.Text = _Instr.TimeCheckPrice.ToString();

            TxbxQty.Text = _Instr.Qty.ToString();
        }

        /// <summary>
        /// перебираем все атрибуты скрипта через рефлексию, ставим оптимизаторы
        /// </summary>
        void ScriptRealiz(Script a)
        {
            // GetFields without binding flags returns only public fields, so private script fields
            // are not scanned.
            System.Reflection.FieldInfo[] fis = a.GetType().GetFields();
            for (int i = 0; i < fis.Length; i++)
            {
                object o = fis[i].GetValue(a);
                // The as cast also accepts values of types derived from ParamOptimization; null
                // fields and other types are skipped.
                ParamOptimization item = o as ParamOptimization;
                if (item != null)
                {
                    // The field name becomes the item's NameVariable even when the item is not
                    // added.
                    item.NameVariable = fis[i].Name;
                    // Items are added only when no entry with the same NameVariable exists, so
                    // calling LoadParam again does not duplicate them.
                    if (_baseRobotModel.ParamOptimizationsRobot.Count(p => p.NameVariable == fis[i].Name) == 0)
                    {
                        _baseRobotModel.ParamOptimizationsRobot.Add(item);
                    }
                }
            }
        }

        //сохраняем значения, которые ввели
        public void SaveRobotParam(BaseRobotModel robot)
        {
            // Each numeric text box must hold an integer text, or Convert.ToInt32 throws
            // FormatException, and each combo box needs a selected item for ToString to be called
            // on it.
            foreach (ParamOptimization item in robot.ParamOptimizationsRobot)
            {
                if (item.NameParam == "Количество")
                {
                    item.ValueInt = Convert.ToInt32(TxbxQty.Text);
                }
                if (item.NameParam == "Глубина проскальзывания")
                {
                    item.ValueInt = Convert.ToInt32(TxbxDevationLim.Text);
                }
                if (item.NameParam == "Опережение проскальзывания")
                {
                    item.ValueInt = Convert.ToInt32(TxbxDevationLimClose.Text);
                }
                if (item.NameParam == "Мин спрэд")
                {
                    item.ValueInt = Convert.ToInt32(TxbxMinSpread.Text);
                }
                if (item.NameParam == "Дельта спрэда")
                {
                    item.ValueInt = Convert.ToInt32(TxbxIgnoreSpread.Text);
                }
                if (item.NameParam == "Дельта спрэда закр")
                {
                    item.ValueInt = Convert.ToInt32(TxbxIgnoreSpreadClose.Text);
                }
                if (item.NameParam == "Интервал прайс ов")
                {
                    item.ValueInt = Convert.ToInt32(TxbxFrequencyCheckPriceSecond.Text);
                }
                if (item.NameParam == "Макс объем открытия")
                {
                    item.ValueInt = Convert.ToInt32(TxbxMaxVol.Text);
                }
                if (item.NameParam == "Макс объем закрытия")
                {
                    item.ValueInt = Convert.ToInt32(TxbxMaxVolClose.Text);
                }
                if (item.NameParam == "Тикер")
                {
                    item.ValueString = CmbxSymbol.SelectedItem.ToString();
                }
                // Both "Класскод" and "РТС" take their value from the same class combo box
                // selection.
                if (item.NameParam == "Класскод")
                {
                    item.ValueString = CmbxClassCode.SelectedItem.ToString();
                }
                if (item.NameParam == "Направление")
                {
                    item.ValueString = CmbxDirectionLim.SelectedItem.ToString();
                }
                if (item.NameParam == "РТС")
                {
                    item.ValueString = CmbxClassCode.SelectedItem.ToString();
                }
            }
        }

        /// <summary>
        /// Returns the text of the selected direction and expects the direction box to have a
        /// selection.
        /// </summary>
        public string GetDirectionLim()
        {
            return CmbxDirectionLim.SelectedItem.ToString();
        }


        private void CmbxClassCode_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Reads the selection from the sender and expects both a selected item and a
                // terminal already set by LoadParam.
                IList<string> secCodeList = _MyTerminal.GetSeccodeList(comboBox.SelectedItem.ToString());
                // When the terminal returns no list, the previous symbols stay in the box.
                if (secCodeList == null) return;
                CmbxSymbol.ItemsSource = secCodeList.OrderBy(p => p);
                // A new class always resets the symbol choice to the first symbol in sorted order.
                CmbxSymbol.SelectedIndex = 0;
            }
        }
    }
}
