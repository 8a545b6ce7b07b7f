/*
 * Edits a RebalanceDirectoryModel supplied by the caller, in place. The constructor fills the
 * account combo box from the terminal's account pairs and preselects the pair matching the model.
 * The OK handler writes the chosen pair and the name back into that same object. Cancel closes
 * without writing to the model.
 */
using System.Windows;
using BelbeNor.Config;
using StyleAndControls;
using System.Windows.Controls;
using BelbeNor.Table;
using Adapter;

namespace ModulRebalance.View
{
    public partial class AddNewDirectory
    {
        private RebalanceDirectoryModel _reb;

        //Конструктор структуры для редактирования
        public AddNewDirectory(AllTerminals term, RebalanceDirectoryModel reb)
        {
            InitializeComponent();
            _reb = reb;

            CmbxAccount.ItemsSource = term.GetPairClienCodesAccount();
            // Default selection, kept when the model has no account or no pair matches it.
            CmbxAccount.SelectedIndex = 0;

            if (!string.IsNullOrEmpty(_reb.Account))
            {
                for (var i = 0; i < CmbxAccount.Items.Count; i++)
                {
                    var item = CmbxAccount.Items[i] as AccountsPair;
                    if (item == null) continue;
                    if (item.Account != _reb.Account) continue;
                    // A pair is chosen only when both its account and its client code equal the
                    // model's.
                    if (item.ClientCode != _reb.ClientCode) continue;
                    CmbxAccount.SelectedIndex = i;
                    break;
                }
            }

            TxbxName.Text = reb.Name;
        }

        #region Кнопка "ОК"
        //Действия по нажатию на кнопку "ОК" - сохранить структуру
        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            AccountsPair accountsPair = null;

            // With no pair selected, the dialog stays open and the model is left unchanged.
            if (!(CmbxAccount.SelectedItem is AccountsPair))
            {
                return;
            }

            accountsPair = CmbxAccount.SelectedItem as AccountsPair;

            _reb.Account = accountsPair.Account;
            _reb.ClientCode = accountsPair.ClientCode;                
            // The model's exchange is taken from the pair's TypeClass.
            _reb.Exchange = accountsPair.TypeClass;

            // A blank or whitespace-only name falls back to the account, so account "A1" gives the
            // name "A1".
            if (string.IsNullOrWhiteSpace(TxbxName.Text))
            {
                _reb.Name = _reb.Account;
            }
            else
            {
                _reb.Name = TxbxName.Text;
            }

            DialogResult = true;
            Close();
        }
        #endregion

        #region Кнопка "Отмена"
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
        }
       
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
        }
      
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
