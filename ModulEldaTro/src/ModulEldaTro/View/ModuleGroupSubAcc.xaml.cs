/*
 * Shows the account groups from the shared data in one grid and, for the selected group, every
 * instrument entry of all its sub-accounts in a second grid. Adding opens a dialog on a fresh
 * model and appends it only when the dialog is confirmed. Double-clicking edits the selected group
 * in the same dialog and then rebuilds the lower list. Deleting asks for confirmation and removes
 * the groups whose Check flag is set, and the header checkbox sets that flag on every group.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using Adapter;
using ClassControlsAndStyle.Dialogs;
using ModulEldaTro.Config;
using ModulEldaTro.DataProviderPivodDu;
using ModulEldaTro.Models;
using TerminalZenravo;

namespace ModulEldaTro.View
{
    /// <summary>
    /// Логика взаимодействия для ModuleGroupSubAcc.xaml
    /// </summary>
    public partial class AccountGroupsWin : DocumentPanel
    {
        private DataEldaTro _data;
        private MainWindow _main;
        private AllTerminals _absTerminal;
        /// <summary>
        /// Bound once in the constructor to the sub-account grid, then cleared and refilled in
        /// place, so the grid's binding never has to be replaced.
        /// </summary>
        private ObservableCollection<InstrumentSubAccountModel> _tmpSubAccountModels;
        public AccountGroupsWin(MainWindow main, DataEldaTro data)
        {
            InitializeComponent();
            _tmpSubAccountModels = new ObservableCollection<InstrumentSubAccountModel>();
            _main = main;
            Caption = CfgModulEldaTro.NameSumMenuGroupAccounts;
            _absTerminal = main.AllTerminal;
            _data = data;
            // The grid shows the shared collection itself, so the Add and RemoveAt calls below
            // update it directly.
            DtgdGroupAccount.ItemsSource = _data.AccountGroupModels;
            DtgdSubAccounts.ItemsSource = _tmpSubAccountModels;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            var tmp = new AccountGroupModel();
            var id = new AddNewAccountGroup(_absTerminal, _data, tmp).ShowDialog();
            // ShowDialog returns bool?; null or false means the dialog was not confirmed, and the
            // new model is dropped.
            if(id == null || id == false) return;
            _data.AccountGroupModels.Add(tmp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            var d = new DialogOkCancel("Удаление группы", "Вы действительно хотите удалить выбранные группы?");
            if (d.Result != MessageBoxResult.OK) return;
            // Walks backwards so RemoveAt does not shift items not yet visited; with checked items
            // at 1 and 2, index 2 is removed first and index 1 stays put.
            for (var i = _data.AccountGroupModels.Count - 1; i >= 0; i--)
            {
                if (_data.AccountGroupModels[i].Check)
                {
                    _data.AccountGroupModels.RemoveAt(i);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DtgdGroupAccount_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid == null) return;
            if(dataGrid.SelectedItem == null) return;
            var selectedItem = dataGrid.SelectedItem as AccountGroupModel;
            // The dialog result is ignored because the dialog works on the group object itself, so
            // the lower list is rebuilt whatever the outcome.
            new AddNewAccountGroup(_absTerminal, _data, selectedItem).ShowDialog();
            CreateTmpSubAcc(selectedItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DtgdGroupAccount_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid == null) return;
            if(dataGrid.SelectedItem == null) return;
            var selectedItem = dataGrid.SelectedItem as AccountGroupModel;
            CreateTmpSubAcc(selectedItem);
        }  

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateTmpSubAcc(AccountGroupModel model)
        {
            // Any exception, such as from a null model or a null list, is swallowed, and the list
            // stays cleared or partly filled.
            try
            {
                // Cleared first so entries of the previously selected group do not remain.
                _tmpSubAccountModels.Clear();
                foreach (var acc in model.SubAccounts)
                {
                    foreach (var inst in acc.InstrumentSubAccount)
                    {
                        _tmpSubAccountModels.Add(inst);
                    }
                }
            }
            catch { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Every group gets the same state as the clicked checkbox; an indeterminate (null)
            // state leaves all flags as they were.
            for (var i = 0; i < _data.AccountGroupModels.Count; i++)
            {
                var checkBox = sender as CheckBox;
                if (checkBox == null) continue;
                var b = checkBox.IsChecked;
                if (!b.HasValue) continue;
                _data.AccountGroupModels[i].Check = b.Value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleButton_OnUnchecked(object sender, RoutedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
        }
    }
}
