/*
 * Edits one emulator transfer record in a dialog. The constructor fills the currency list from the
 * terminal's position symbols and the account list from its account pairs, then restores an
 * existing record's choices. Accepting checks the inputs, writes account, client code, balance,
 * exchange and currency into the shared model and closes with a true dialog result. Cancelling
 * closes without changing the model.
 */
using ModulRebalance.Models;
using System.Collections.Generic;
using System.Windows;
using BelbeNor.Table;
using Adapter;

namespace ModulRebalance.View
{
    /// <summary>
    /// Логика взаимодействия для AddNewEmulatorTransfer.xaml
    /// </summary>
    public partial class AddNewEmulatorTransfer
    {
        /// <summary>
        /// Transfer record edited in place; the caller's instance receives the choices only when OK
        /// is pressed with an account and a currency selected and a valid balance entered.
        /// </summary>
        RebalanceEmulatorTransferModel _model;

        public AddNewEmulatorTransfer(AllTerminals term, RebalanceEmulatorTransferModel model)
        {
            InitializeComponent();
            _model = model;

            List<string> symbols = new List<string>();

            // Each symbol is added once in upper case, compared case-insensitively, so "usd" and
            // "USD" give one "USD" entry.
            foreach (var it in term.PositionSharesList)
            {
                if (symbols.Count == 0)
                {
                    symbols.Add(it.Symbol.ToUpper());
                    continue;
                }
                
                bool flag = true;
                foreach(var item in symbols)
                {
                    if(item.ToUpper() == it.Symbol.ToUpper())
                    {
                        flag = false;
                        break;
                    }
                }
                if(flag)
                symbols.Add(it.Symbol.ToUpper());
            }
            symbols.Sort();
            CmbxCurrency.ItemsSource = symbols;
            CmbxAccount.ItemsSource = term.GetPairClienCodesAccount();

            // The first account is selected by default.
            CmbxAccount.SelectedIndex = 0;

            // An existing record is matched on both account and client code. Its balance and
            // currency are restored only when such a pair is found.
            if (!string.IsNullOrEmpty(model.Account))
            {
                for (int i = 0; i < CmbxAccount.Items.Count; i++)
                {
                    AccountsPair acc = CmbxAccount.Items[i] as AccountsPair;
                    if (acc == null)
                        continue;
                    if (acc.Account == model.Account && acc.ClientCode == model.ClientCode)
                    {
                        CmbxAccount.SelectedIndex = i;
                        TxbxBalance.Text = model.Balance.ToString();
                        CmbxCurrency.SelectedItem = model.Currency;
                        break;
                    }
                }
            }
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // A blank balance counts as zero.
            if (string.IsNullOrWhiteSpace(TxbxBalance.Text))
            {
                TxbxBalance.Text = "0";
            }

            // Commas are read as decimal points under the invariant culture, so "12,5" becomes
            // 12.5. If a choice is missing or parsing fails, the handler returns and the dialog
            // stays open with the model unchanged.
            if (CmbxAccount.SelectedItem is AccountsPair && CmbxCurrency.SelectedItem != null
                && double.TryParse(TxbxBalance.Text.Replace(',', '.'), System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out double balance))
            {
                _model.Account = (CmbxAccount.SelectedItem as AccountsPair).Account;
                _model.ClientCode = (CmbxAccount.SelectedItem as AccountsPair).ClientCode;
                _model.Balance = balance;
            }
            else
                return;

            _model.Exchange = (CmbxAccount.SelectedItem as AccountsPair).TypeClass;
            _model.Currency = CmbxCurrency.SelectedItem.ToString();

            // A true DialogResult lets the ShowDialog caller tell acceptance from Cancel, which
            // closes without setting a result.
            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
