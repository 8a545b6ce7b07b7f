/*
 * A WPF control edits a table of emulator transfer rows (exchange, account, client code, currency,
 * balance) shown in the DtgdAcc grid. Load reads five parallel lists from the robot's named
 * ParamOptimization entries and builds one row per index. Save flattens the rows back into five
 * new lists and assigns them to the same named entries. Rows are added or edited through the
 * AddNewEmulatorTransfer dialog, which receives the terminal stored by the last Load call, and are
 * deleted after a confirmation dialog.
 */
using ClassControlsAndStyle.Dialogs;
using ModulRebalance.Models;
using ModulRebalance.View;
using Adapter;
using DralaTec.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace ModulRebalance.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcRebalanceEmulatorTransfer.xaml
    /// </summary>
    public partial class UcRebalanceEmulatorTransfer
    {
        AllTerminals _absTerminal;
        /// <summary>
        /// The grid is bound to this collection once in the constructor and the field is never
        /// reassigned, so adds and removes show up in the grid without rebinding.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<RebalanceEmulatorTransferModel> _listAcc;
        public UcRebalanceEmulatorTransfer()
        {
            InitializeComponent();
            _listAcc = new System.Collections.ObjectModel.ObservableCollection<RebalanceEmulatorTransferModel>();
            DtgdAcc.ItemsSource = _listAcc;
        }
        public void Load(AllTerminals term, BaseRobotModel robot)
        {
            _absTerminal = term;
            List<string> ListExchanges = new List<string>();
            List<string> ListAccounts = new List<string>();
            List<string> ListClientCodes = new List<string>();
            List<string> ListCurrencies = new List<string>();
            List<double> ListBalances = new List<double>();
            // A parameter name that is absent leaves its list empty, and a repeated name
            // overwrites the list taken earlier.
            foreach (ParamOptimization po in robot.ParamOptimizationsRobot)
            {
                if (po.NameParam == "Exchanges")
                { ListExchanges = po.ListString; }
                else if (po.NameParam == "Accounts")
                { ListAccounts = po.ListString; }
                else if (po.NameParam == "ClientCodes")
                { ListClientCodes = po.ListString; }
                else if (po.NameParam == "Currencies")
                { ListCurrencies = po.ListString; }
                else if (po.NameParam == "Balances")
                { ListBalances = po.ListDouble; }
            }
            // The five lists are indexed in step, so a shorter list throws once it runs out and
            // the empty catch stops the loop. For example, 3 exchanges and 2 balances yield two
            // rows.
            try
            {
                // Rows are built only when the table is empty, so calling Load again does not
                // duplicate them. The Exchanges list decides how many rows there are.
                if (ListExchanges.Count > 0 && _listAcc.Count == 0)
                {
                    for (int i = 0; i < ListExchanges.Count; i++)
                    {
                        RebalanceEmulatorTransferModel rcp = new RebalanceEmulatorTransferModel();
                        rcp.Exchange = ListExchanges[i];
                        rcp.Account = ListAccounts[i];
                        rcp.ClientCode = ListClientCodes[i];
                        rcp.Currency = ListCurrencies[i];
                        rcp.Balance = ListBalances[i];
                        _listAcc.Add(rcp);
                    }
                }
            }
            catch { }
        }
        public void Save(BaseRobotModel robot)
        {
            List<string> ListExchanges = new List<string>();
            List<string> ListAccounts = new List<string>();
            List<string> ListClientCodes = new List<string>();
            List<string> ListCurrencies = new List<string>();
            List<double> ListBalances = new List<double>();
            // Each row adds one entry to every list in the same order, which keeps the index
            // alignment that Load reads back.
            foreach (RebalanceEmulatorTransferModel item in _listAcc)
            {
                ListExchanges.Add(item.Exchange);
                ListCurrencies.Add(item.Currency);
                ListAccounts.Add(item.Account);
                ListClientCodes.Add(item.ClientCode);
                ListBalances.Add(item.Balance);
            }
            // Only entries with these five names are updated, so a column whose entry the robot
            // lacks is not stored.
            foreach (ParamOptimization po in robot.ParamOptimizationsRobot)
            {
                if (po.NameParam == "Exchanges")
                { po.ListString = ListExchanges; }
                else if (po.NameParam == "Accounts")
                { po.ListString = ListAccounts; }
                else if (po.NameParam == "ClientCodes")
                { po.ListString = ListClientCodes; }
                else if (po.NameParam == "Currencies")
                { po.ListString = ListCurrencies; }
                else if (po.NameParam == "Balances")
                { po.ListDouble = ListBalances; }
            }
        }
        private void DtgdInstrLimits_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DtgdAcc.SelectedItems.Count == 1)
            {
                if (!(DtgdAcc.SelectedItems[0] is RebalanceEmulatorTransferModel))
                { return; }
                // The dialog gets the selected row object itself, so any change it makes lands on
                // that row directly.
                new AddNewEmulatorTransfer(_absTerminal, DtgdAcc.SelectedItems[0] as RebalanceEmulatorTransferModel).ShowDialog();
            }
        }
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            if (DtgdAcc.SelectedItems.Count <= 0) { return; }
            var dialogOkCancel = new DialogOkCancel("Удаление", "Удалить?");
            if (dialogOkCancel.Result != MessageBoxResult.OK) { return; }
            // The loop walks backwards because removing a row from the bound collection can also
            // drop it from SelectedItems, which shifts the later indices.
            for (i = DtgdAcc.SelectedItems.Count - 1; i >= 0; i--)
            {
                _listAcc.Remove(DtgdAcc.SelectedItems[i] as RebalanceEmulatorTransferModel);
            }
        }

        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            RebalanceEmulatorTransferModel acp = new RebalanceEmulatorTransferModel();
            // The new empty row joins the table only when the dialog returns true, so a cancelled
            // entry never appears.
            AddNewEmulatorTransfer test = new AddNewEmulatorTransfer(_absTerminal, acp);
            test.ShowDialog();
            var result = test.DialogResult;
            if (result == true)
            { _listAcc.Add(acp); }
        }
    }
}
