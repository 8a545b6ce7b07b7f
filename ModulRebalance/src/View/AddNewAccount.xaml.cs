/*
 * Dialog that lets the user pick an account and client code pair from the terminal's list and give
 * it a name, writing the choice into the model passed in. If the model already has an account, the
 * constructor preselects the pair matching both account and client code; Accept copies the
 * selection back.
 */
using System.Windows;
using ModulRebalance.Models;
using BelbeNor.Table;

namespace ModulRebalance.View
{
    public partial class AddNewAccount
    {
        private RebalanceAccountModel _model;
        public AddNewAccount(Adapter.AllTerminals term, RebalanceAccountModel model)
        {
            InitializeComponent();
            _model = model;
            CmbxAccount.ItemsSource = term.GetPairClienCodesAccount();
            // The first pair stays selected when the model has no account or no pair matches.
            CmbxAccount.SelectedIndex = 0;
            if (string.IsNullOrEmpty(model.Account)) return;
            for (int i = 0; i < CmbxAccount.Items.Count; i++)
            {
                var accountsPair = CmbxAccount.Items[i] as AccountsPair;
                if (accountsPair == null) continue;
                if (accountsPair.Account != model.Account) continue;
                if (accountsPair.ClientCode != model.ClientCode) continue;
                CmbxAccount.SelectedIndex = i;
                // The name is restored only when a matching pair is found.
                TxbxName.Text = model.Name;
                return;
            }
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            // With no pair selected, the dialog stays open and the model is left unchanged.
            if (!(CmbxAccount.SelectedItem is AccountsPair))
            {
                return;
            }
            var accountsPair = CmbxAccount.SelectedItem as AccountsPair;
            _model.Account = accountsPair.Account;
            _model.ClientCode = accountsPair.ClientCode;
            _model.Name = TxbxName.Text;
            // A true result tells the ShowDialog caller to read the model; Cancel leaves it unset,
            // so the caller gets false.
            DialogResult = new bool?(true);
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
