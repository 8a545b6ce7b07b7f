/*
 * A WPF dialog that sends a quantity of a crypto position from one rebalance directory entry to
 * another. Picking a source refills the currency combo with that source's positions. Accept checks
 * the selections and the quantity, then looks through the terminal's crypto adapters for an
 * account pair matching the source. It checks that the balance covers the quantity plus the
 * withdrawal commission, then submits a withdraw request through that adapter. The window closes
 * only when that request reports success.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ClassControlsAndStyle.Dialogs;
using System.Windows.Controls;
using Adapter;
using Adapter.Config;
using Adapter.Model.CryptoProxy;
using BelbeNor.Config;
using BelbeNor.Table;
using BelbeNor.Table.TableClass;
using StyleAndControls.Controls;

namespace ModulRebalance.View
{
    /// <summary>
    /// Interaction logic for WindowhandTransfer.xaml
    /// </summary>
    public partial class WindowhandTransfer : Window
    {
        /// <summary>
        /// Supplies both the adapters searched on accept and the position list used to fill the
        /// currency combo.
        /// </summary>
        private AllTerminals _term;
        public WindowhandTransfer(AllTerminals term)
        {
            InitializeComponent();
            _term = term;
            // Source and destination combos are bound to the same configured collection.
            CmbxFrom.ItemsSource = CfgBelbeNor.ListRebalanceDirectory;
            CmbxTo.ItemsSource = CfgBelbeNor.ListRebalanceDirectory;
        }

        private void ButtonAccept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(CmbxFrom.SelectedItem is RebalanceDirectoryModel))
                {
                    new DialogMessage("Snd_err", "");
                    return;
                }

                if (!(CmbxTo.SelectedItem is RebalanceDirectoryModel))
                {
                    new DialogMessage("Rcv_err", "");
                    return;
                }

                // Non-numeric text makes Convert.ToDecimal throw, and the outer catch then shows
                // the error text with the exception message.
                if (Convert.ToDecimal(TxbxQty.Text) <= 0)
                {
                    new DialogMessage("Qty_err_Z", "");
                    return;
                }
                // A records a successful submission and decides whether the window closes. access
                // stops all three loops after the first matching account pair is handled, whether
                // or not the withdraw succeeded.
                bool A = false;
                bool access = false;
                if (CmbxFrom.SelectedItem is RebalanceDirectoryModel fromModel)
                {
                    for (int cryptoAdapter = 0; cryptoAdapter < _term.CryptoAdapters.Count && !access; cryptoAdapter++)
                    {
                        // Terminal infos are scanned from last to first, so when several hold the
                        // same pair, the one latest in the list is used.
                        for (int crrClAcc = _term.CryptoAdapters[cryptoAdapter].ListTerminalInfo.Count - 1; crrClAcc >= 0 && !access; crrClAcc--)
                        {
                            for (int acMatch = 0; acMatch < _term.CryptoAdapters[cryptoAdapter].ListTerminalInfo[crrClAcc].AccountsPairs.Count && !access; acMatch++)
                            {
                                // A pair matches only when both Account and ClientCode equal the
                                // source's.
                                if (_term.CryptoAdapters[cryptoAdapter].ListTerminalInfo[crrClAcc].AccountsPairs[acMatch].
                                        Account != fromModel.Account ||
                                    _term.CryptoAdapters[cryptoAdapter].ListTerminalInfo[crrClAcc]
                                        .AccountsPairs[acMatch].ClientCode != fromModel.ClientCode)
                                    continue;

                                var crptoCur = CmbxCryptoCurrency.SelectedItem as SecPosition;
                                var fromWallet = fromModel.GetWallet(crptoCur.Symbol);
                                var toWallet = (CmbxTo.SelectedItem as RebalanceDirectoryModel).GetWallet(crptoCur.Symbol);

                                // The commission is added to the requested amount. For example, a
                                // balance of 1.0, a quantity of 0.95 and a commission of 0.1 give
                                // 1.05 > 1.0, so Err_Pos is shown.
                                if (crptoCur.Balance < Convert.ToDouble(TxbxQty.Text) + fromWallet.ComisWithdrawal)
                                {
                                    new DialogMessage("Err_Pos", "");
                                    return;
                                }

                                if (toWallet == null)
                                {
                                    new DialogMessage("Err_Wallet", "");
                                    return;
                                }

                                CryptoWithdrawModel withdrawMdl = new CryptoWithdrawModel();
                                // The source's Account and ClientCode are passed as PubKey and
                                // SecKey.
                                withdrawMdl.PubKey = fromModel.Account;
                                withdrawMdl.SecKey = fromModel.ClientCode;
                                withdrawMdl.AssetCoin = crptoCur.Symbol;
                                withdrawMdl.Amount = Convert.ToDecimal(TxbxQty.Text);
                                withdrawMdl.Adress = toWallet.Wallet;
                                withdrawMdl.AdressName = toWallet.Tag;
                                // An adapter that does not implement IProxyTest gives null here,
                                // and the Withdraw call then throws into the outer catch.
                                IProxyTest TestAdapter = _term.CryptoAdapters[cryptoAdapter] as IProxyTest;
                                if (TestAdapter.Withdraw(withdrawMdl))
                                {
                                    _term.Raise_AddMessage(Properties.Resources.WindowhandTransfer_ButtonAccept_Click_Заявка_на_перевод_средств_отправлена, "");
                                    new DialogMessage("Withdraw_sent", "");
                                    A = true;
                                }
                                else
                                {
                                    new DialogMessage("Err_Withdraw", "");
                                }

                                // Set after the first attempt, success or failure, so only one
                                // withdraw is sent per click.
                                access = true;
                            }
                        }
                    }
                }

                // If no adapter held a matching pair, no message is shown and the window stays
                // open.
                if (A)
                    Close();
            }
            catch (Exception ex)
            {
                new DialogMessage(Properties.Resources.WindowhandTransfer_ButtonAccept_Click__Err_ + ex.Message, "");
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        
        private void CmbxFrom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the selection from the sender rather than from CmbxFrom directly.
            ComboBox cmb = sender as ComboBox;
            if (cmb != null && cmb.SelectedItem != null)
            {
                if (cmb.SelectedItem is RebalanceDirectoryModel existFrom)
                {
                    var cc = new ObservableCollection<SecPosition>();
                    foreach (var source in _term.PositionSharesList)
                    {
                        var pos = source;
                        if (pos is SecPosition p)
                        {
                            // Positions at or below MyEpsilon count as empty and are left out.
                            if (p.Balance > CfgBelbeNor.MyEpsilon)
                            {
                                // Keeps only positions whose Account and ClientCode both match the
                                // chosen source.
                                if (p.Account == existFrom.Account && p.ClientCode == existFrom.ClientCode)
                                {
                                    cc.Add(p);
                                }
                            }
                        }
                    }
                    // Sorting by symbol makes a new collection, which is then bound in place of
                    // the unsorted one.
                    cc = new ObservableCollection<SecPosition>(cc.OrderBy(a=>a.Symbol));
                    CmbxCryptoCurrency.ItemsSource = cc;
                    // Preselects the first symbol so Accept has a currency without a further
                    // click.
                    CmbxCryptoCurrency.SelectedIndex = 0;
                }
            }
        }
        
    }
}
