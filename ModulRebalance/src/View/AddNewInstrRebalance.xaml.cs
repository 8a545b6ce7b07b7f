/*
 * Dialog for choosing an instrument symbol: the constructor builds a sorted list of upper-cased
 * symbols from the terminal's share positions, with duplicates removed regardless of case, and
 * preselects the instrument's current symbol if it has one. Accept writes the chosen symbol into
 * the passed model and closes with a true dialog result.
 */
using Adapter;
using ModulRebalance.Models;
using BelbeNor.Table;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using DevExpress;
using ModulRebalance.ModelData;

namespace ModulRebalance.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewInstrRebalance.xaml
    /// </summary>
   



    public partial class AddNewInstrRebalance : Window
    {
        /// <summary>
        /// Accept writes the chosen symbol into this caller-supplied object rather than returning
        /// it.
        /// </summary>
        RebalanceInstrModel _instr;

        public AddNewInstrRebalance(AllTerminals term, RebalanceInstrModel instr)
        {
            InitializeComponent();
            _instr = instr;
            List<string> positionN = new List<string>();
            foreach (var o in term.PositionSharesList)
            {
                // The first symbol is added directly because there is nothing yet to compare it
                // with.
                if (positionN.Count == 0)
                {
                    positionN.Add(o.Symbol.ToUpper());
                    continue;
                }
                bool needToAdd = true;
                foreach (string s in positionN)
                    if (s.ToUpper() == o.Symbol.ToUpper())
                    {
                        needToAdd = false;
                        break;
                    }

                // Stored entries are already upper-cased, so "sber" and "SBER" produce the single
                // entry "SBER".
                if (needToAdd)
                    positionN.Add(o.Symbol.ToUpper());
            }
            positionN.Sort();
            CmbxSymbol.ItemsSource = positionN;
            CmbxSymbol.SelectedIndex = 0;

            // An existing symbol overrides the default selection of the first item.
            if (!String.IsNullOrWhiteSpace (instr.Symbol))
                CmbxSymbol.SelectedItem = instr.Symbol;


        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // An empty position list leaves nothing selected, so Accept does nothing.
            if (CmbxSymbol.SelectedItem == null)
                return;
            _instr.Symbol = CmbxSymbol.SelectedItem.ToString();
            DialogResult = true;
            this.Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false and leaves the
            // model unchanged.
            this.Close();
        }
    }
}
