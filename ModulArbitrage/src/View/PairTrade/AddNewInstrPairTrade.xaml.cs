/*
 * A WPF dialog for editing the instrument settings held in a NewArbiInstrModel. The constructor
 * fills the class-code, symbol and direction lists from AllTerminals and preselects the model's
 * current values. Changing the class code reloads the symbol list for that market. Save parses the
 * numbers, writes every selection back into the same model instance and closes with DialogResult
 * true, so the caller reads the edits from the object it passed in.
 */
using Adapter;
using ModulArbitrage.Models;
using BelbeNor.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ModulArbitrage.View.PairTrade
{
    /// <summary>
    /// Логика взаимодействия для AddNewInstrPairTrade.xaml
    /// </summary>
    public partial class AddNewInstrPairTrade : System.Windows.Window    
    {
        private AllTerminals _absTerm;
        private NewArbiInstrModel _model;

        public AddNewInstrPairTrade(AllTerminals absTerm, NewArbiInstrModel model)
        {
            InitializeComponent();

            Owner = absTerm.MainSettings.Owner;

            _absTerm = absTerm;
            _model = model;

            CmbxClassCode.ItemsSource = _absTerm.GetClasscodeList();           
            CmbxClassCode.SelectedIndex = 0;

            if (_model.ClassCode != null && CmbxClassCode.Items.Contains(_model.Market))
            {
                CmbxClassCode.SelectedValue = _model.Market;
            }

            // When the model has no market yet, it takes the first class code, so the symbol
            // lookup below is filtered by that market.
            if (CmbxClassCode.SelectedItem != null && string.IsNullOrEmpty(_model.Market))
            {
                _model.Market = CmbxClassCode.SelectedItem.ToString();
            }

            // Falls back to the unfiltered symbol list when the market is empty or isn't among the
            // loaded class codes.
            var list = (string.IsNullOrEmpty(_model.Market) || !CmbxClassCode.Items.Contains(_model.Market)) ? _absTerm.GetSeccodeList() : _absTerm.GetSeccodeList(_model.Market);

            if (list != null)
            {
                // Symbols are sorted alphabetically, and index 0 preselects the first one before
                // the model's own symbol, if present, replaces it.
                CmbxSymbol.ItemsSource = list.OrderBy(c => c);
                CmbxSymbol.SelectedIndex = 0;

                if (_model.Symbol != null && CmbxSymbol.Items.Contains(_model.Symbol))
                {
                    CmbxSymbol.SelectedValue = _model.Symbol;
                }
            }

            CmbxDirection.ItemsSource = new List<string> { CfgBelbeNor.DirectionLong, CfgBelbeNor.DirectionShort, CfgBelbeNor.DirectionOnlyCalc };
            CmbxDirection.SelectedIndex = 0;

            if (!string.IsNullOrEmpty(_model.Dir))
            {
                CmbxDirection.SelectedItem = _model.Dir;
            }

            // Slippage and quantity are shown as text and parsed back to int only on Save.
            TxbxLimitDevation.Text = _model.Slippage.ToString();
            TxbxQty.Text = _model.Qty.ToString();
        }

        /// <summary>
        /// Обработчик события SelectionChanged для CmbxClassCode
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="e">Аргументы события</param>
        private void CmbxClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combBox = sender as ComboBox;

            if (combBox != null)
            {
                var list = _absTerm.GetSeccodeList(combBox.SelectedItem.ToString());

                // Replacing the source drops the previous symbol choice and selects the first
                // symbol of the new market.
                CmbxSymbol.ItemsSource = list.OrderBy(c => c);
                CmbxSymbol.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Обработчик события Click для BtnSave
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргумент события</param>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Save does nothing when no symbol is selected or its text is empty.
            if (CmbxSymbol.SelectedItem != null && !string.IsNullOrEmpty(CmbxSymbol.SelectedItem.ToString()))
            {
                int qty, slippage;
                // A non-integer entry such as "1.5" or an empty box returns early, keeping the
                // dialog open and the model unchanged.
                if (!int.TryParse(TxbxQty.Text, out qty) || !int.TryParse(TxbxLimitDevation.Text, out slippage))
                {
                    return;
                }
                // Market and ClassCode both receive the same selected class code.
                _model.Market = CmbxClassCode.SelectedItem.ToString();
                _model.ClassCode = CmbxClassCode.SelectedItem.ToString();
                _model.Symbol = CmbxSymbol.SelectedItem.ToString();
                _model.Dir = CmbxDirection.SelectedItem.ToString();
                _model.Qty = qty;
                _model.Slippage = slippage;
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Обработчик события Click для BtnCancel
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргумент события</param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so the model keeps the values it was passed.
            Close();
        }
    }
}
