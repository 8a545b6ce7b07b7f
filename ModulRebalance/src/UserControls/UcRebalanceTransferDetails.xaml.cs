/*
 * Shows a grid of planned rebalance transfers and lets the user start or cancel the selected one.
 * SetParam must run first: it stores the terminal set used to find withdrawal adapters and binds
 * the grid to the caller's collection. Starting a transfer stamps the row and records one await
 * entry that the source and target rebalance models share. It then asks each crypto adapter whose
 * account pair matches the source account and client code to withdraw, and marks the row as failed
 * or leaves the money awaited on the target. Cancelling zeroes that shared entry and marks the row
 * cancelled.
 */
using Adapter;
using Adapter.Config;
using ModulRebalance.Models;
using ModulRebalance.Config;
using StyleAndControls.Messages;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ModulRebalance.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcRebalanceTransferDetails.xaml
    /// </summary>
    public partial class UcRebalanceTransferDetails : UserControl
    {
        /// <summary>
        /// Terminal set given by SetParam; it stays null until then, so the transfer handler needs
        /// SetParam to have run.
        /// </summary>
        AllTerminals _term;
        /// <summary>
        /// Конструктор
        /// </summary>
        public UcRebalanceTransferDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Задать параметры
        /// </summary>
        /// <param name="allTerminals"></param>
        /// <param name="rebalanceTransferDetailModel"></param>
        public void SetParam(AllTerminals allTerminals,ObservableCollection<RebalanceTransferDetailModel> rebalanceTransferDetailModel)
        {
            _term = allTerminals;
            // The grid shows the caller's own collection, so the status and flag changes the
            // handlers make on a selected row appear in that collection.
            DtgdCurency.ItemsSource = rebalanceTransferDetailModel;
        }

        /// <summary>
        /// Перемещение средств
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnTransfer_OnClick(object sender, RoutedEventArgs e)
        {
            var row = DtgdCurency.SelectedItem as RebalanceTransferDetailModel;
            WithdrawAwaitMoneyModel withdrawAwaitMoneyModel;
            Adapter.Model.CryptoProxy.CryptoWithdrawModel withdrawModel;

            if (row == null)
                return;

            // Time and status are set before any adapter is searched, so if no account pair
            // matches, the row stays in withdraw status and no withdrawal is sent.
            row.DateTimeTransaction = DateTime.Now.ToString();
            row.DateTimeTransactionDt = DateTime.Now;
            row.StatusTransaction = CfgModulRebalance.TransferStatusWithDraw;
            row.IsWaitTransction = false;

            // The same instance goes into both models' lists, so later edits here or in the cancel
            // handler show in both. With Amount 0.5, Await and Withdraw both start at 0.5.
            withdrawAwaitMoneyModel = new WithdrawAwaitMoneyModel();
            withdrawAwaitMoneyModel.ExchangeWithdraw = row.RebalanceModelFrom.Position.NameSymbol;
            withdrawAwaitMoneyModel.ExchangeAwait = row.RebalanceModelTo.Position.NameSymbol;
            withdrawAwaitMoneyModel.Await = row.Amount;
            withdrawAwaitMoneyModel.Withdraw = row.Amount;
            row.RebalanceModelFrom.WithdrawAwaitMoneyModels.Add(withdrawAwaitMoneyModel);
            row.RebalanceModelTo.WithdrawAwaitMoneyModels.Add(withdrawAwaitMoneyModel);
            row.WithdrawAwaitMoney = withdrawAwaitMoneyModel;

            //ищем терминалы для данных валюты
            for (int i = 0; i < _term.CryptoAdapters.Count; i++)
            {
                for (int j = _term.CryptoAdapters[i].ListTerminalInfo.Count-1; j >=0; j--)
                {
                    for (int k = 0; k < _term.CryptoAdapters[i].ListTerminalInfo[j].AccountsPairs.Count; k++)
                    {
                        //перевод с адреса
                        if (_term.CryptoAdapters[i].ListTerminalInfo[j].AccountsPairs[k].Account == row.RebalanceModelFrom.DirectoryModel.Account &&
                            _term.CryptoAdapters[i].ListTerminalInfo[j].AccountsPairs[k].ClientCode == row.RebalanceModelFrom.DirectoryModel.ClientCode)
                        {
                            withdrawModel = new Adapter.Model.CryptoProxy.CryptoWithdrawModel()
                            {
                                PubKey = row.RebalanceModelFrom.DirectoryModel.Account,
                                SecKey = row.RebalanceModelFrom.DirectoryModel.ClientCode,
                                AssetCoin = row.Currency,                 
                                Amount = Convert.ToDecimal(row.Amount),
                                Adress = row.WalletTo.Wallet,
                                AdressName = row.WalletTo.Tag
                            };

                            // A false result marks the row as an error and blocks cancel, while
                            // the await entry keeps its amounts.
                            if (!(_term.CryptoAdapters[i] as IProxyTest).Withdraw(withdrawModel))
                            {
                                row.StatusTransaction = CfgModulRebalance.TransferStatusError;
                                row.IsEnableCancel = false;
                            }
                            else
                            {
                                // принятый вывод: деньги ждут только на счете получателя, как при автоматическом выводе
                                row.WithdrawAwaitMoney.Withdraw = 0;
                                // зачисление ждется до срока кошелька (по умолчанию час), как при автоматическом выводе
                                row.WithdrawAwaitMoney.TimeEndTransfer = DateTime.Now.AddSeconds(row.WalletFrom != null && row.WalletFrom.TimeAwaitDeposit > 0 ? row.WalletFrom.TimeAwaitDeposit : 3600);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Обработчик событий при отмене заявки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            var row = DtgdCurency.SelectedItem as RebalanceTransferDetailModel;
            if (row == null)
                return;

            // The await entry exists only after a transfer was started on this row, and zeroing it
            // clears the amounts in both the source and target lists that share it.
            if (row.WithdrawAwaitMoney != null)
            {
                row.WithdrawAwaitMoney.Withdraw = 0;
                row.WithdrawAwaitMoney.Await = 0;
            }

            row.IsEnableCancel = false;
            row.IsWaitTransction = false;
            row.StatusTransaction = CfgModulRebalance.TransferStatusCancel;
        }
    }
}
