/*
 * A WPF docking panel that shows rebalance directory rows in the DtgdCurency grid and lets the
 * user add, copy, edit and delete rows and the wallets of a row. Rows live in the observable
 * collection passed in by the caller, so grid edits and the caller's data are the same objects.
 * Selecting a row stores it in _dic, and the wallet handlers then act on that row. Editing is done
 * in AddNewDirectory and AddNewWallet dialogs, which get the terminals object.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using Adapter.Config;
using DevExpress.Xpf.Docking;
using BelbeNor.Config;

namespace ModulRebalance.View
{
    public partial class RebalanceDirectories : DocumentPanel
    {
        private ObservableCollection<RebalanceDirectoryModel> _rebDir;
        private AllTerminals _term;
        /// <summary>
        /// Last row selected in DtgdCurency, the target of wallet add, edit and delete; null until
        /// a row is selected or after that row is deleted.
        /// </summary>
        private RebalanceDirectoryModel _dic;

        public RebalanceDirectories(AllTerminals term, ObservableCollection<RebalanceDirectoryModel> rebDir)
        {
            InitializeComponent();
            _rebDir = rebDir;
            // Binding the shared collection means later Add and Remove calls on it show in the
            // grid with no refresh.
            DtgdCurency.ItemsSource =  _rebDir;
            _term = term;
        }

        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            var f = new RebalanceDirectoryModel();
            var dialog = new AddNewDirectory(_term, f);
            dialog.ShowDialog();
            // The dialog fills the new model in place, and the model reaches the list only if the
            // user confirms.
            if (dialog.DialogResult == true)
            _rebDir.Add(f);
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            var count = 0;
            if (new ClassControlsAndStyle.Dialogs.DialogOkCancel("Добавить копию выбранной строки?","Подтверждение").Result == MessageBoxResult.OK)
            {
                while (count < DtgdCurency.SelectedItems.Count)
                {
                    var selectedrdir =
                        (RebalanceDirectoryModel)ConfigTermins.DeepClone(DtgdCurency.SelectedItems[count] as RebalanceDirectoryModel);
                    // The deep clone is independent of the source row, and clearing Account and
                    // ClientCode leaves the copy to be filled in by the user.
                    selectedrdir.Account = "";
                    selectedrdir.ClientCode = "";
                    _rebDir.Add(selectedrdir);
                    count++;
                }
            }
        }
  
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (new ClassControlsAndStyle.Dialogs.DialogOkCancel("Удалить выбранную запись?", "Подтверждение").Result == MessageBoxResult.OK)
            {
                for (var count = 0; count < DtgdCurency.SelectedItems.Count; count++)
                {
                    // Clearing _dic here stops the wallet handlers from working on a row that was
                    // deleted.
                    if (_dic == (DtgdCurency.SelectedItems[count] as RebalanceDirectoryModel)) _dic = null;
                    CfgBelbeNor.ListRebalanceDirectory.Remove(DtgdCurency.SelectedItems[count] as RebalanceDirectoryModel);
                    // The index goes back after each removal, so the loop keeps taking item 0; it
                    // ends only when removing a row also takes it out of the grid's SelectedItems.
                    count--;
                }
            }
        }


        private void DtgdCurency_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DtgdCurency.SelectedIndex >= 0)
            {
                var f = (sender as DataGrid)?.SelectedItem as RebalanceDirectoryModel;
                    if (f != null)
                        new AddNewDirectory(_term, f).ShowDialog();
            }
        }

        private void DtgdCurency_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Deselection gives index -1 and leaves _dic on the previous row.
            if (DtgdCurency.SelectedIndex >= 0)
                if ((sender as DataGrid)?.SelectedItem is RebalanceDirectoryModel changedRow)
                    _dic = changedRow;
        }

        private void BtnDeleteWallet_Click(object sender, RoutedEventArgs e)
        {
            if (new ClassControlsAndStyle.Dialogs.DialogOkCancel("Удалить выбранные кошельки?", "Подтверждение").Result == MessageBoxResult.OK)
            {
                if (_dic != null)
                {
                    for (var count = 0; count < DtgdWallet.SelectedItems.Count; count++)
                    {
                        _dic.ListWalletInfo.Remove(DtgdWallet.SelectedItems[count] as RebalanceWalletInfoModel);
                        // As with row deletion, this relies on each removal shrinking
                        // DtgdWallet.SelectedItems until it is empty.
                        count--;
                    }
                }
            }
        }


        private void ButtonAddRowWallet_Click(object sender, RoutedEventArgs e)
        {
            if (_rebDir.Count != 0)
            {
                var f = new RebalanceWalletInfoModel();
                // False marks a new wallet; the double-click handler passes true for an existing
                // one, and the dialog gets _dic as the owning row.
                new AddNewWallet(_term, _dic, f, false).ShowDialog();
                return;
            }
                new ClassControlsAndStyle.Dialogs.DialogMessage("Перед добавлением кошелька выберите строку с валютой.", "Подтверждение");
        }

        private void DtgdWallet_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DtgdWallet.SelectedIndex >= 0)
            {
                var f = (sender as DataGrid)?.SelectedItem as RebalanceWalletInfoModel;
                // Edits happen on the selected wallet object itself, so the change is in _dic's
                // wallet list once the dialog closes.
                if (f != null)
                    new AddNewWallet(_term, _dic, f,true).ShowDialog();
            }
        }

        private void BtnTransfer_OnClick(object sender, RoutedEventArgs e)
        {

        }

        private void BtnUpdateAdressWallet_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
