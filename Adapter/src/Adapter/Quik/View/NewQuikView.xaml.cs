/*
 * Dialog that creates or edits a QuikItem: its name, terminal path and the accounts it uses. Two
 * collections back the two list boxes: Accounts holds the chosen accounts, seeded from the item,
 * and AllAccounts holds copies of every account reported by the QuikClass terminal. Clicks and
 * buttons move entries between the two lists. Save writes the name, the path and copies of the
 * chosen accounts into the item, then adds it to or replaces it in StaticAdapter.Settings.Quik.
 * Cancel closes without writing to the item.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Adapter.Model;
using BelbeNor.Table;

namespace Adapter.Quik.View
{
    /// <summary>
    /// Логика взаимодействия для NewQuikView.xaml
    /// </summary>
    public partial class NewQuikView : Window
    {
        private QuikItem _quikItem;
        private bool _editQuik;

        ObservableCollection<AccountsPair> AllAccounts;
        ObservableCollection<AccountsPair> Accounts;

        private readonly QuikClass _staticQuik;

        /// <summary>
        /// The collections are bound once here; because they are ObservableCollections, later adds
        /// and removes reach the list boxes without calling this again.
        /// </summary>
        private void Update()
        {
            LbxAccounts.ItemsSource = Accounts;
            LbxAccounts.Items.Refresh();
            LbxAllAccounts.ItemsSource = AllAccounts;
            LbxAllAccounts.Items.Refresh();
        }

        public NewQuikView(bool editQuik, QuikItem quik, QuikClass staticQuik)
        {
            InitializeComponent();

            _editQuik = editQuik;
            _quikItem = quik;

            _staticQuik = staticQuik;
            AllAccounts = new ObservableCollection<AccountsPair>();
            Accounts = new ObservableCollection<AccountsPair>();

            // Accounts holds the item's own AccountsPair instances, not copies, until Save
            // rebuilds the list.
            foreach (var item in _quikItem.AccountsPairs)
                Accounts.Add(item);

            int count = _staticQuik.GetCount();
            for (int i = 0; i < count; i++)
            {
                AccountsPair tr = _staticQuik.GetAccount(i);
                bool add = true;

                foreach (var item in Accounts)
                {
                    // A terminal account that the item already uses is still listed in
                    // AllAccounts. Its comment is the saved one, or the terminal's when the saved
                    // one is an empty string: saved "" with terminal "X1" gives "X1", while saved
                    // "main" gives "main".
                    if (item.Account == tr.Account)
                    {
                        AccountsPair myAccount = Pair(tr,
                            item.AccountClientCode == "" ? tr.AccountClientCode : item.AccountClientCode);
                        AllAccounts.Add(myAccount);
                        add = false;
                    }
                }
                // Accounts not used by the item keep their terminal comment unchanged.
                if (add) AllAccounts.Add(Pair(tr, tr.AccountClientCode));
            }

            TextBox_Name.Text = quik.Name;
            TxbxPathQuik.Text = quik.Path;

            Update();
        }

        /// <summary>
        /// Счет терминала с текстом для списков (комментарием)
        /// </summary>
        private static AccountsPair Pair(AccountsPair account, string comment) => new AccountsPair
        {
            Account = account.Account, ClientCode = account.ClientCode, FirmName = account.FirmName,
            TypeClass = account.TypeClass, AccountClientCode = comment
        };

        #region Button

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Button_AddOne_Click(object sender, RoutedEventArgs e)
        {
            // Same move as Add, run from the button instead of a click on the list.
            int ix = LbxAllAccounts.SelectedIndex;

            if (-1 < ix)
            {
                var account = AllAccounts[ix];
                AllAccounts.RemoveAt(ix);
                Accounts.Add(account);

                if (AllAccounts.Count < ix)
                    ix = AllAccounts.Count;

                LbxAllAccounts.SelectedIndex = ix;
            }

        }
        private void ListBox_AllAccounts_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Add();
        }
        private void Add()
        {
            // SelectedIndex is -1 when nothing is selected, so the move is skipped.
            int ix = LbxAllAccounts.SelectedIndex;

            if (-1 < ix)
            {
                var account = AllAccounts[ix];
                AllAccounts.RemoveAt(ix);
                Accounts.Add(account);

                if (AllAccounts.Count < ix)
                    ix = AllAccounts.Count;

                // Selecting the same index again picks the entry that moved up into that place, so
                // repeated adds walk down the list.
                LbxAllAccounts.SelectedIndex = ix;
            }
        }

        private void ListBox_Accounts_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Del();
        }

        private void Button_DellOne_Click(object sender, RoutedEventArgs e)
        {
            Del();
        }

        /// <summary>
        /// Mirror of Add: the selected chosen account goes back to the end of AllAccounts.
        /// </summary>
        private void Del()
        {
            int ix = LbxAccounts.SelectedIndex;

            if (-1 < ix)
            {
                var account = Accounts[ix];

                Accounts.RemoveAt(ix);
                AllAccounts.Add(account);

                if (AllAccounts.Count < ix)
                    ix = AllAccounts.Count;

                LbxAccounts.SelectedIndex = ix;
            }
        }

        private void Button_AddAll_Click(object sender, RoutedEventArgs e)
        {
            // Entries are appended in order after the ones already chosen. Clearing after the loop
            // avoids changing the collection while it is being enumerated.
            foreach (var account in AllAccounts)
                Accounts.Add(account);

            AllAccounts.Clear();
        }

        private void Button_DellAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (var account in Accounts)
                AllAccounts.Add(account);
            Accounts.Clear();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(TextBox_Name.Text))
            {
                MessageBoxButton buttons = MessageBoxButton.OK;
                MessageBox.Show("Пустое имя подключения", "Ошибка", buttons);
                return;
            }

            if (string.IsNullOrEmpty(TxbxPathQuik.Text))
            {
                MessageBoxButton buttons = MessageBoxButton.OK;
                MessageBox.Show("Пустой путь к работающему терминалу Quik",
                    "Ошибка", buttons);
                return;
            }

            // qi is the same object as _quikItem, so the item passed in is changed in place.
            QuikItem qi = _quikItem;

            qi.Name = TextBox_Name.Text;
            qi.Path = TxbxPathQuik.Text;
            qi.AccountsPairs = new ObservableCollection<AccountsPair>();

            foreach (var item in Accounts)
            {
                // Each chosen account is saved as a copy, with the comment it was shown with.
                qi.AccountsPairs.Add(Pair(item, item.AccountClientCode));
            }
            // When editing, the item is replaced at its position in the settings list, or appended
            // if it is not there; a new item is always appended.
            if (_editQuik)
            {
                int ix = StaticAdapter.Settings.Quik.IndexOf(_quikItem);
                if (ix < 0)
                {
                    StaticAdapter.Settings.Quik.Add(qi);
                }
                else StaticAdapter.Settings.Quik[ix] = qi;
            }
            else
            {
                StaticAdapter.Settings.Quik.Add(qi);
            }
            Close();
        }

        private void Button_Path_Click(object sender, RoutedEventArgs e)
        {
            // Same folder picker as the autostart window; the choice goes only into the text box
            // and reaches the item on Save.
            System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            folderDlg.ShowNewFolderButton = true;
            // Show the FolderBrowserDialog.  
            System.Windows.Forms.DialogResult result = folderDlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string folderName = folderDlg.SelectedPath;
                TxbxPathQuik.Text = folderName;
            }
        }
        #endregion
    }
}
