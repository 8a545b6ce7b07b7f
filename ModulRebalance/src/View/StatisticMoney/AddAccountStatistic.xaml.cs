/*
 * Shows a dialog for choosing an account from the client-code/account pairs supplied by the
 * terminal. If an account is passed in, that account is preselected. Accept stores the chosen
 * account string in Tag before closing, so the caller reads the result from Tag after the dialog
 * ends. Cancel closes without touching Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Adapter;

namespace ModulRebalance.View.StatisticMoney
{
    /// <summary>
    /// Логика взаимодействия для AddAccountStatistic.xaml
    /// </summary>
    public partial class AddAccountStatistic
    {

        private string _account;

        public AddAccountStatistic(string account, AllTerminals term)
        {
            InitializeComponent();

            _account = account;

            CmbxAccount.ItemsSource = term.GetPairClienCodesAccount();

            // Starts on the first entry, so the list has a selection when no account is given or
            // none matches.
            CmbxAccount.SelectedIndex = 0;

            // Проверка наличия тега
            if (string.IsNullOrEmpty(account))
                return;

            // Scans for an exact, case-sensitive match on Account and stops at the first hit; with
            // no hit the selection stays at index 0.
            for(var i = 0; i < CmbxAccount.Items.Count; i++)
            {
                var accountItem = CmbxAccount.Items[i] as BelbeNor.Table.AccountsPair;
                if (accountItem != null)
                    if (accountItem.Account == account)
                    {
                        CmbxAccount.SelectedIndex = i;
                        break;
                    }
            }
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            string account = null;
            // Tag is set only when the selection is an AccountsPair, but the dialog closes either
            // way, so the caller must handle an unchanged Tag.
            if(CmbxAccount.SelectedItem is BelbeNor.Table.AccountsPair)
            {
                account = ((BelbeNor.Table.AccountsPair) CmbxAccount.SelectedItem).Account;
                Tag = account;
            }
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
