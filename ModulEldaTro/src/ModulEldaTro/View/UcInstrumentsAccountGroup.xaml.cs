/*
 * Lets the user pick a sub-account from a list and manage the instruments attached to it.
 * LoadParam must be called first: it binds the list to the given collection and stores the
 * terminal later handed to the instrument dialog. Selecting a list item makes it the current
 * sub-account, whose instrument collection the add and delete handlers change. Double-clicking a
 * grid row opens that row in the dialog.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ClassControlsAndStyle.Dialogs;
using ModulEldaTro.Models;

namespace ModulEldaTro.View
{
    /// <summary>
    /// Логика взаимодействия для UcInstrumentsAccountGroup.xaml
    /// </summary>
    public partial class UcInstrumentsAccountGroup
    {
        #region колекции, переменные и класы
        Adapter.AllTerminals _terminal;                        // терминал
        /// <summary>
        /// Current sub-account. It starts as a freshly created model and is replaced on each
        /// non-null list selection.
        /// </summary>
        SubAccountModel _subAccount;
        #endregion

        public UcInstrumentsAccountGroup()
        {
            InitializeComponent();
            _subAccount = new SubAccountModel();
        }

        public void LoadParam(Adapter.AllTerminals terminal, ObservableCollection<SubAccountModel> colSubAccount)
        {
            LbxAccounts.ItemsSource = colSubAccount;
            _terminal = terminal;
        }

        #region События
        /// <summary>
        /// Изменился инструмент для сабаккаунта
        /// </summary>
        private void DtgdInstrumtnsAccount_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as DataGrid;
            InstrumentSubAccountModel row;

            if (grid != null)
                row = grid.SelectedItem as InstrumentSubAccountModel;
            else
                return;

            if (row == null) return;

            // The dialog receives the row object held in the grid itself, together with the stored
            // terminal.
            AddNewInstrToSubAccount window = new AddNewInstrToSubAccount(_terminal, row);
            window.ShowDialog();
        }

        /// <summary>
        /// Добавить новую строку
        /// </summary>
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            // Blocks adding until the current sub-account has a client code; if nothing was
            // selected yet, the model created in the constructor is the one checked.
            if (string.IsNullOrEmpty(_subAccount.SubClientCode))
            {
                new DialogMessage("Ошибка","Не выбран Саб-Аккаунт");
                return;
            }

            InstrumentSubAccountModel newRow = new InstrumentSubAccountModel();
            AddNewInstrToSubAccount window = new AddNewInstrToSubAccount(_terminal, newRow);
            var result = window.ShowDialog();
            // ShowDialog returns a nullable bool, and only true keeps the row, so cancelling or
            // closing the dialog discards it.
            if (result == true)
            {
                // The row is tagged with the current sub-account's code before it joins that
                // sub-account's collection.
                newRow.SubClientCode = _subAccount.SubClientCode;
                _subAccount.InstrumentSubAccount.Add(newRow);
            }
        }

        /// <summary>
        /// Удалить выбранные строки
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            int count;
            InstrumentSubAccountModel itemForDelete;

            if (DtgdInstrumtnsAccount.SelectedItems.Count <= 0)
            {
                new DialogMessage("Информация","Не выделена ни одна налаштування");
                return;
            }

            // Nothing is removed unless the user confirms with OK.
            if (new DialogOkCancel("Внимание!", "Все выделенные настройки будут удалены.").Result != MessageBoxResult.OK)
                return;

            // The loop walks from the last selected index down to zero. If a removal also drops
            // that item from SelectedItems, the indices not yet visited stay valid.
            count = DtgdInstrumtnsAccount.SelectedItems.Count - 1;

            while (count >= 0)
            {
                itemForDelete = DtgdInstrumtnsAccount.SelectedItems[count] as
                     InstrumentSubAccountModel;
                _subAccount.InstrumentSubAccount.Remove(itemForDelete);
                count--;
            }
        }

        private void LbxAccounts_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var grid = sender as ListBox;
            SubAccountModel row;

            if (grid != null)
                row = grid.SelectedItem as SubAccountModel;
            else
                return;

            // An empty selection leaves the previous sub-account current.
            if (row == null) return;

            _subAccount = row;
        }
        #endregion
    }
}
